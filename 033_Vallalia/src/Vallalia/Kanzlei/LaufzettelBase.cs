/*
 * Holds a record of plain values plus five references to other objects, each mirrored by a long id
 * field. Reference setters and id setters keep each pair in step. Assigning a reference writes its
 * Id, or 0 for null, into the id. Assigning an id that does not match the held reference drops
 * that reference, clears its Loaded flag and keeps the new id. The Set methods attach a reference
 * and its id without setting Changed. BaseObjectEquals compares ids rather than referenced
 * objects, so records pointing at different instances with equal Ids count as equal.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Data;
using DrariRia;

#pragma warning disable 612

namespace Vallalia.Kanzlei {
	[Serializable()]
	public partial class LaufzettelBase : BaseObject {
		public LaufzettelBase() {
		}

		#region --- ConstructorTail ---
		#endregion

		#region --- BasicProperties ---

		/// <summary>
		/// Assigning null stores 0 as TabelleId, so an id of 0 goes with no attached table.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual TableBase Tabelle {
			get { return _tabelle; }
			set {
				if (_tabelle != value) {
					_tabelle = value;
					Changed = true;
					// This runs after _tabelle already holds the new table, so the TabelleId
					// setter finds the table's Id equal to the new id and keeps the reference
					// instead of dropping it.
					TabelleId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Tabelle"));
				}
			}
		}
		private TableBase _tabelle;
		/// <summary>
		/// Unlike Tabelle, this reference has no Required attribute, but it follows the same
		/// reference-plus-id pattern, with null giving MandantId 0.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant {
			get { return _mandant; }
			set {
				if (_mandant != value) {
					_mandant = value;
					Changed = true;
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		private Mandant _mandant;
		[FullDisplayName("Laufzettel")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual DokBase Dokument {
			get { return _dokument; }
			set {
				if (_dokument != value) {
					_dokument = value;
					Changed = true;
					DokumentId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}
		private DokBase _dokument;
		[DisplayFormat("0.")]
		public virtual int Konto {
			get { return _konto; }
			set {
				if (_konto != value) {
					_konto = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}
		private int _konto;
		public virtual string BelegNr {
			get { return _belegNr; }
			set {
				if (_belegNr != value) {
					_belegNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BelegNr"));
				}
			}
		}
		private string _belegNr;
		[DisplayFormat("0.")]
		public virtual int ErfNr {
			get { return _erfNr; }
			set {
				if (_erfNr != value) {
					_erfNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErfNr"));
				}
			}
		}
		private int _erfNr;
		/// <summary>
		/// DateTime != compares ticks only, so a value with the same ticks but a different Kind
		/// counts as equal and raises no event.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime BelegDatum {
			get { return _belegDatum; }
			set {
				if (_belegDatum != value) {
					_belegDatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BelegDatum"));
				}
			}
		}
		private DateTime _belegDatum;
		/// <summary>
		/// Decimal comparison is numeric, so replacing 10.0 with 10.00 counts as no change.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Rechnungsbetrag {
			get { return _rechnungsbetrag; }
			set {
				if (_rechnungsbetrag != value) {
					_rechnungsbetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsbetrag"));
				}
			}
		}
		private decimal _rechnungsbetrag;
		[DisplayFormat("0.")]
		public virtual int DokProtokollId {
			get { return _dokProtokollId; }
			set {
				if (_dokProtokollId != value) {
					_dokProtokollId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DokProtokollId"));
				}
			}
		}
		private int _dokProtokollId;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual SbBase CurrentSb {
			get { return _currentSb; }
			set {
				if (_currentSb != value) {
					_currentSb = value;
					Changed = true;
					CurrentSbId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("CurrentSb"));
				}
			}
		}
		private SbBase _currentSb;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual LaufzettelRowSettings CurrentRow {
			get { return _currentRow; }
			set {
				if (_currentRow != value) {
					_currentRow = value;
					Changed = true;
					CurrentRowId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("CurrentRow"));
				}
			}
		}
		private LaufzettelRowSettings _currentRow;
		public virtual LaufzettelStatus Status {
			get { return _status; }
			set {
				if (_status != value) {
					_status = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Status"));
				}
			}
		}
		private LaufzettelStatus _status;
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Gebucht {
			get { return _gebucht; }
			set {
				if (_gebucht != value) {
					_gebucht = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Gebucht"));
				}
			}
		}
		private bool _gebucht;
		#endregion

		#region --- Associations ---

		/// <summary>
		/// A plain flag with no side effects; within this class only the TabelleId setter writes
		/// it, resetting it to false when it drops a mismatched table.
		/// </summary>
		[Browsable(false)]
		public bool TabelleLoaded {
			get { return _tabelleLoaded; }
			set { _tabelleLoaded = value; }
		}
		private bool _tabelleLoaded = false;
		public virtual long TabelleId {
			// An attached table's Id wins over the stored id, so its current Id is reported even
			// if _tabelleId differs; with no table, the stored id is returned.
			get {
				var ret = Tabelle?.Id;
				return ret ?? _tabelleId;
			}
			set {
				// Returning early on an equal id keeps repeated assignments from raising events or
				// setting Changed.
				if (_tabelleId == value) {
					return;
				}
				_tabelleId = value;
				// The event fires before Changed is set to true, so a TabelleId handler still sees
				// Changed's earlier value.
				OnPropertyChanged("TabelleId");
				Changed = true;
				// Example: a table with Id 5 is attached and TabelleId = 7 is assigned. Since 5
				// differs from 7, Tabelle = null runs its setter, which sets TabelleId to 0
				// through this same setter and overwrites _tabelleId.
				if (_tabelle != null && _tabelle.Id != value) {
					Tabelle = null;
					_tabelleLoaded = false;
					// This restores the requested id that the nested reset to 0 wiped out and
					// announces it again; in the example, _tabelleId ends at 7 with no table
					// attached.
					_tabelleId = value;
					OnPropertyChanged("TabelleId");
				}
			}
		}
		private long _tabelleId;
		/// <summary>
		/// Attaches a table and its id directly, bypassing the setters: Changed is left as it was,
		/// no TabelleId event is raised, TabelleLoaded is untouched, and the Tabelle event fires
		/// only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetTabelle(TableBase value, bool raisePropertyChanged) {
			_tabelle = value;
			if (value == null)
				_tabelleId = 0;
			else
				_tabelleId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Tabelle");
		}

		[Browsable(false)]
		public bool MandantLoaded {
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		private bool _mandantLoaded = false;
		/// <summary>
		/// Uses the same pairing as TabelleId: an id that differs from the held Mandant's Id drops
		/// the Mandant, clears MandantLoaded and restores the id lost to the nested reset.
		/// </summary>
		public virtual long MandantId {
			get {
				var ret = Mandant?.Id;
				return ret ?? _mandantId;
			}
			set {
				if (_mandantId == value) {
					return;
				}
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;
				if (_mandant != null && _mandant.Id != value) {
					Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}
		private long _mandantId;
		/// <summary>
		/// Like SetTabelle, this sets Mandant and MandantId without marking the record changed or
		/// raising MandantId.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged) {
			_mandant = value;
			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Mandant");
		}

		[Browsable(false)]
		public bool DokumentLoaded {
			get { return _dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}
		private bool _dokumentLoaded = false;
		/// <summary>
		/// Uses the same pairing for Dokument; the stored id is restored after the nested reset to
		/// 0.
		/// </summary>
		public virtual long DokumentId {
			get {
				var ret = Dokument?.Id;
				return ret ?? _dokumentId;
			}
			set {
				if (_dokumentId == value) {
					return;
				}
				_dokumentId = value;
				OnPropertyChanged("DokumentId");
				Changed = true;
				if (_dokument != null && _dokument.Id != value) {
					Dokument = null;
					_dokumentLoaded = false;
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
				}
			}
		}
		private long _dokumentId;
		protected internal void SetDokument(DokBase value, bool raisePropertyChanged) {
			_dokument = value;
			if (value == null)
				_dokumentId = 0;
			else
				_dokumentId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Dokument");
		}

		[Browsable(false)]
		public bool CurrentSbLoaded {
			get { return _currentSbLoaded; }
			set { _currentSbLoaded = value; }
		}
		private bool _currentSbLoaded = false;
		/// <summary>
		/// Uses the same pairing for CurrentSb, with 0 when no CurrentSb is held.
		/// </summary>
		public virtual long CurrentSbId {
			get {
				var ret = CurrentSb?.Id;
				return ret ?? _currentSbId;
			}
			set {
				if (_currentSbId == value) {
					return;
				}
				_currentSbId = value;
				OnPropertyChanged("CurrentSbId");
				Changed = true;
				if (_currentSb != null && _currentSb.Id != value) {
					CurrentSb = null;
					_currentSbLoaded = false;
					_currentSbId = value;
					OnPropertyChanged("CurrentSbId");
				}
			}
		}
		private long _currentSbId;
		protected internal void SetCurrentSb(SbBase value, bool raisePropertyChanged) {
			_currentSb = value;
			if (value == null)
				_currentSbId = 0;
			else
				_currentSbId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("CurrentSb");
		}

		[Browsable(false)]
		public bool CurrentRowLoaded {
			get { return _currentRowLoaded; }
			set { _currentRowLoaded = value; }
		}
		private bool _currentRowLoaded = false;
		/// <summary>
		/// Uses the same pairing for CurrentRow; a mismatched id drops the row and clears
		/// CurrentRowLoaded.
		/// </summary>
		public virtual long CurrentRowId {
			get {
				var ret = CurrentRow?.Id;
				return ret ?? _currentRowId;
			}
			set {
				if (_currentRowId == value) {
					return;
				}
				_currentRowId = value;
				OnPropertyChanged("CurrentRowId");
				Changed = true;
				if (_currentRow != null && _currentRow.Id != value) {
					CurrentRow = null;
					_currentRowLoaded = false;
					_currentRowId = value;
					OnPropertyChanged("CurrentRowId");
				}
			}
		}
		private long _currentRowId;
		protected internal void SetCurrentRow(LaufzettelRowSettings value, bool raisePropertyChanged) {
			_currentRow = value;
			if (value == null)
				_currentRowId = 0;
			else
				_currentRowId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("CurrentRow");
		}

		#endregion

		#region --- BaseObjectEquals ---
		public static bool BaseObjectEquals(LaufzettelBase x, LaufzettelBase y) {
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(LaufzettelBase x, LaufzettelBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if ((object)x == y)
				return true;
			if (x == null || y == null)
				return false;
		// References are compared through their id properties, which report an attached object's
		// Id. Two records pointing at distinct instances with equal Ids compare equal, as does a
		// record holding an object against one holding only its id.
		if (!(ignoreProperty?.Invoke("TabelleId") ?? false)		
 && !(x.TabelleId == y.TabelleId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("MandantId") ?? false)		
 && !(x.MandantId == y.MandantId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("DokumentId") ?? false)		
 && !(x.DokumentId == y.DokumentId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("Konto") ?? false)		
 && !(x.Konto == y.Konto)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("BelegNr") ?? false)		
 && !(x.BelegNr == y.BelegNr)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("ErfNr") ?? false)		
 && !(x.ErfNr == y.ErfNr)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("BelegDatum") ?? false)		
 && !(x.BelegDatum == y.BelegDatum)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("Rechnungsbetrag") ?? false)		
 && !(x.Rechnungsbetrag == y.Rechnungsbetrag)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("DokProtokollId") ?? false)		
 && !(x.DokProtokollId == y.DokProtokollId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("CurrentSbId") ?? false)		
 && !(x.CurrentSbId == y.CurrentSbId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("CurrentRowId") ?? false)		
 && !(x.CurrentRowId == y.CurrentRowId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("Status") ?? false)		
 && !(x.Status == y.Status)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("Gebucht") ?? false)		
 && !(x.Gebucht == y.Gebucht)) {
				return false;
			}
			// Reached only when no checked field differs; ignoring every property makes any two
			// non-null records equal.
			return true;
		}
		#endregion
	}
}
