using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq.Expressions;
using System.Xml.Serialization;
#pragma warning disable 1591

namespace Vallalia.Kanzlei {
	///<summary>Positionen / Artikel eines Auftrags</summary>
	[Serializable]
	public class UAuftragArtikel : BaseObject
	{

		#region Definition

		private UAuftragBase _auftrag;
		private OrgaArtikelBase _artikel;
		private decimal _satz;
		private long _mengeData;

		/// <summary>
		///	CTOR
		/// </summary>
		public UAuftragArtikel()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		///<para>Auftrag</para>
		/// </summary>
		/// <value><c>Auftrag</c> is a readwrite property of type <see cref="UAuftragBase" />.</value>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Required(true)]
		[DefaultValue(null)]
		public virtual UAuftragBase Auftrag
		{
			get
			{
				return _auftrag;
			}
			set
			{
				// This is reference inequality. Assigning a different instance with the same Id
				// still sets Changed and raises both notifications.
				if (_auftrag != value)
				{
				    // The field is assigned before AuftragId so that the id setter's consistency
				    // check sees the new object and does not null it again. Null maps to id 0,
				    // which this class treats as no reference.
				    _auftrag = value;
				    Changed = true;
				    // This can raise "AuftragId" before "Auftrag", so listeners must not assume
				    // the reference event comes first.
				    AuftragId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
				}
			}
		}

		/// <summary>
		///<para>Artikel / Dienstleistung aus der Auftragsverwaltung oder der Vorlage gewählt, auf deren Basis dieser Auftrag verarbeitet wurde</para>
		/// </summary>
		/// <value><c>Artikel</c> is a readwrite property of type <see cref="OrgaArtikelBase" />.</value>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Required(true)]
		[DefaultValue(null)]
		public virtual OrgaArtikelBase Artikel
		{
			get
			{
				return _artikel;
			}
			set
			{
				if (_artikel != value)
				{
				    _artikel = value;
				    Changed = true;
				    ArtikelId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("Artikel"));
				}
			}
		}

		/// <summary>
		///<para>Stundensatz dem bearbeiteten Vorgang, oder der einfach angesetzter Satz</para>
		/// </summary>
		/// <value><c>Satz</c> is a readwrite property of type <c>decimal</c>.</value>
		[DisplayFormat("N0")]
		public virtual decimal Satz
		{
			get
			{
				return _satz;
			}
			set
			{
				// Decimal != ignores scale, so setting 5.0 over 5.00 raises no event and does not
				// mark a change.
				if (_satz != value)
				{
				    _satz = value;
				    Changed = true;
				    OnPropertyChanged(new PropertyChangedEventArgs("Satz"));
				}
			}
		}

		/// <summary>
		///<para>Einheit 100 = Buchung einer Stunde 5 = Buchung einer 5 Minuten Einheit</para>
		/// </summary>
		/// <value><c>MengeData</c> is a readwrite property of type <c>long</c>.</value>
		[DisplayFormat("0.")]
		public virtual long MengeData
		{
			get
			{
				return _mengeData;
			}
			set
			{
				// Equal values are skipped, so rewriting the same quantity leaves Changed as it
				// was.
				if (_mengeData != value)
				{
				    _mengeData = value;
				    Changed = true;
				    OnPropertyChanged(new PropertyChangedEventArgs("MengeData"));
				}
			}
		}

		#endregion

		#region Non Public Members

		private bool _auftragLoaded;
		private long _auftragId;
		[Browsable(false)]
		public bool AuftragLoaded
		{
			// A plain flag with no notification and no effect on Changed. The id setter clears it
			// when it drops a mismatching reference.
			get { return _auftragLoaded;}
			set { _auftragLoaded = value;}
		}

		public virtual long AuftragId
		{
			// A loaded reference always wins over the stored id. If the referenced object's Id
			// changes later, for example once it is saved, this getter follows it without any
			// notification here.
			get { return (this.Auftrag != null) ? this.Auftrag.Id : _auftragId; }
			set {
				// Returns early when the id is unchanged, so repeated assignments raise no event
				// and do not mark the object changed. The check is against the stored field, not
				// the getter, so it can differ from what the getter returns.
				if (_auftragId == value)
					return;
				_auftragId = value;
				this.OnPropertyChanged("AuftragId");
				this.Changed = true;
				
				// Skipped when Auftrag assigned the field first, because the loaded object then
				// already carries the same Id. It runs only when a caller sets a raw id that
				// contradicts the loaded reference.
				if (_auftrag != null && _auftrag.Id != value)
				{	// it should not happen, but we treat it explicitely
					// Drops the loaded object whose Id no longer matches, so the getter falls back
					// to the raw id. The nested call also raises Changed and its own "Auftrag"
					// notification.
					this.Auftrag = null;
					_auftragLoaded = false;
					// Restores the requested id. Setting Auftrag to null above goes back through
					// this setter with 0 and clears _auftragId. Example: Auftrag has Id 7 and
					// AuftragId is set to 9. The field becomes 9, nulling Auftrag resets it to 0,
					// and this line puts 9 back. Without it, the new id would be lost.
					_auftragId = value;
					this.OnPropertyChanged("AuftragId");
				}
			}
		}

		/// <summary>
		/// Sets the reference and its id without setting Changed and without raising "AuftragId".
		/// This suits filling the object from storage. Null gives id 0. The Loaded flag is left as
		/// it is and must be maintained by the caller.
		/// </summary>
		protected internal void SetAuftrag(UAuftragBase value, bool raisePropertyChanged)
		{
			_auftrag = value;
			if (value == null)
				_auftragId = 0;
			else
				_auftragId = value.Id;
			// Only the reference name is announced, and only on request. Listeners bound to
			// AuftragId are not informed here.
			if (raisePropertyChanged)
				this.OnPropertyChanged("Auftrag");
		}

		private bool _artikelLoaded;
		private long _artikelId;
		[Browsable(false)]
		public bool ArtikelLoaded
		{
			get { return _artikelLoaded;}
			set { _artikelLoaded = value;}
		}

		public virtual long ArtikelId
		{
			// Same rule as AuftragId. A loaded Artikel's Id takes precedence over _artikelId.
			get { return (this.Artikel != null) ? this.Artikel.Id : _artikelId; }
			set {
				if (_artikelId == value)
					return;
				_artikelId = value;
				this.OnPropertyChanged("ArtikelId");
				this.Changed = true;
				
				if (_artikel != null && _artikel.Id != value)
				{	// it should not happen, but we treat it explicitely
					this.Artikel = null;
					_artikelLoaded = false;
					// Puts the id back after nulling Artikel has reset it to 0 through this
					// setter.
					_artikelId = value;
					this.OnPropertyChanged("ArtikelId");
				}
			}
		}

		/// <summary>
		/// Sets the reference for loading without marking the item changed or raising "ArtikelId".
		/// Null means id 0.
		/// </summary>
		protected internal void SetArtikel(OrgaArtikelBase value, bool raisePropertyChanged)
		{
			_artikel = value;
			if (value == null)
				_artikelId = 0;
			else
				_artikelId = value.Id;
			if (raisePropertyChanged)
				this.OnPropertyChanged("Artikel");
		}
		#endregion

		#region Static Helper functions

		public static bool BaseObjectEquals(UAuftragArtikel x, UAuftragArtikel y)
		{
			// Uses the default of treating null and empty arrays alike, with no properties
			// ignored.
			return UAuftragArtikel.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual: true);
		}

		/// <summary>
		/// Compares the stored values of two objects
		/// </summary>
		/// <param name="x">The assigned to x</param>
		/// <param name="y">The assigned to y</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Defines whether a diff of (NULL, 0 length arr) should be interpreted as change or not</param>
		/// <param name="ignoreProperty">Optional action to define a callback to ignore properties for differencing</param>
		public static bool BaseObjectEquals(UAuftragArtikel x, UAuftragArtikel y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Identical references, including both null, are equal. Exactly one null is unequal.
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// These ifs are nested without braces, so true is returned only when every listed
			// property matches or is ignored. The first mismatch falls through to false.
			// References are compared by id, so two distinct but equal-id targets count as equal.
			if ((ignoreProperty != null && ignoreProperty("AuftragId")) || x.AuftragId == y.AuftragId)
			if ((ignoreProperty != null && ignoreProperty("ArtikelId")) || x.ArtikelId == y.ArtikelId)
			if ((ignoreProperty != null && ignoreProperty("Satz")) || x.Satz == y.Satz)
			if ((ignoreProperty != null && ignoreProperty("MengeData")) || x.MengeData == y.MengeData)
				return true;
				
			// note we are not comparing the m:m collections here...			
			return false;
		}
		#endregion
	}

	///<summary>Auftragsbasisklasse</summary>
	[Serializable]
	public class UAuftragBase : BaseObject
	{

		#region Definition

		private MdAuftragBase _auftrag;
		private int _vZRData;
		private AuftragStatus _status;
		private AuftragStatusBase _customState;
		private DateTime _beginn;
		private DateTime _ende;
		private AuftragPriority _priority;

		/// <summary>
		///	CTOR
		/// </summary>
		public UAuftragBase()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		///<para>Master-Datensatz des Auftrags</para>
		/// </summary>
		/// <value><c>Auftrag</c> is a readwrite property of type <see cref="MdAuftragBase" />.</value>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Required(true)]
		[DefaultValue(null)]
		public virtual MdAuftragBase Auftrag
		{
			get
			{
				return _auftrag;
			}
			set
			{
				if (_auftrag != value)
				{
				    _auftrag = value;
				    Changed = true;
				    // The Id is read at assignment time. A later change of the master record's Id
				    // shows only through the getter, not through _auftragId.
				    AuftragId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
				}
			}
		}

		/// <summary>
		///<para>VZR-Nummer im Berechnungszeitraum</para>
		/// </summary>
		/// <value><c>VZRData</c> is a readwrite property of type <c>int</c>.</value>
		[DisplayFormat("0.")]
		public virtual int VZRData
		{
			get
			{
				return _vZRData;
			}
			set
			{
				if (_vZRData != value)
				{
				    _vZRData = value;
				    Changed = true;
				    OnPropertyChanged(new PropertyChangedEventArgs("VZRData"));
				}
			}
		}

		/// <summary>
		///<para>Status des Vorgangs</para>
		/// </summary>
		/// <value><c>Status</c> is a readwrite property of type <see cref="AuftragStatus" />.</value>
		[Required(true)]
		public virtual AuftragStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status != value)
				{
				    _status = value;
				    Changed = true;
				    OnPropertyChanged(new PropertyChangedEventArgs("Status"));
				}
			}
		}

		/// <summary>
		///<para>Vom Benutzer gepflegter Auftragsstatus</para>
		/// </summary>
		/// <value><c>CustomState</c> is a readwrite property of type <see cref="AuftragStatusBase" />.</value>
		[DisplayName("Benutzer-Status")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual AuftragStatusBase CustomState
		{
			get
			{
				return _customState;
			}
			set
			{
				if (_customState != value)
				{
				    _customState = value;
				    Changed = true;
				    // CustomState may be null. That stores id 0, and 0 is also what an unset state
				    // reports.
				    CustomStateId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("CustomState"));
				}
			}
		}

		/// <summary>
		///<para>Beginn des Vorgangs</para>
		/// </summary>
		/// <value><c>Beginn</c> is a readwrite property of type <see cref="DateTime" />.</value>
		[Required(true)]
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Beginn
		{
			get
			{
				return _beginn;
			}
			set
			{
				if (_beginn != value)
				{
				    _beginn = value;
				    Changed = true;
				    OnPropertyChanged(new PropertyChangedEventArgs("Beginn"));
				}
			}
		}

		/// <summary>
		///<para>Ende des Vorgangs</para>
		/// </summary>
		/// <value><c>Ende</c> is a readwrite property of type <see cref="DateTime" />.</value>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Ende
		{
			get
			{
				return _ende;
			}
			set
			{
				if (_ende != value)
				{
				    _ende = value;
				    Changed = true;
				    OnPropertyChanged(new PropertyChangedEventArgs("Ende"));
				}
			}
		}

		/// <summary>
		///<para>Priorität des Auftrags / Vorgangs</para>
		/// </summary>
		/// <value><c>Priority</c> is a readwrite property of type <see cref="AuftragPriority" />.</value>
		[DisplayName("Priorität")]
		[Required(true)]
		public virtual AuftragPriority Priority
		{
			get
			{
				return _priority;
			}
			set
			{
				if (_priority != value)
				{
				    _priority = value;
				    Changed = true;
				    OnPropertyChanged(new PropertyChangedEventArgs("Priority"));
				}
			}
		}

		#endregion

		#region Non Public Members

		private bool _auftragLoaded;
		private long _auftragId;
		[Browsable(false)]
		public bool AuftragLoaded
		{
			get { return _auftragLoaded;}
			set { _auftragLoaded = value;}
		}

		public virtual long AuftragId
		{
			get { return (this.Auftrag != null) ? this.Auftrag.Id : _auftragId; }
			set {
				if (_auftragId == value)
					return;
				_auftragId = value;
				this.OnPropertyChanged("AuftragId");
				this.Changed = true;
				
				// The assignment in the Auftrag setter already stored the matching object, so this
				// branch runs only for a raw id that disagrees with it.
				if (_auftrag != null && _auftrag.Id != value)
				{	// it should not happen, but we treat it explicitely
					this.Auftrag = null;
					_auftragLoaded = false;
					// Nulling Auftrag above reset the id to 0 through this setter; this brings
					// back the requested value.
					_auftragId = value;
					this.OnPropertyChanged("AuftragId");
				}
			}
		}

		protected internal void SetAuftrag(MdAuftragBase value, bool raisePropertyChanged)
		{
			_auftrag = value;
			if (value == null)
				_auftragId = 0;
			else
				_auftragId = value.Id;
			if (raisePropertyChanged)
				this.OnPropertyChanged("Auftrag");
		}

		private bool _customStateLoaded;
		private long _customStateId;
		[Browsable(false)]
		public bool CustomStateLoaded
		{
			get { return _customStateLoaded;}
			set { _customStateLoaded = value;}
		}

		/// <summary>
		/// Same pattern as AuftragId. A loaded CustomState overrides the stored id in the getter.
		/// </summary>
		public virtual long CustomStateId
		{
			get { return (this.CustomState != null) ? this.CustomState.Id : _customStateId; }
			set {
				if (_customStateId == value)
					return;
				_customStateId = value;
				this.OnPropertyChanged("CustomStateId");
				this.Changed = true;
				
				if (_customState != null && _customState.Id != value)
				{	// it should not happen, but we treat it explicitely
					this.CustomState = null;
					_customStateLoaded = false;
					// Restores the requested id after setting CustomState to null has set it back
					// to 0.
					_customStateId = value;
					this.OnPropertyChanged("CustomStateId");
				}
			}
		}

		/// <summary>
		/// Used to attach or clear the state without flagging a change. Passing null resets the id
		/// to 0.
		/// </summary>
		protected internal void SetCustomState(AuftragStatusBase value, bool raisePropertyChanged)
		{
			_customState = value;
			if (value == null)
				_customStateId = 0;
			else
				_customStateId = value.Id;
			if (raisePropertyChanged)
				this.OnPropertyChanged("CustomState");
		}
		#endregion

		#region Static Helper functions

		public static bool BaseObjectEquals(UAuftragBase x, UAuftragBase y)
		{
			return UAuftragBase.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual: true);
		}

		/// <summary>
		/// Compares the stored values of two objects
		/// </summary>
		/// <param name="x">The assigned to x</param>
		/// <param name="y">The assigned to y</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Defines whether a diff of (NULL, 0 length arr) should be interpreted as change or not</param>
		/// <param name="ignoreProperty">Optional action to define a callback to ignore properties for differencing</param>
		public static bool BaseObjectEquals(UAuftragBase x, UAuftragBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// A property ignored by the predicate counts as matching. An ignoreProperty that
			// returns true for every name makes any two non-null objects equal.
			if ((ignoreProperty != null && ignoreProperty("AuftragId")) || x.AuftragId == y.AuftragId)
			if ((ignoreProperty != null && ignoreProperty("VZRData")) || x.VZRData == y.VZRData)
			if ((ignoreProperty != null && ignoreProperty("Status")) || x.Status == y.Status)
			if ((ignoreProperty != null && ignoreProperty("CustomStateId")) || x.CustomStateId == y.CustomStateId)
			if ((ignoreProperty != null && ignoreProperty("Beginn")) || x.Beginn == y.Beginn)
			if ((ignoreProperty != null && ignoreProperty("Ende")) || x.Ende == y.Ende)
			if ((ignoreProperty != null && ignoreProperty("Priority")) || x.Priority == y.Priority)
				return true;
				
			// note we are not comparing the m:m collections here...			
			return false;
		}
		#endregion
	}


	///<summary>Dokumenteneinträge, die einem Auftrag direkt zugeordnet sind.</summary>
	[Serializable]
	public class UAuftragDok : BaseObject
	{

		#region Definition

		private UAuftragBase _auftrag;
		private DokBase _dokument;
		private bool _rgAnhang;

		/// <summary>
		///	CTOR
		/// </summary>
		public UAuftragDok()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		///<para>Auftrag</para>
		/// </summary>
		/// <value><c>Auftrag</c> is a readwrite property of type <see cref="UAuftragBase" />.</value>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Required(true)]
		[DefaultValue(null)]
		public virtual UAuftragBase Auftrag
		{
			get
			{
				return _auftrag;
			}
			set
			{
				if (_auftrag != value)
				{
				    _auftrag = value;
				    Changed = true;
				    AuftragId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
				}
			}
		}

		/// <summary>
		///<para>Dokument zum Auftrag</para>
		/// </summary>
		/// <value><c>Dokument</c> is a readwrite property of type <see cref="DokBase" />.</value>
		[FullDisplayName("Dokument zu einem Unterauftrag")]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[Required(true)]
		[DefaultValue(null)]
		public virtual DokBase Dokument
		{
			get
			{
				return _dokument;
			}
			set
			{
				if (_dokument != value)
				{
				    _dokument = value;
				    Changed = true;
				    // Assigning the document reference also records its id. Null stores 0.
				    DokumentId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}

		/// <summary>
		///<para>Dokument ist Abrechnungsanhang</para>
		/// </summary>
		/// <value><c>RgAnhang</c> is a readwrite property of type <c>bool</c>.</value>
		[Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool RgAnhang
		{
			get
			{
				return _rgAnhang;
			}
			set
			{
				if (_rgAnhang != value)
				{
				    _rgAnhang = value;
				    Changed = true;
				    OnPropertyChanged(new PropertyChangedEventArgs("RgAnhang"));
				}
			}
		}

		#endregion

		#region Non Public Members

		private bool _auftragLoaded;
		private long _auftragId;
		[Browsable(false)]
		public bool AuftragLoaded
		{
			get { return _auftragLoaded;}
			set { _auftragLoaded = value;}
		}

		public virtual long AuftragId
		{
			get { return (this.Auftrag != null) ? this.Auftrag.Id : _auftragId; }
			set {
				if (_auftragId == value)
					return;
				_auftragId = value;
				this.OnPropertyChanged("AuftragId");
				this.Changed = true;
				
				if (_auftrag != null && _auftrag.Id != value)
				{	// it should not happen, but we treat it explicitely
					this.Auftrag = null;
					_auftragLoaded = false;
					_auftragId = value;
					this.OnPropertyChanged("AuftragId");
				}
			}
		}

		protected internal void SetAuftrag(UAuftragBase value, bool raisePropertyChanged)
		{
			_auftrag = value;
			if (value == null)
				_auftragId = 0;
			else
				_auftragId = value.Id;
			if (raisePropertyChanged)
				this.OnPropertyChanged("Auftrag");
		}

		private bool _dokumentLoaded;
		private long _dokumentId;
		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return _dokumentLoaded;}
			set { _dokumentLoaded = value;}
		}

		public virtual long DokumentId
		{
			// A loaded Dokument's Id wins over _dokumentId.
			get { return (this.Dokument != null) ? this.Dokument.Id : _dokumentId; }
			set {
				if (_dokumentId == value)
					return;
				_dokumentId = value;
				this.OnPropertyChanged("DokumentId");
				this.Changed = true;
				
				if (_dokument != null && _dokument.Id != value)
				{	// it should not happen, but we treat it explicitely
					this.Dokument = null;
					_dokumentLoaded = false;
					_dokumentId = value;
					// Restores the id after Dokument was set to null and reset it to 0 through
					// this setter.
					this.OnPropertyChanged("DokumentId");
				}
			}
		}

		/// <summary>
		/// Loads the document reference silently, without Changed and without "DokumentId". Null
		/// means id 0.
		/// </summary>
		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;
			if (value == null)
				_dokumentId = 0;
			else
				_dokumentId = value.Id;
			if (raisePropertyChanged)
				this.OnPropertyChanged("Dokument");
		}
		#endregion

		#region Static Helper functions

		public static bool BaseObjectEquals(UAuftragDok x, UAuftragDok y)
		{
			return UAuftragDok.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual: true);
		}

		/// <summary>
		/// Compares the stored values of two objects
		/// </summary>
		/// <param name="x">The assigned to x</param>
		/// <param name="y">The assigned to y</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Defines whether a diff of (NULL, 0 length arr) should be interpreted as change or not</param>
		/// <param name="ignoreProperty">Optional action to define a callback to ignore properties for differencing</param>
		public static bool BaseObjectEquals(UAuftragDok x, UAuftragDok y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// All three values must match or be ignored. A change to RgAnhang alone makes two
			// entries unequal.
			if ((ignoreProperty != null && ignoreProperty("AuftragId")) || x.AuftragId == y.AuftragId)
			if ((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId)
			if ((ignoreProperty != null && ignoreProperty("RgAnhang")) || x.RgAnhang == y.RgAnhang)
				return true;
				
			// note we are not comparing the m:m collections here...			
			return false;
		}
		#endregion
	}

	///<summary>Auftragsfeldwerte speichern</summary>
	[Serializable]
	public class UAuftragFieldValue : BaseObject
	{

		#region Definition

		private UAuftragBase _auftrag;
		private AuftragFieldDefBase _feld;
		private string _wert;

		/// <summary>
		///	CTOR
		/// </summary>
		public UAuftragFieldValue()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		///<para>Auftrag</para>
		/// </summary>
		/// <value><c>Auftrag</c> is a readwrite property of type <see cref="UAuftragBase" />.</value>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Required(true)]
		[DefaultValue(null)]
		public virtual UAuftragBase Auftrag
		{
			get
			{
				return _auftrag;
			}
			set
			{
				if (_auftrag != value)
				{
				    _auftrag = value;
				    Changed = true;
				    AuftragId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
				}
			}
		}

		/// <summary>
		///<para>Auftragsfeld</para>
		/// </summary>
		/// <value><c>Feld</c> is a readwrite property of type <see cref="AuftragFieldDefBase" />.</value>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Required(true)]
		[DefaultValue(null)]
		public virtual AuftragFieldDefBase Feld
		{
			get
			{
				return _feld;
			}
			set
			{
				if (_feld != value)
				{
				    _feld = value;
				    Changed = true;
				    FeldId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("Feld"));
				}
			}
		}

		/// <summary>
		///<para>Gesicherter Wert</para>
		/// </summary>
		/// <value><c>Wert</c> is a readwrite property of type <c>string</c>.</value>
		[Required(true)]
		public virtual string Wert
		{
			get
			{
				return _wert;
			}
			set
			{
				// This is an ordinal string comparison. A change only in letter case still marks
				// the value changed.
				if (_wert != value)
				{
				    _wert = value;
				    Changed = true;
				    OnPropertyChanged(new PropertyChangedEventArgs("Wert"));
				}
			}
		}

		#endregion

		#region Non Public Members

		private bool _auftragLoaded;
		private long _auftragId;
		[Browsable(false)]
		public bool AuftragLoaded
		{
			get { return _auftragLoaded;}
			set { _auftragLoaded = value;}
		}

		public virtual long AuftragId
		{
			get { return (this.Auftrag != null) ? this.Auftrag.Id : _auftragId; }
			set {
				if (_auftragId == value)
					return;
				_auftragId = value;
				this.OnPropertyChanged("AuftragId");
				this.Changed = true;
				
				if (_auftrag != null && _auftrag.Id != value)
				{	// it should not happen, but we treat it explicitely
					this.Auftrag = null;
					_auftragLoaded = false;
					_auftragId = value;
					this.OnPropertyChanged("AuftragId");
				}
			}
		}

		protected internal void SetAuftrag(UAuftragBase value, bool raisePropertyChanged)
		{
			_auftrag = value;
			if (value == null)
				_auftragId = 0;
			else
				_auftragId = value.Id;
			if (raisePropertyChanged)
				this.OnPropertyChanged("Auftrag");
		}

		private bool _feldLoaded;
		private long _feldId;
		[Browsable(false)]
		public bool FeldLoaded
		{
			get { return _feldLoaded;}
			set { _feldLoaded = value;}
		}

		public virtual long FeldId
		{
			// A loaded Feld's Id overrides _feldId.
			get { return (this.Feld != null) ? this.Feld.Id : _feldId; }
			set {
				if (_feldId == value)
					return;
				_feldId = value;
				this.OnPropertyChanged("FeldId");
				this.Changed = true;
				
				if (_feld != null && _feld.Id != value)
				{	// it should not happen, but we treat it explicitely
					this.Feld = null;
					_feldLoaded = false;
					// Brings back the requested id after nulling Feld reset it to 0 through this
					// setter.
					_feldId = value;
					this.OnPropertyChanged("FeldId");
				}
			}
		}

		/// <summary>
		/// Attaches the field definition for loading without flagging a change. Null resets the id
		/// to 0.
		/// </summary>
		protected internal void SetFeld(AuftragFieldDefBase value, bool raisePropertyChanged)
		{
			_feld = value;
			if (value == null)
				_feldId = 0;
			else
				_feldId = value.Id;
			if (raisePropertyChanged)
				this.OnPropertyChanged("Feld");
		}
		#endregion

		#region Static Helper functions

		public static bool BaseObjectEquals(UAuftragFieldValue x, UAuftragFieldValue y)
		{
			return UAuftragFieldValue.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual: true);
		}

		/// <summary>
		/// Compares the stored values of two objects
		/// </summary>
		/// <param name="x">The assigned to x</param>
		/// <param name="y">The assigned to y</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Defines whether a diff of (NULL, 0 length arr) should be interpreted as change or not</param>
		/// <param name="ignoreProperty">Optional action to define a callback to ignore properties for differencing</param>
		public static bool BaseObjectEquals(UAuftragFieldValue x, UAuftragFieldValue y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// The field value is matched by order id, field id and text. Two values of the same
			// order and field with equal text are equal.
			if ((ignoreProperty != null && ignoreProperty("AuftragId")) || x.AuftragId == y.AuftragId)
			if ((ignoreProperty != null && ignoreProperty("FeldId")) || x.FeldId == y.FeldId)
			if ((ignoreProperty != null && ignoreProperty("Wert")) || x.Wert == y.Wert)
				return true;
				
			// note we are not comparing the m:m collections here...			
			return false;
		}
		#endregion
	}

	///<summary>Ein Leistungsabwicklungstyp, der aus dem Leistungsprofil übertragen wurde.</summary>
	[Serializable]
	public class UAuftragLea : BaseObject
	{

		#region Definition

		private UAuftragBase _auftrag;
		private LeaTypBase _lea;

		/// <summary>
		///	CTOR
		/// </summary>
		public UAuftragLea()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		///<para>Auftrag</para>
		/// </summary>
		/// <value><c>Auftrag</c> is a readwrite property of type <see cref="UAuftragBase" />.</value>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Required(true)]
		[DefaultValue(null)]
		public virtual UAuftragBase Auftrag
		{
			get
			{
				return _auftrag;
			}
			set
			{
				if (_auftrag != value)
				{
				    _auftrag = value;
				    Changed = true;
				    AuftragId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
				}
			}
		}

		/// <summary>
		///<para>Zu ziehende LEA</para>
		/// </summary>
		/// <value><c>Lea</c> is a readwrite property of type <see cref="LeaTypBase" />.</value>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Required(true)]
		[DefaultValue(null)]
		public virtual LeaTypBase Lea
		{
			get
			{
				return _lea;
			}
			set
			{
				if (_lea != value)
				{
				    _lea = value;
				    Changed = true;
				    // Null stores id 0, the value that stands for no reference in this class.
				    LeaId = value != null ? value.Id : 0;
				    OnPropertyChanged(new PropertyChangedEventArgs("Lea"));
				}
			}
		}

		#endregion

		#region Non Public Members

		private bool _auftragLoaded;
		private long _auftragId;
		[Browsable(false)]
		public bool AuftragLoaded
		{
			get { return _auftragLoaded;}
			set { _auftragLoaded = value;}
		}

		public virtual long AuftragId
		{
			get { return (this.Auftrag != null) ? this.Auftrag.Id : _auftragId; }
			set {
				if (_auftragId == value)
					return;
				_auftragId = value;
				this.OnPropertyChanged("AuftragId");
				this.Changed = true;
				
				if (_auftrag != null && _auftrag.Id != value)
				{	// it should not happen, but we treat it explicitely
					this.Auftrag = null;
					_auftragLoaded = false;
					_auftragId = value;
					this.OnPropertyChanged("AuftragId");
				}
			}
		}

		protected internal void SetAuftrag(UAuftragBase value, bool raisePropertyChanged)
		{
			_auftrag = value;
			if (value == null)
				_auftragId = 0;
			else
				_auftragId = value.Id;
			if (raisePropertyChanged)
				this.OnPropertyChanged("Auftrag");
		}

		private bool _leaLoaded;
		private long _leaId;
		[Browsable(false)]
		public bool LeaLoaded
		{
			get { return _leaLoaded;}
			set { _leaLoaded = value;}
		}

		public virtual long LeaId
		{
			// A loaded Lea's Id wins over _leaId.
			get { return (this.Lea != null) ? this.Lea.Id : _leaId; }
			set {
				if (_leaId == value)
					return;
				_leaId = value;
				this.OnPropertyChanged("LeaId");
				this.Changed = true;
				
				if (_lea != null && _lea.Id != value)
				{	// it should not happen, but we treat it explicitely
					this.Lea = null;
					_leaLoaded = false;
					// Restores the requested id, since setting Lea to null above went back through
					// this setter with 0.
					_leaId = value;
					this.OnPropertyChanged("LeaId");
				}
			}
		}

		/// <summary>
		/// Sets the service type reference silently for loading. Null means id 0.
		/// </summary>
		protected internal void SetLea(LeaTypBase value, bool raisePropertyChanged)
		{
			_lea = value;
			if (value == null)
				_leaId = 0;
			else
				_leaId = value.Id;
			if (raisePropertyChanged)
				this.OnPropertyChanged("Lea");
		}
		#endregion

		#region Static Helper functions

		public static bool BaseObjectEquals(UAuftragLea x, UAuftragLea y)
		{
			return UAuftragLea.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual: true);
		}

		/// <summary>
		/// Compares the stored values of two objects
		/// </summary>
		/// <param name="x">The assigned to x</param>
		/// <param name="y">The assigned to y</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Defines whether a diff of (NULL, 0 length arr) should be interpreted as change or not</param>
		/// <param name="ignoreProperty">Optional action to define a callback to ignore properties for differencing</param>
		public static bool BaseObjectEquals(UAuftragLea x, UAuftragLea y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// Only the two ids are compared. Two links between the same order and service type are
			// equal even if they are distinct records.
			if ((ignoreProperty != null && ignoreProperty("AuftragId")) || x.AuftragId == y.AuftragId)
			if ((ignoreProperty != null && ignoreProperty("LeaId")) || x.LeaId == y.LeaId)
				return true;
				
			// note we are not comparing the m:m collections here...			
			return false;
		}
		#endregion
	}
}
#pragma warning restore 1591
