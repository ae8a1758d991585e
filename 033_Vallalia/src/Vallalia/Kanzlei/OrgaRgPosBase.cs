/*
 * Defines a serializable, change-tracked record whose setters store a value only when it differs,
 * set the inherited Changed flag and then raise PropertyChanged. Each reference to another object
 * is paired with a long Id property, so a reference can be held either as a loaded object or as a
 * bare key. Assigning the object updates the key, and assigning a different key drops the stale
 * object and clears its Loaded flag. The protected internal Set methods fill a reference and its
 * key without marking the record changed. BaseObjectEquals compares two records field by field,
 * using keys instead of objects for every reference.
 */
namespace Vallalia.Kanzlei
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using Vallalia;
	using Vallalia.ComponentModel;
	using Vallalia.UI;
	using Vallalia.Rechnungswesen;

	
	/// <summary>
	/// The object setter and the Id setter of each reference call each other; the guards in both
	/// make these mutual calls end, as traced at RechnungId.
	/// </summary>
	[Serializable]
	public class OrgaRgPosBase : BaseObject
	{
		#region Private Data Members
		
		private RgPosArt _art;
		/// <summary>
		/// Rechnung
		/// </summary>
		private OrgaRechnungBase _rechnung;
		
		private int _position;
		/// <summary>
		/// Artikel
		/// </summary>
		private OrgaArtikelBase _artikel;
		/// <summary>
		/// Artikelname/ -beschreibung.
		/// </summary>
		private string _bezeichnung;
		/// <summary>
		/// The nullable value fields from here on keep null apart from zero, and both the setters
		/// and BaseObjectEquals treat null and 0 as different values.
		/// </summary>
		private decimal? _menge;
		private short? _satzNenner;
		private string _mengenbezeichnung;
		/// <summary>
		/// Einzelpreis netto.
		/// </summary>
		private decimal? _einzelpreis;
		/// <summary>
		/// Gesamtbetrag = Menge*Einzelpreis
		/// </summary>
		private decimal? _gesamtbetrag;
		/// <summary>
		/// Steuerschlüssel
		/// </summary>
		private Steuerschluessel _steuerschluessel;
		private decimal? _steuersatz;
		private bool? _zehntelAusBetrag;
		/// <summary>
		/// U-Auftrag( An Mandanten)
		/// </summary>
		private UAuftragBase _auftrag;
		/// <summary>
		/// VALLALIA KASSE: Für die Buchungszeile zwischen Rechnungsbetrag und Gesamtrechnungsbetrag.
		/// </summary>
		private int? _vZRData;
		/// <summary>
		/// Vorschuss
		/// </summary>
		private OrgaRgPosBase _vorschuss;
		/// <summary>
		/// Für die Gegenbuchung eines Vorschusses innerhalb einer Rechnung
		/// </summary>
		private OrgaRgPosBase _verrechnung;
		private long? _erlKtoNr;
		private long? _solmeRexNr;
		private long? _kTrNr;
		private DateTime? _datumVon;
		private DateTime? _datumBis;
		private short? _anzahlMonate;
		
		/// <summary>
		/// Each Loaded flag and Id field below backs the key side of one reference; the Id holds
		/// the key while no object is attached, with 0 meaning none.
		/// </summary>
		private bool _rechnungLoaded;
		
		private long _rechnungId;
		
		private bool _artikelLoaded;
		
		private long _artikelId;
		
		private bool _steuerschluesselLoaded;
		
		private long _steuerschluesselId;
		
		private bool _auftragLoaded;
		
		private long _auftragId;
		
		private bool _vorschussLoaded;
		
		private long _vorschussId;
		
		private bool _verrechnungLoaded;
		
		private long _verrechnungId;

		#endregion
		
		/// <summary>
		/// Leaves every reference null, every key 0 and every Loaded flag false; Changed is not
		/// touched here.
		/// </summary>
		public OrgaRgPosBase()
		{
		}

		#region Properties

		[ComponentModel.Required(true)]
		public virtual RgPosArt Art
		{
			get { return _art; }
			set
			{
				// An equal assignment falls through, so setting the current value again neither
				// marks the record changed nor raises an event; every property setter in this
				// class follows this pattern.
				if (_art != value)
				{
					_art = value;

					// Changed is set before the event, so handlers already see the record as
					// modified.
					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Art"));
				}
			}
		}
		
		/// <summary>
		/// Rechnung
		/// </summary>
		[ComponentModel.Required(true)]
		[OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual OrgaRechnungBase Rechnung
		{
			get { return _rechnung; }
			set
			{
				if (_rechnung != value)
				{
					_rechnung = value;

					Changed = true;

					// The key is set through the RechnungId setter so that its event and Changed
					// flag fire too. Since _rechnung already equals value at this point, the Id
					// setter's mismatch branch cannot run, and the two setters do not loop. Null
					// maps to key 0.
					RechnungId = value != null ? value.Id : 0;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechnung"));
				}
			}
		}
		
		[ComponentModel.Required(true)]
		[DisplayFormat("0.")]
		public virtual int Position
		{
			get { return _position; }
			set
			{
				if (_position != value)
				{
					_position = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Position"));
				}
			}
		}
		
		/// <summary>
		/// Artikel
		/// </summary>
		[DefaultValue(null)]
		public virtual OrgaArtikelBase Artikel
		{
			get { return _artikel; }
			set
			{
				if (_artikel != value)
				{
					_artikel = value;

					Changed = true;

					ArtikelId = value != null ? value.Id : 0;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Artikel"));
				}
			}
		}
		
		/// <summary>
		/// Artikelname/ -beschreibung.
		/// </summary>
		[ComponentModel.Required(true)]
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal? Menge
		{
			get { return _menge; }
			set
			{
				// Null and 0 are distinct: setting 0 over null counts as a change and raises the
				// event.
				if (_menge != value)
				{
					_menge = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Menge"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual short? SatzNenner
		{
			get { return _satzNenner; }
			set
			{
				if (_satzNenner != value)
				{
					_satzNenner = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SatzNenner"));
				}
			}
		}
		
		public virtual string Mengenbezeichnung
		{
			get { return _mengenbezeichnung; }
			set
			{
				if (_mengenbezeichnung != value)
				{
					_mengenbezeichnung = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mengenbezeichnung"));
				}
			}
		}
		
		/// <summary>
		/// Einzelpreis netto.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal? Einzelpreis
		{
			get { return _einzelpreis; }
			set
			{
				if (_einzelpreis != value)
				{
					_einzelpreis = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einzelpreis"));
				}
			}
		}
		
		/// <summary>
		/// Gesamtbetrag = Menge*Einzelpreis
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal? Gesamtbetrag
		{
			// Stored as given; this class does not recompute it when Menge or Einzelpreis change,
			// so the product named in the summary is not enforced here.
			get { return _gesamtbetrag; }
			set
			{
				if (_gesamtbetrag != value)
				{
					_gesamtbetrag = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gesamtbetrag"));
				}
			}
		}
		
		/// <summary>
		/// Steuerschlüssel
		/// </summary>
		[DefaultValue(null)]
		public virtual Steuerschluessel Steuerschluessel
		{
			get { return _steuerschluessel; }
			set
			{
				if (_steuerschluessel != value)
				{
					_steuerschluessel = value;

					Changed = true;

					// Same key synchronisation as Rechnung, here through SteuerschluesselId.
					SteuerschluesselId = value != null ? value.Id : 0;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuerschluessel"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal? Steuersatz
		{
			get { return _steuersatz; }
			set
			{
				if (_steuersatz != value)
				{
					_steuersatz = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuersatz"));
				}
			}
		}
		
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool? ZehntelAusBetrag
		{
			get { return _zehntelAusBetrag; }
			set
			{
				if (_zehntelAusBetrag != value)
				{
					_zehntelAusBetrag = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZehntelAusBetrag"));
				}
			}
		}
		
		/// <summary>
		/// U-Auftrag( An Mandanten)
		/// </summary>
		[DefaultValue(null)]
		public virtual UAuftragBase Auftrag
		{
			get { return _auftrag; }
			set
			{
				if (_auftrag != value)
				{
					_auftrag = value;

					Changed = true;

					// Same key synchronisation as Rechnung, here through AuftragId.
					AuftragId = value != null ? value.Id : 0;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Auftrag"));
				}
			}
		}
		
		/// <summary>
		/// VALLALIA KASSE: Für die Buchungszeile zwischen Rechnungsbetrag und Gesamtrechnungsbetrag.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int? VZRData
		{
			get { return _vZRData; }
			set
			{
				if (_vZRData != value)
				{
					_vZRData = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VZRData"));
				}
			}
		}
		
		/// <summary>
		/// Vorschuss
		/// </summary>
		[OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual OrgaRgPosBase Vorschuss
		{
			// Refers to another record of this same type and carries the same Cascade delete rule
			// as Rechnung.
			get { return _vorschuss; }
			set
			{
				if (_vorschuss != value)
				{
					_vorschuss = value;

					Changed = true;

					VorschussId = value != null ? value.Id : 0;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vorschuss"));
				}
			}
		}
		
		/// <summary>
		/// Für die Gegenbuchung eines Vorschusses innerhalb einer Rechnung
		/// </summary>
		[DefaultValue(null)]
		public virtual OrgaRgPosBase Verrechnung
		{
			// Also refers to a record of this type, but unlike Vorschuss it carries no delete
			// rule.
			get { return _verrechnung; }
			set
			{
				if (_verrechnung != value)
				{
					_verrechnung = value;

					Changed = true;

					VerrechnungId = value != null ? value.Id : 0;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Verrechnung"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual long? ErlKtoNr
		{
			get { return _erlKtoNr; }
			set
			{
				if (_erlKtoNr != value)
				{
					_erlKtoNr = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErlKtoNr"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual long? SolmeRexNr
		{
			get { return _solmeRexNr; }
			set
			{
				if (_solmeRexNr != value)
				{
					_solmeRexNr = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SolmeRexNr"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual long? KTrNr
		{
			get { return _kTrNr; }
			set
			{
				if (_kTrNr != value)
				{
					_kTrNr = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KTrNr"));
				}
			}
		}
		
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual DateTime? DatumVon
		{
			get { return _datumVon; }
			set
			{
				// No ordering between DatumVon and DatumBis is checked here; either may be null on
				// its own.
				if (_datumVon != value)
				{
					_datumVon = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DatumVon"));
				}
			}
		}
		
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual DateTime? DatumBis
		{
			get { return _datumBis; }
			set
			{
				if (_datumBis != value)
				{
					_datumBis = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DatumBis"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual short? AnzahlMonate
		{
			get { return _anzahlMonate; }
			set
			{
				// Stored independently; this class does not derive it from DatumVon and DatumBis.
				if (_anzahlMonate != value)
				{
					_anzahlMonate = value;

					Changed = true;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnzahlMonate"));
				}
			}
		}

		#endregion

		#region Relations
		#region BuchungErloes (OrgaRgPosToBuchungBilanz)

		/// <summary>
		/// Get/sets BuchungErloes.
		/// </summary>
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.BuchungBilanzBase BuchungErloes {
			get {
				return _buchungErloes;
			}
			set {
				// Same pattern as the other reference setters, written in a condensed layout.
				if (_buchungErloes != value) {
					_buchungErloes = value;
					Changed = true;
					// Keeps BuchungErloesId in step; as with Rechnung, the matching object stops
					// the Id setter from clearing it again.
					BuchungErloesId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("BuchungErloes"));
				}
			}
		}
		
		/// <summary>
		/// Both booking references share one type, so each has its own field, key and Loaded flag.
		/// </summary>
		private Vallalia.Rechnungswesen.BuchungBilanzBase _buchungErloes;

		#endregion BuchungErloes
		
		#region BuchungSteuer (OrgaRgPosToBuchungBilanz_2)

		/// <summary>
		/// Get/sets BuchungSteuer.
		/// </summary>
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.BuchungBilanzBase BuchungSteuer {
			get {
				return _buchungSteuer;
			}
			set {
				if (_buchungSteuer != value) {
					_buchungSteuer = value;
					Changed = true;
					// Keeps BuchungSteuerId in step, independently of the Erloes booking.
					BuchungSteuerId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("BuchungSteuer"));
				}
			}
		}
		
		private Vallalia.Rechnungswesen.BuchungBilanzBase _buchungSteuer;

		#endregion BuchungSteuer

		#endregion

		#region Foreign Objects Loaded

		
		/// <summary>
		/// A plain flag with no logic of its own, and Browsable(false) keeps it out of property
		/// grids. Within this class only the RechnungId setter writes it, resetting it to false
		/// when the attached invoice no longer matches the key.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool RechnungLoaded 
		{
			get
			{
				return _rechnungLoaded;
			}
			set
			{
				_rechnungLoaded = value;
			}
		}	
		

		/// <summary>
		/// Rechnung
		/// </summary>
		public virtual long RechnungId
		{
			get
			{
				// Prefers the attached object's Id over the stored field. If that object's Id
				// changes after it was assigned, this getter follows it while _rechnungId still
				// holds the old value.
				if (Rechnung != null) 
				{
					return Rechnung.Id;
				}
				else
				{
					return _rechnungId;
				}
				
			}
			set
			{
				// Compares with the stored field, not the getter. If the attached object has Id 5
				// and the field still holds 3, setting 5 passes this check, and the object is kept
				// because its Id matches.
				if (_rechnungId != value)
				{
					_rechnungId = value;
					OnPropertyChanged("RechnungId");
					
					Changed = true;

					// Trace: field and object both at 3, then RechnungId = 5. The field becomes 5,
					// and the mismatch clears Rechnung. That setter calls RechnungId = 0, which
					// overwrites the field with 0 and raises RechnungId again. Back here the
					// Loaded flag is reset and the field is restored to 5.
					if ((_rechnung != null) && (_rechnung.Id != value))
					{
						Rechnung = null;
						_rechnungLoaded = false;
						
						// Needed because clearing Rechnung above set the key to 0; without it the
						// new key would be lost. One assignment can therefore raise RechnungId
						// three times, plus one Rechnung event.
						_rechnungId = value;
						OnPropertyChanged("RechnungId");
						
					}
						
				}
			}
		}
		
		/// <summary>
		/// Writes the field and key directly, bypassing both setters. Changed is not set, the
		/// Loaded flag is left as it is, and at most a Rechnung event is raised, never RechnungId.
		/// A null value gives key 0.
		/// </summary>
		protected internal void SetRechnung(Vallalia.Kanzlei.OrgaRechnungBase value, bool raisePropertyChanged)
		{
			_rechnung = value;

			if (value == null)
				_rechnungId = 0;
			else
				_rechnungId = value.Id;

            if (raisePropertyChanged)
				OnPropertyChanged("Rechnung");
		}

		
		
		/// <summary>
		/// Same plain flag as RechnungLoaded; only the ArtikelId setter in this class resets it.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool ArtikelLoaded 
		{
			get
			{
				return _artikelLoaded;
			}
			set
			{
				_artikelLoaded = value;
			}
		}	
		

		/// <summary>
		/// Artikel
		/// </summary>
		public virtual long ArtikelId
		{
			get
			{
				// Falls back to the stored key only while no Artikel object is attached.
				if (Artikel != null) 
				{
					return Artikel.Id;
				}
				else
				{
					return _artikelId;
				}
				
			}
			set
			{
				if (_artikelId != value)
				{
					_artikelId = value;
					OnPropertyChanged("ArtikelId");
					
					Changed = true;

					// Same trace as RechnungId: clearing Artikel sets the key to 0 through the
					// Artikel setter, so the next assignment restores the requested key.
					if ((_artikel != null) && (_artikel.Id != value))
					{
						Artikel = null;
						_artikelLoaded = false;
						
						_artikelId = value;
						OnPropertyChanged("ArtikelId");
						
					}
						
				}
			}
		}
		
		/// <summary>
		/// Like SetRechnung: fills Artikel and its key without setting Changed or raising
		/// ArtikelId.
		/// </summary>
		protected internal void SetArtikel(Vallalia.Kanzlei.OrgaArtikelBase value, bool raisePropertyChanged)
		{
			_artikel = value;

			if (value == null)
				_artikelId = 0;
			else
				_artikelId = value.Id;

            if (raisePropertyChanged)
				OnPropertyChanged("Artikel");
		}

		
		
		[System.ComponentModel.Browsable(false)]
		public bool SteuerschluesselLoaded 
		{
			get
			{
				return _steuerschluesselLoaded;
			}
			set
			{
				_steuerschluesselLoaded = value;
			}
		}	
		

		/// <summary>
		/// Steuerschlüssel
		/// </summary>
		public virtual long SteuerschluesselId
		{
			get
			{
				// Falls back to the stored key only while no Steuerschluessel object is attached.
				if (Steuerschluessel != null) 
				{
					return Steuerschluessel.Id;
				}
				else
				{
					return _steuerschluesselId;
				}
				
			}
			set
			{
				if (_steuerschluesselId != value)
				{
					_steuerschluesselId = value;
					OnPropertyChanged("SteuerschluesselId");
					
					Changed = true;

					// Same trace as RechnungId: clearing Steuerschluessel zeroes the key, which is
					// then restored to the requested value.
					if ((_steuerschluessel != null) && (_steuerschluessel.Id != value))
					{
						Steuerschluessel = null;
						_steuerschluesselLoaded = false;
						
						_steuerschluesselId = value;
						OnPropertyChanged("SteuerschluesselId");
						
					}
						
				}
			}
		}
		
		/// <summary>
		/// Like SetRechnung: bypasses the setters, so Changed stays as it was and only an optional
		/// Steuerschluessel event is raised.
		/// </summary>
		protected internal void SetSteuerschluessel(Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged)
		{
			_steuerschluessel = value;

			if (value == null)
				_steuerschluesselId = 0;
			else
				_steuerschluesselId = value.Id;

            if (raisePropertyChanged)
				OnPropertyChanged("Steuerschluessel");
		}

		
		
		[System.ComponentModel.Browsable(false)]
		public bool AuftragLoaded 
		{
			get
			{
				return _auftragLoaded;
			}
			set
			{
				_auftragLoaded = value;
			}
		}	
		

		/// <summary>
		/// U-Auftrag( An Mandanten)
		/// </summary>
		public virtual long AuftragId
		{
			get
			{
				if (Auftrag != null) 
				{
					return Auftrag.Id;
				}
				else
				{
					return _auftragId;
				}
				
			}
			set
			{
				if (_auftragId != value)
				{
					_auftragId = value;
					OnPropertyChanged("AuftragId");
					
					Changed = true;

					// Same trace as RechnungId: clearing Auftrag zeroes the key, which is then
					// restored to the requested value.
					if ((_auftrag != null) && (_auftrag.Id != value))
					{
						Auftrag = null;
						_auftragLoaded = false;
						
						_auftragId = value;
						OnPropertyChanged("AuftragId");
						
					}
						
				}
			}
		}
		
		/// <summary>
		/// Like SetRechnung: fills Auftrag and its key without setting Changed or raising
		/// AuftragId.
		/// </summary>
		protected internal void SetAuftrag(Vallalia.Kanzlei.UAuftragBase value, bool raisePropertyChanged)
		{
			_auftrag = value;

			if (value == null)
				_auftragId = 0;
			else
				_auftragId = value.Id;

            if (raisePropertyChanged)
				OnPropertyChanged("Auftrag");
		}

		
		
		[System.ComponentModel.Browsable(false)]
		public bool VorschussLoaded 
		{
			get
			{
				return _vorschussLoaded;
			}
			set
			{
				_vorschussLoaded = value;
			}
		}	
		

		/// <summary>
		/// Vorschuss
		/// </summary>
		public virtual long VorschussId
		{
			get
			{
				if (Vorschuss != null) 
				{
					return Vorschuss.Id;
				}
				else
				{
					return _vorschussId;
				}
				
			}
			set
			{
				if (_vorschussId != value)
				{
					_vorschussId = value;
					OnPropertyChanged("VorschussId");
					
					Changed = true;

					// Same trace as RechnungId: clearing Vorschuss zeroes the key, which is then
					// restored to the requested value.
					if ((_vorschuss != null) && (_vorschuss.Id != value))
					{
						Vorschuss = null;
						_vorschussLoaded = false;
						
						_vorschussId = value;
						OnPropertyChanged("VorschussId");
						
					}
						
				}
			}
		}
		
		/// <summary>
		/// Like SetRechnung: fills Vorschuss and its key without setting Changed or raising
		/// VorschussId.
		/// </summary>
		protected internal void SetVorschuss(Vallalia.Kanzlei.OrgaRgPosBase value, bool raisePropertyChanged)
		{
			_vorschuss = value;

			if (value == null)
				_vorschussId = 0;
			else
				_vorschussId = value.Id;

            if (raisePropertyChanged)
				OnPropertyChanged("Vorschuss");
		}

		
		
		[System.ComponentModel.Browsable(false)]
		public bool VerrechnungLoaded 
		{
			get
			{
				return _verrechnungLoaded;
			}
			set
			{
				_verrechnungLoaded = value;
			}
		}	
		

		/// <summary>
		/// Für die Gegenbuchung eines Vorschusses innerhalb einer Rechnung
		/// </summary>
		public virtual long VerrechnungId
		{
			get
			{
				if (Verrechnung != null) 
				{
					return Verrechnung.Id;
				}
				else
				{
					return _verrechnungId;
				}
				
			}
			set
			{
				if (_verrechnungId != value)
				{
					_verrechnungId = value;
					OnPropertyChanged("VerrechnungId");
					
					Changed = true;

					// Same trace as RechnungId: clearing Verrechnung zeroes the key, which is then
					// restored to the requested value.
					if ((_verrechnung != null) && (_verrechnung.Id != value))
					{
						Verrechnung = null;
						_verrechnungLoaded = false;
						
						_verrechnungId = value;
						OnPropertyChanged("VerrechnungId");
						
					}
						
				}
			}
		}
		
		/// <summary>
		/// Like SetRechnung: fills Verrechnung and its key without setting Changed or raising
		/// VerrechnungId.
		/// </summary>
		protected internal void SetVerrechnung(Vallalia.Kanzlei.OrgaRgPosBase value, bool raisePropertyChanged)
		{
			_verrechnung = value;

			if (value == null)
				_verrechnungId = 0;
			else
				_verrechnungId = value.Id;

            if (raisePropertyChanged)
				OnPropertyChanged("Verrechnung");
		}

		
		
		[System.ComponentModel.Browsable(false)]
		public bool BuchungErloesLoaded 
		{
			get
			{
				return _buchungErloesLoaded;
			}
			set
			{
				_buchungErloesLoaded = value;
			}
		}	
		/// <summary>
		/// Declared next to its property instead of in the data-member region, but used the same
		/// way as the other Loaded flags.
		/// </summary>
		private bool _buchungErloesLoaded;

		public virtual long BuchungErloesId
		{
			get
			{
				// Falls back to the stored key only while no BuchungErloes object is attached.
				if (BuchungErloes != null) 
				{
					return BuchungErloes.Id;
				}
				else
				{
					return _buchungErloesId;
				}
				
			}
			set
			{
				if (_buchungErloesId != value)
				{
					_buchungErloesId = value;
					OnPropertyChanged("BuchungErloesId");
					
					Changed = true;

					// Same trace as RechnungId: clearing BuchungErloes zeroes the key, which is
					// then restored to the requested value.
					if ((_buchungErloes != null) && (_buchungErloes.Id != value))
					{
						BuchungErloes = null;
						_buchungErloesLoaded = false;
						
						_buchungErloesId = value;
						OnPropertyChanged("BuchungErloesId");
						
					}
						
				}
			}
		}
		private long _buchungErloesId;

		/// <summary>
		/// Like SetRechnung: fills BuchungErloes and its key without setting Changed or raising
		/// BuchungErloesId.
		/// </summary>
		protected internal void SetBuchungErloes(Vallalia.Rechnungswesen.BuchungBilanzBase value, bool raisePropertyChanged)
		{
			_buchungErloes = value;

			if (value == null)
				_buchungErloesId = 0;
			else
				_buchungErloesId = value.Id;

            if (raisePropertyChanged)
				OnPropertyChanged("BuchungErloes");
		}

		
		
		[System.ComponentModel.Browsable(false)]
		public bool BuchungSteuerLoaded 
		{
			get
			{
				return _buchungSteuerLoaded;
			}
			set
			{
				_buchungSteuerLoaded = value;
			}
		}	
		private bool _buchungSteuerLoaded;

		public virtual long BuchungSteuerId
		{
			get
			{
				// Falls back to the stored key only while no BuchungSteuer object is attached.
				if (BuchungSteuer != null) 
				{
					return BuchungSteuer.Id;
				}
				else
				{
					return _buchungSteuerId;
				}
				
			}
			set
			{
				if (_buchungSteuerId != value)
				{
					_buchungSteuerId = value;
					OnPropertyChanged("BuchungSteuerId");
					
					Changed = true;

					// Same trace as RechnungId: clearing BuchungSteuer zeroes the key, which is
					// then restored to the requested value.
					if ((_buchungSteuer != null) && (_buchungSteuer.Id != value))
					{
						BuchungSteuer = null;
						_buchungSteuerLoaded = false;
						
						_buchungSteuerId = value;
						OnPropertyChanged("BuchungSteuerId");
						
					}
						
				}
			}
		}
		private long _buchungSteuerId;

		/// <summary>
		/// Like SetRechnung: fills BuchungSteuer and its key without setting Changed or raising
		/// BuchungSteuerId.
		/// </summary>
		protected internal void SetBuchungSteuer(Vallalia.Rechnungswesen.BuchungBilanzBase value, bool raisePropertyChanged)
		{
			_buchungSteuer = value;

			if (value == null)
				_buchungSteuerId = 0;
			else
				_buchungSteuerId = value.Id;

            if (raisePropertyChanged)
				OnPropertyChanged("BuchungSteuer");
		}

		

		#endregion



		#region Equals
		
		/// <summary>
		/// Passes true for treatNullAndEmptyArrayAsEqual and no predicate, so every listed property
		/// is compared.
		/// </summary>
		public static bool BaseObjectEquals(OrgaRgPosBase x, OrgaRgPosBase y)
		{
			return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Compares content, not identity. Every reference is compared by its Id property, so a
		/// loaded object equals a bare key with the same value, and two records with different Ids
		/// of their own can still be equal. If ignoreProperty returns true for a property name,
		/// that comparison is skipped; a null predicate checks every listed property.
		/// </summary>
		public static bool BaseObjectEquals(OrgaRgPosBase x, OrgaRgPosBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) // same ref, or both are nulls
			{
				return true;
			}
			else if ((x == null) || (y == null)) 
			{
				// Exactly one side is null here, since the case of both being null returned above.
				return false;
			}
			else if (((ignoreProperty?.Invoke("Art") ?? false) || (x.Art == y.Art)) &&
			    ((ignoreProperty?.Invoke("RechnungId") ?? false) || (x.RechnungId == y.RechnungId)) &&
			    ((ignoreProperty?.Invoke("Position") ?? false) || (x.Position == y.Position)) &&
			    ((ignoreProperty?.Invoke("ArtikelId") ?? false) || (x.ArtikelId == y.ArtikelId)) &&
			    ((ignoreProperty?.Invoke("Bezeichnung") ?? false) || (x.Bezeichnung == y.Bezeichnung)) &&
			    ((ignoreProperty?.Invoke("Menge") ?? false) || (x.Menge == y.Menge)) &&
			    ((ignoreProperty?.Invoke("SatzNenner") ?? false) || (x.SatzNenner == y.SatzNenner)) &&
			    ((ignoreProperty?.Invoke("Mengenbezeichnung") ?? false) || (x.Mengenbezeichnung == y.Mengenbezeichnung)) &&
			    ((ignoreProperty?.Invoke("Einzelpreis") ?? false) || (x.Einzelpreis == y.Einzelpreis)) &&
			    ((ignoreProperty?.Invoke("Gesamtbetrag") ?? false) || (x.Gesamtbetrag == y.Gesamtbetrag)) &&
			    ((ignoreProperty?.Invoke("SteuerschluesselId") ?? false) || (x.SteuerschluesselId == y.SteuerschluesselId)) &&
			    ((ignoreProperty?.Invoke("Steuersatz") ?? false) || (x.Steuersatz == y.Steuersatz)) &&
			    ((ignoreProperty?.Invoke("ZehntelAusBetrag") ?? false) || (x.ZehntelAusBetrag == y.ZehntelAusBetrag)) &&
			    ((ignoreProperty?.Invoke("AuftragId") ?? false) || (x.AuftragId == y.AuftragId)) &&
			    ((ignoreProperty?.Invoke("VZRData") ?? false) || (x.VZRData == y.VZRData)) &&
			    ((ignoreProperty?.Invoke("VorschussId") ?? false) || (x.VorschussId == y.VorschussId)) &&
			    ((ignoreProperty?.Invoke("VerrechnungId") ?? false) || (x.VerrechnungId == y.VerrechnungId)) &&
			    ((ignoreProperty?.Invoke("ErlKtoNr") ?? false) || (x.ErlKtoNr == y.ErlKtoNr)) &&
			    ((ignoreProperty?.Invoke("SolmeRexNr") ?? false) || (x.SolmeRexNr == y.SolmeRexNr)) &&
			    ((ignoreProperty?.Invoke("KTrNr") ?? false) || (x.KTrNr == y.KTrNr)) &&
			    ((ignoreProperty?.Invoke("DatumVon") ?? false) || (x.DatumVon == y.DatumVon)) &&
			    ((ignoreProperty?.Invoke("DatumBis") ?? false) || (x.DatumBis == y.DatumBis)) &&
			    ((ignoreProperty?.Invoke("AnzahlMonate") ?? false) || (x.AnzahlMonate == y.AnzahlMonate)) &&
			    ((ignoreProperty?.Invoke("BuchungErloesId") ?? false) || (x.BuchungErloesId == y.BuchungErloesId)) &&
			    ((ignoreProperty?.Invoke("BuchungSteuerId") ?? false) || (x.BuchungSteuerId == y.BuchungSteuerId))) {
						// Reached only when each property is skipped or equal. The && chain stops
						// at the first mismatch, so the predicate is not asked about later names.
						// Strings compare by value, and the dates compare as full DateTime values,
						// time of day included, although they display as dates only.
						return true;
				}
			else
				{
					return false;
				}
		}
		#endregion // Equals
	}
}
