/*
 * Holds one WaKriAuftrBasis record as a change-tracked object. Every value property setter ignores
 * an equal value; otherwise it stores the value, sets the inherited Changed flag and raises
 * PropertyChanged. The four references Kunde, OrgAuftrag, AbholTour and LieferTour are each kept
 * twice, once as an object and once as a long id. The object setter writes the id. The id setter
 * drops a loaded object whose Id no longer matches and clears its Loaded flag. The id getter
 * prefers the object's Id. The Set methods fill both halves without marking the object changed,
 * and BaseObjectEquals compares two records property by property, references by id.
 */
using System;

using System.Data.SqlClient;
using System.Data.Common;
using System.Security.Cryptography;
using System.ComponentModel;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Warenwirtschaft
{
	[Serializable]
	public class WaKriAuftrBasis : BaseObject
    {
		#region Fields

		/// <summary>
		/// Object half of the Kunde reference; _kundeId holds the id half, and the Kunde setter,
		/// the KundeId setter and SetKunde keep the two in step.
		/// </summary>
		private WaKriKunde _kunde;
		private WaKriAuftrBasis _orgAuftrag;
		private WaKriAuftragsart _erstellungAuftragsart;
		private WaKriStatus _status;
		private string _statusText;
		private WaKriStatus _statusPositionen;
		private string _basisAuftragsnummer;
		/// <summary>
		/// The constructor assigns nothing, so the DateTime fields start at DateTime.MinValue and
		/// the int number fields at 0 until set.
		/// </summary>
		private DateTime _auftragsnummerErstelltAm;
		private string _angebotsnummer;
		private int _lieferscheinnummer;
		private DateTime _lieferscheindatum;
		private int _rechnungsnummer;
		private DateTime _rechnungsdatum;
		private int _gutschriftnummer;
		private DateTime _datumAnnahme;
		private bool _provision;
		private DateTime _abholdatum;
		private DateTime _lieferdatum;
		private string _abholzeit;
		private string _lieferzeit;
		private WaKriTour _abholTour;
		private WaKriTour _lieferTour;
		private string _abholadresse;
		private string _lieferadresse;
		private string _adressenvermerk;
		private decimal _fahrtkosten;
		private bool _abholauftragGedruckt;

		#endregion Fields

		#region Members

		/// <summary>
		/// Leaves every field at its default: references null, ids 0, Loaded flags false, strings
		/// null.
		/// </summary>
		public WaKriAuftrBasis()
		{
		}

		/// <summary>
		/// Kunde and OrgAuftrag carry the Cascade action for OnReferredDeleted, while AbholTour and
		/// LieferTour carry SetNull; only Kunde is marked Required.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual WaKriKunde Kunde
		{
			get { return _kunde; }
			set
			{
				// Comparison is by identity, so assigning a different instance that has the same
				// Id still counts as a change and raises the event.
				if (!ReferenceEquals(_kunde, value))
				{
					// The field is assigned before KundeId so that the id setter's mismatch check
					// sees the new object. With value.Id = 7, KundeId = 7 finds _kunde.Id equal to
					// 7 and keeps the object instead of clearing it again.
					_kunde = value;
					Changed = true;
					// Assigning null writes id 0, and because the object is then null the KundeId
					// getter also returns 0.
					KundeId = value != null ? value.Id : (long)0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kunde"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual WaKriAuftrBasis OrgAuftrag
		{
			get { return _orgAuftrag; }
			set
			{
				if (!ReferenceEquals(_orgAuftrag, value))
				{
					_orgAuftrag = value;
					Changed = true;
					OrgAuftragId = value != null ? value.Id : (long)0;
					OnPropertyChanged(new PropertyChangedEventArgs("OrgAuftrag"));
				}
			}
		}

		public virtual WaKriAuftragsart ErstellungAuftragsart
		{
			get { return _erstellungAuftragsart; }
			set
			{
				if (_erstellungAuftragsart != value)
				{
					_erstellungAuftragsart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErstellungAuftragsart"));
				}
			}
		}

		public virtual WaKriStatus Status
		{
			get { return _status; }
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

		public virtual string StatusText
		{
			get { return _statusText; }
			set
			{
				// Strings compare by value with !=, so null and an empty string count as different
				// and switching between them marks the object changed.
				if (_statusText != value)
				{
					_statusText = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StatusText"));
				}
			}
		}

		public virtual WaKriStatus StatusPositionen
		{
			get { return _statusPositionen; }
			set
			{
				if (_statusPositionen != value)
				{
					_statusPositionen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StatusPositionen"));
				}
			}
		}

		public virtual string BasisAuftragsnummer
		{
			get { return _basisAuftragsnummer; }
			set
			{
				if (_basisAuftragsnummer != value)
				{
					_basisAuftragsnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BasisAuftragsnummer"));
				}
			}
		}

		public virtual DateTime AuftragsnummerErstelltAm
		{
			get { return _auftragsnummerErstelltAm; }
			set
			{
				if (_auftragsnummerErstelltAm != value)
				{
					_auftragsnummerErstelltAm = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AuftragsnummerErstelltAm"));
				}
			}
		}

		public virtual string Angebotsnummer
		{
			get { return _angebotsnummer; }
			set
			{
				if (_angebotsnummer != value)
				{
					_angebotsnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Angebotsnummer"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int Lieferscheinnummer
		{
			get { return _lieferscheinnummer; }
			set
			{
				if (_lieferscheinnummer != value)
				{
					_lieferscheinnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Lieferscheinnummer"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Lieferscheindatum
		{
			get { return _lieferscheindatum; }
			set
			{
				// DateTime inequality compares ticks only, so a value that differs just in Kind is
				// treated as unchanged and raises no event.
				if (_lieferscheindatum != value)
				{
					_lieferscheindatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Lieferscheindatum"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int Rechnungsnummer
		{
			get { return _rechnungsnummer; }
			set
			{
				if (_rechnungsnummer != value)
				{
					_rechnungsnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsnummer"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Rechnungsdatum
		{
			get { return _rechnungsdatum; }
			set
			{
				if (_rechnungsdatum != value)
				{
					_rechnungsdatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsdatum"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int Gutschriftnummer
		{
			get { return _gutschriftnummer; }
			set
			{
				if (_gutschriftnummer != value)
				{
					_gutschriftnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Gutschriftnummer"));
				}
			}
		}

		public virtual DateTime DatumAnnahme
		{
			get { return _datumAnnahme; }
			set
			{
				if (_datumAnnahme != value)
				{
					_datumAnnahme = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumAnnahme"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Provision
		{
			get { return _provision; }
			set
			{
				if (_provision != value)
				{
					_provision = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Provision"));
				}
			}
		}

		public virtual DateTime Abholdatum
		{
			get { return _abholdatum; }
			set
			{
				if (_abholdatum != value)
				{
					_abholdatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Abholdatum"));
				}
			}
		}

		public virtual DateTime Lieferdatum
		{
			get { return _lieferdatum; }
			set
			{
				if (_lieferdatum != value)
				{
					_lieferdatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Lieferdatum"));
				}
			}
		}

		public virtual string Abholzeit
		{
			get { return _abholzeit; }
			set
			{
				if (_abholzeit != value)
				{
					_abholzeit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Abholzeit"));
				}
			}
		}

		public virtual string Lieferzeit
		{
			get { return _lieferzeit; }
			set
			{
				if (_lieferzeit != value)
				{
					_lieferzeit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Lieferzeit"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue((string)null)]
		public virtual WaKriTour AbholTour
		{
			get { return _abholTour; }
			set
			{
				if (!ReferenceEquals(_abholTour, value))
				{
					_abholTour = value;
					Changed = true;
					AbholTourId = value != null ? value.Id : (long)0;
					OnPropertyChanged(new PropertyChangedEventArgs("AbholTour"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue((string)null)]
		public virtual WaKriTour LieferTour
		{
			get { return _lieferTour; }
			set
			{
				if (!ReferenceEquals(_lieferTour, value))
				{
					_lieferTour = value;
					Changed = true;
					LieferTourId = value != null ? value.Id : (long)0;
					OnPropertyChanged(new PropertyChangedEventArgs("LieferTour"));
				}
			}
		}

		public virtual string Abholadresse
		{
			get { return _abholadresse; }
			set
			{
				if (_abholadresse != value)
				{
					_abholadresse = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Abholadresse"));
				}
			}
		}

		public virtual string Lieferadresse
		{
			get { return _lieferadresse; }
			set
			{
				if (_lieferadresse != value)
				{
					_lieferadresse = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Lieferadresse"));
				}
			}
		}

		public virtual string Adressenvermerk
		{
			get { return _adressenvermerk; }
			set
			{
				if (_adressenvermerk != value)
				{
					_adressenvermerk = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Adressenvermerk"));
				}
			}
		}

		[DisplayFormat("0.00")]
		public virtual decimal Fahrtkosten
		{
			get { return _fahrtkosten; }
			set
			{
				// Decimal comparison is numeric. Setting 1.00m after 1.0m is therefore no change:
				// it sets no Changed flag and raises no event, and the stored value keeps the
				// scale of 1.0m.
				if (_fahrtkosten != value)
				{
					_fahrtkosten = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Fahrtkosten"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool AbholauftragGedruckt
		{
			get { return _abholauftragGedruckt; }
			set
			{
				if (_abholauftragGedruckt != value)
				{
					_abholauftragGedruckt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbholauftragGedruckt"));
				}
			}
		}

		/// <summary>
		/// Loaded flag for Kunde. Neither the Kunde setter nor SetKunde changes it; within this
		/// class only the KundeId setter resets it, to false.
		/// </summary>
		private bool _kundeLoaded = false;
		[Browsable(false)]
		public bool KundeLoaded
		{
			get { return _kundeLoaded; }
			set
			{
				_kundeLoaded = value;
			}
		}

		private long _kundeId;
		public virtual long KundeId
		{
			get
			{
				// A loaded object takes precedence over the stored id, so while Kunde is set this
				// getter always returns Kunde.Id, even if that Id changes later.
				return Kunde == null ? _kundeId : Kunde.Id;
			}
			set
			{
				// The guard compares against the stored _kundeId, not against the getter, and
				// PropertyChanged fires before Changed is set.
				if (_kundeId != value)
				{
					_kundeId = value;
					OnPropertyChanged("KundeId");
					Changed = true;

					// Objekt erzwungen laden - eventuell ist das Referenz-Objekt schon geladen.
					if (_kunde != null)
					{
						if (_kunde.Id != value) // Und das geladene Referenz-Objekt ist falsch?
						{
							// Worked case: _kundeId is 5 with a loaded Kunde of Id 5, then KundeId
							// = 7 is assigned. The field becomes 7 and the Id 5 object no longer
							// matches. Kunde = null then runs the Kunde setter, which calls
							// KundeId = 0, zeroing _kundeId and raising KundeId once more.
							Kunde = null; // Dann muss es raus.

							// Lade-Markierung zurückstellen - ansonsten wird keine Lade-Versuch unternommen.
							KundeLoaded = false;
							// Restores the requested id after the Kunde setter reset it to 0;
							// without this line the worked case would end with _kundeId = 0
							// instead of 7.
							_kundeId = value;
							OnPropertyChanged("KundeId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets object and id together with no equality check. It does not set Changed and does not
		/// touch KundeLoaded. A null value gives id 0, and PropertyChanged for Kunde is raised only
		/// when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetKunde(WaKriKunde value, bool raisePropertyChanged)
		{
			_kunde = value;
			if (value == null)
			{
				_kundeId = (long)0;
			}
			else
			{
				_kundeId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kunde");
			}
		}

		/// <summary>
		/// OrgAuftrag repeats the Kunde scheme: a Loaded flag, an id field whose getter prefers the
		/// object, an id setter that drops a mismatching object and restores the id, and a Set
		/// method that does not mark the record changed.
		/// </summary>
		private bool _orgAuftragLoaded = false;
		[Browsable(false)]
		public bool OrgAuftragLoaded
		{
			get { return _orgAuftragLoaded; }
			set
			{
				_orgAuftragLoaded = value;
			}
		}

		private long _orgAuftragId;
		public virtual long OrgAuftragId
		{
			get
			{
				// A loaded OrgAuftrag object wins over the stored id.
				return OrgAuftrag == null ? _orgAuftragId : OrgAuftrag.Id;
			}
			set
			{
				if (_orgAuftragId != value)
				{
					_orgAuftragId = value;
					OnPropertyChanged("OrgAuftragId");
					Changed = true;

					// Objekt erzwungen laden - eventuell ist das Referenz-Objekt schon geladen.
					if (_orgAuftrag != null)
					{
						if (_orgAuftrag.Id != value) // Und das geladene Referenz-Objekt ist falsch?
						{
							OrgAuftrag = null; // Dann muss es raus.

							// Lade-Markierung zurückstellen - ansonsten wird keine Lade-Versuch unternommen.
							OrgAuftragLoaded = false;
							// Restores the requested id, which the OrgAuftrag = null call had just
							// set to 0 through this same setter.
							_orgAuftragId = value;
							OnPropertyChanged("OrgAuftragId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Like SetKunde, this does not set Changed, leaves OrgAuftragLoaded untouched and maps
		/// null to id 0.
		/// </summary>
		protected internal void SetOrgAuftrag(WaKriAuftrBasis value, bool raisePropertyChanged)
		{
			_orgAuftrag = value;
			if (value == null)
			{
				_orgAuftragId = (long)0;
			}
			else
			{
				_orgAuftragId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("OrgAuftrag");
			}
		}

		/// <summary>
		/// AbholTour follows the Kunde scheme; its OnReferredDeleted action is SetNull rather than
		/// Cascade.
		/// </summary>
		private bool _abholTourLoaded = false;
		[Browsable(false)]
		public bool AbholTourLoaded
		{
			get { return _abholTourLoaded; }
			set
			{
				_abholTourLoaded = value;
			}
		}

		private long _abholTourId;
		public virtual long AbholTourId
		{
			get
			{
				// While an AbholTour object is present, its Id is returned instead of
				// _abholTourId.
				return AbholTour == null ? _abholTourId : AbholTour.Id;
			}
			set
			{
				if (_abholTourId != value)
				{
					_abholTourId = value;
					OnPropertyChanged("AbholTourId");
					Changed = true;

					// Objekt erzwungen laden - eventuell ist das Referenz-Objekt schon geladen.
					if (_abholTour != null)
					{
						if (_abholTour.Id != value) // Und das geladene Referenz-Objekt ist falsch?
						{
							AbholTour = null; // Dann muss es raus.

							// Lade-Markierung zurückstellen - ansonsten wird keine Lade-Versuch unternommen.
							AbholTourLoaded = false;
							// Restores the id that AbholTour = null reset to 0 through the
							// AbholTourId setter.
							_abholTourId = value;
							OnPropertyChanged("AbholTourId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Assigns both halves without setting Changed and leaves AbholTourLoaded as it is.
		/// </summary>
		protected internal void SetAbholTour(WaKriTour value, bool raisePropertyChanged)
		{
			_abholTour = value;
			if (value == null)
			{
				_abholTourId = (long)0;
			}
			else
			{
				_abholTourId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("AbholTour");
			}
		}

		/// <summary>
		/// LieferTour follows the same scheme as AbholTour, with the SetNull action.
		/// </summary>
		private bool _lieferTourLoaded = false;
		[Browsable(false)]
		public bool LieferTourLoaded
		{
			get { return _lieferTourLoaded; }
			set
			{
				_lieferTourLoaded = value;
			}
		}

		private long _lieferTourId;
		public virtual long LieferTourId
		{
			get
			{
				// While a LieferTour object is present, its Id takes precedence over the stored
				// field.
				return LieferTour == null ? _lieferTourId : LieferTour.Id;
			}
			set
			{
				if (_lieferTourId != value)
				{
					_lieferTourId = value;
					OnPropertyChanged("LieferTourId");
					Changed = true;

					// Objekt erzwungen laden - eventuell ist das Referenz-Objekt schon geladen.
					if (_lieferTour != null)
					{
						if (_lieferTour.Id != value) // Und das geladene Referenz-Objekt ist falsch?
						{
							LieferTour = null; // Dann muss es raus.

							// Lade-Markierung zurückstellen - ansonsten wird keine Lade-Versuch unternommen.
							LieferTourLoaded = false;
							// Puts back the requested id after LieferTour = null zeroed it through
							// this setter.
							_lieferTourId = value;
							OnPropertyChanged("LieferTourId");
						}
					}
				}
			}
		}

		/// <summary>
		/// Assigns both halves without setting Changed and leaves LieferTourLoaded as it is; null
		/// gives id 0.
		/// </summary>
		protected internal void SetLieferTour(WaKriTour value, bool raisePropertyChanged)
		{
			_lieferTour = value;
			if (value == null)
			{
				_lieferTourId = (long)0;
			}
			else
			{
				_lieferTourId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("LieferTour");
			}
		}

		public override string ToString()
		{
			// Concatenating with an empty string yields an empty string when Kunde is null instead
			// of throwing; otherwise the result is Kunde's ToString output.
			return "" + Kunde;
		}

		#endregion Members

		#region Static members

		/// <summary>
		/// Passes true for treatNullAndEmptyArrayAsEqual and no ignore predicate, so every listed
		/// property is compared.
		/// </summary>
		public static bool BaseObjectEquals(WaKriAuftrBasis x, WaKriAuftrBasis y)
		{
			return WaKriAuftrBasis.BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// The unbraced if statements nest, so true is returned only when every condition holds. A
		/// property is skipped when ignoreProperty returns true for its name. References are
		/// compared through the KundeId, OrgAuftragId, AbholTourId and LieferTourId getters, so a
		/// loaded object and a bare id with the same value are equal. Strings use ==, so null and
		/// empty differ. Changed and the Loaded flags are not among the compared properties.
		/// </summary>
		public static bool BaseObjectEquals(WaKriAuftrBasis x, WaKriAuftrBasis y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference, including both arguments being null, is equal without looking at
			// any property.
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			else if (x == null || y == null)
			{
				// When exactly one argument is null, the records are unequal.
				return false;
			}
			else if ((ignoreProperty != null && ignoreProperty("KundeId")) || x.KundeId == y.KundeId)
			if ((ignoreProperty != null && ignoreProperty("OrgAuftragId")) || x.OrgAuftragId == y.OrgAuftragId)
			if ((ignoreProperty != null && ignoreProperty("ErstellungAuftragsart")) || x.ErstellungAuftragsart == y.ErstellungAuftragsart)
			if ((ignoreProperty != null && ignoreProperty("Status")) || x.Status == y.Status)
			if ((ignoreProperty != null && ignoreProperty("StatusText")) || x.StatusText == y.StatusText)
			if ((ignoreProperty != null && ignoreProperty("StatusPositionen")) || x.StatusPositionen == y.StatusPositionen)
			if ((ignoreProperty != null && ignoreProperty("BasisAuftragsnummer")) || x.BasisAuftragsnummer == y.BasisAuftragsnummer)
			if ((ignoreProperty != null && ignoreProperty("AuftragsnummerErstelltAm")) || x.AuftragsnummerErstelltAm == y.AuftragsnummerErstelltAm)
			if ((ignoreProperty != null && ignoreProperty("Angebotsnummer")) || x.Angebotsnummer == y.Angebotsnummer)
			if ((ignoreProperty != null && ignoreProperty("Lieferscheinnummer")) || x.Lieferscheinnummer == y.Lieferscheinnummer)
			if ((ignoreProperty != null && ignoreProperty("Lieferscheindatum")) || x.Lieferscheindatum == y.Lieferscheindatum)
			if ((ignoreProperty != null && ignoreProperty("Rechnungsnummer")) || x.Rechnungsnummer == y.Rechnungsnummer)
			if ((ignoreProperty != null && ignoreProperty("Rechnungsdatum")) || x.Rechnungsdatum == y.Rechnungsdatum)
			if ((ignoreProperty != null && ignoreProperty("Gutschriftnummer")) || x.Gutschriftnummer == y.Gutschriftnummer)
			if ((ignoreProperty != null && ignoreProperty("DatumAnnahme")) || x.DatumAnnahme == y.DatumAnnahme)
			if ((ignoreProperty != null && ignoreProperty("Provision")) || x.Provision == y.Provision)
			if ((ignoreProperty != null && ignoreProperty("Abholdatum")) || x.Abholdatum == y.Abholdatum)
			if ((ignoreProperty != null && ignoreProperty("Lieferdatum")) || x.Lieferdatum == y.Lieferdatum)
			if ((ignoreProperty != null && ignoreProperty("Abholzeit")) || x.Abholzeit == y.Abholzeit)
			if ((ignoreProperty != null && ignoreProperty("Lieferzeit")) || x.Lieferzeit == y.Lieferzeit)
			if ((ignoreProperty != null && ignoreProperty("AbholTourId")) || x.AbholTourId == y.AbholTourId)
			if ((ignoreProperty != null && ignoreProperty("LieferTourId")) || x.LieferTourId == y.LieferTourId)
			if ((ignoreProperty != null && ignoreProperty("Abholadresse")) || x.Abholadresse == y.Abholadresse)
			if ((ignoreProperty != null && ignoreProperty("Lieferadresse")) || x.Lieferadresse == y.Lieferadresse)
			if ((ignoreProperty != null && ignoreProperty("Adressenvermerk")) || x.Adressenvermerk == y.Adressenvermerk)
			if ((ignoreProperty != null && ignoreProperty("Fahrtkosten")) || x.Fahrtkosten == y.Fahrtkosten)
			if ((ignoreProperty != null && ignoreProperty("AbholauftragGedruckt")) || x.AbholauftragGedruckt == y.AbholauftragGedruckt)
			{
				// Reached only when no compared property differed, for example when ignoreProperty
				// returns true for every name.
				return true;
			}
			// Reached as soon as any compared, non-ignored property differs; the nested checks
			// after it are not evaluated.
			return false;
		}

		#endregion Static members
	}
}
