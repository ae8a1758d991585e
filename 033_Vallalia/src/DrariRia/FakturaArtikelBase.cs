using Vallalia.Rechnungswesen;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using System.ComponentModel;
using System;
using Vallalia;

namespace DrariRia {
	/// <summary>
	/// Base class for FakturaArtikel.
	/// </summary>
	[Serializable()]
	public class FakturaArtikelBase : BaseObject
	{
		#region Class Constructor

		public FakturaArtikelBase()
		{
		}

		#endregion

		#region Public Properties
		
		/// <summary>
		/// Mandant
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Required(true)]
		public virtual Mandant Mandant
		{
			// The setter below acts only when != reports a difference, so assigning the same value
			// neither marks the record changed nor raises an event. Null stores key 0.
			get { return _mandant; }
			set
			{
				if (_mandant != value)
				{
					_mandant = value;
					Changed = true;
					// This line runs after _mandant holds the new value. At that point the Id
					// setter finds the attached object's Id equal to the key and does not detach
					// it. Setting the Id before the field would compare against the old object and
					// null the reference again.
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
	    private Mandant _mandant;
		
		/// <summary>
		/// Art
		/// </summary>
		public virtual ArtikelArt Art
		{
			get { return _art; }
			set
			{
				if (_art != value)
				{
					_art = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}
	    private ArtikelArt _art;
		
		/// <summary>
		/// Nummer
		/// </summary>
		[Required(true)]
		public virtual string Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}
	    private string _nummer;
		
		/// <summary>
		/// Bezeichnung
		/// </summary>
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
	    private string _bezeichnung;
		
		/// <summary>
		/// Artikelgruppe
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual FakturaArtikelgruppeBase Artikelgruppe
		{
			get { return _artikelgruppe; }
			set
			{
				if (_artikelgruppe != value)
				{
					_artikelgruppe = value;
					Changed = true;
					// Runs after the field is assigned, so the Id setter sees a matching object
					// and keeps it. Null gives key 0.
					ArtikelgruppeId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Artikelgruppe"));
				}
			}
		}
	    private FakturaArtikelgruppeBase _artikelgruppe;
		
		/// <summary>
		/// Mengenbezeichnung
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual FakturaMengenbezeichnung Mengenbezeichnung
		{
			get { return _mengenbezeichnung; }
			set
			{
				if (_mengenbezeichnung != value)
				{
					_mengenbezeichnung = value;
					Changed = true;
					// Runs after the field is assigned, so the Id setter does not detach the new
					// object.
					MengenbezeichnungId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mengenbezeichnung"));
				}
			}
		}
	    private FakturaMengenbezeichnung _mengenbezeichnung;
		
		/// <summary>
		/// NachkommastellenMenge
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short NachkommastellenMenge
		{
			get { return _nachkommastellenMenge; }
			set
			{
				if (_nachkommastellenMenge != value)
				{
					_nachkommastellenMenge = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NachkommastellenMenge"));
				}
			}
		}
	    private short _nachkommastellenMenge;
		
		/// <summary>
		/// NachkommastellenPreis
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short NachkommastellenPreis
		{
			get { return _nachkommastellenPreis; }
			set
			{
				if (_nachkommastellenPreis != value)
				{
					_nachkommastellenPreis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NachkommastellenPreis"));
				}
			}
		}
	    private short _nachkommastellenPreis;
		
		/// <summary>
		/// Erlöskonto-Inland
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Sachkonto ErloeskontoInland
		{
			get { return _erloeskontoInland; }
			set
			{
				if (_erloeskontoInland != value)
				{
					_erloeskontoInland = value;
					Changed = true;
					// Runs after the field is assigned, so the Id setter does not detach the new
					// account.
					ErloeskontoInlandId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoInland"));
				}
			}
		}
	    private Sachkonto _erloeskontoInland;
		
		/// <summary>
		/// Erlöskonto-EG
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Sachkonto ErloeskontoEG
		{
			get { return _erloeskontoEG; }
			set
			{
				if (_erloeskontoEG != value)
				{
					_erloeskontoEG = value;
					Changed = true;
					ErloeskontoEGId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoEG"));
				}
			}
		}
	    private Sachkonto _erloeskontoEG;
		
		/// <summary>
		/// Erlöskonto-Ausland
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Sachkonto ErloeskontoAusland
		{
			get { return _erloeskontoAusland; }
			set
			{
				if (_erloeskontoAusland != value)
				{
					_erloeskontoAusland = value;
					Changed = true;
					ErloeskontoAuslandId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoAusland"));
				}
			}
		}
	    private Sachkonto _erloeskontoAusland;
		
		/// <summary>
		/// Erlöskonto-DreizehnB
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Sachkonto ErloeskontoDreizehnB
		{
			get { return _erloeskontoDreizehnB; }
			set
			{
				if (_erloeskontoDreizehnB != value)
				{
					_erloeskontoDreizehnB = value;
					Changed = true;
					ErloeskontoDreizehnBId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoDreizehnB"));
				}
			}
		}
	    private Sachkonto _erloeskontoDreizehnB;
		
		/// <summary>
		/// Kostenstelle
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Kostenstelle Kostenstelle
		{
			get { return _kostenstelle; }
			set
			{
				if (_kostenstelle != value)
				{
					_kostenstelle = value;
					Changed = true;
					KostenstelleId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
				}
			}
		}
	    private Kostenstelle _kostenstelle;
		
		/// <summary>
		/// Kostenträger
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Kostenstelle Kostentraeger
		{
			get { return _kostentraeger; }
			set
			{
				if (_kostentraeger != value)
				{
					_kostentraeger = value;
					Changed = true;
					// Runs after the field is assigned. The key is stored in its own field,
					// separate from KostenstelleId.
					KostentraegerId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger"));
				}
			}
		}
	    private Kostenstelle _kostentraeger;
		
		/// <summary>
		/// Steuerschluessel
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Steuerschluessel Steuerschluessel
		{
			get { return _steuerschluessel; }
			set
			{
				if (_steuerschluessel != value)
				{
					_steuerschluessel = value;
					Changed = true;
					SteuerschluesselId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
				}
			}
		}
	    private Steuerschluessel _steuerschluessel;
		
		/// <summary>
		/// Vorschussartikel
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual FakturaArtikelBase Vorschussartikel
		{
			get { return _vorschussartikel; }
			set
			{
				if (_vorschussartikel != value)
				{
					_vorschussartikel = value;
					Changed = true;
					// Runs after the field is assigned. An item can hold a reference to another
					// item of the same type here.
					VorschussartikelId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorschussartikel"));
				}
			}
		}
	    private FakturaArtikelBase _vorschussartikel;
		
		/// <summary>
		/// MindestSatz
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal MindestSatz
		{
			get { return _mindestSatz; }
			set
			{
				if (_mindestSatz != value)
				{
					_mindestSatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MindestSatz"));
				}
			}
		}
	    private decimal _mindestSatz;
		
		/// <summary>
		/// MittelSatz
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal MittelSatz
		{
			get { return _mittelSatz; }
			set
			{
				if (_mittelSatz != value)
				{
					_mittelSatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MittelSatz"));
				}
			}
		}
	    private decimal _mittelSatz;
		
		/// <summary>
		/// HoechstSatz
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal HoechstSatz
		{
			get { return _hoechstSatz; }
			set
			{
				if (_hoechstSatz != value)
				{
					_hoechstSatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("HoechstSatz"));
				}
			}
		}
	    private decimal _hoechstSatz;
		
		/// <summary>
		/// Alcca
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Alcca
		{
			get { return _alcca; }
			set
			{
				if (_alcca != value)
				{
					_alcca = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Alcca"));
				}
			}
		}
	    private short _alcca;
		
		#endregion

		#region Lazy Loaded References properties
		
		/// <summary>
		/// Set by code outside these properties. The only change made here is the reset to false
		/// when a differing key detaches the loaded object.
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
	    private bool _mandantLoaded;

		/// <summary>
		/// Returns the loaded Mandant's Id when one is attached, otherwise the stored key, so a key
		/// set before the object is loaded is still visible.
		/// </summary>
		public virtual long MandantId
		{
			get
			{
				if (Mandant != null) return Mandant.Id;
				return _mandantId;
			}
			// Setting a key that differs from the attached Mandant's Id detaches that object, so
			// the getter cannot report an Id for a record that is no longer referenced.
			set
			{
				if (_mandantId == value) return;
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_mandant != null && _mandant.Id != value)
				{
					// Assigning null through the property re-enters this setter with 0, which
					// overwrites _mandantId and raises "MandantId" a first time. The two lines
					// after the flag reset restore the requested key and raise the event again.
					// For example, if Mandant has Id 5 and MandantId is set to 9, the field goes
					// 9, then 0, then 9, and listeners see three "MandantId" notifications.
					Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Sets the value of Mandant without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Mandant");
		}

		[Browsable(false)]
		public bool ArtikelgruppeLoaded
		{
			get { return _artikelgruppeLoaded; }
			set { _artikelgruppeLoaded = value; }
		}
	    private bool _artikelgruppeLoaded;

		/// <summary>
		/// Same rule as MandantId: the attached Artikelgruppe's Id takes precedence over the stored
		/// key.
		/// </summary>
		public virtual long ArtikelgruppeId
		{
			get
			{
				if (Artikelgruppe != null) return Artikelgruppe.Id;
				return _artikelgruppeId;
			}
			set
			{
				if (_artikelgruppeId == value) return;
				_artikelgruppeId = value;
				OnPropertyChanged("ArtikelgruppeId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_artikelgruppe != null && _artikelgruppe.Id != value)
				{
					// The null assignment re-enters this setter with 0. The next lines restore the
					// requested key and raise "ArtikelgruppeId" again.
					Artikelgruppe = null;
					_artikelgruppeLoaded = false;
					_artikelgruppeId = value;
					OnPropertyChanged("ArtikelgruppeId");
				}
			}
		}

		/// <summary>
		/// Sets the value of Artikelgruppe without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetArtikelgruppe(FakturaArtikelgruppeBase value, bool raisePropertyChanged)
		{
			_artikelgruppe = value;
			if (value == null)
			{
				_artikelgruppeId = 0;
			}
			else
			{
				_artikelgruppeId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Artikelgruppe");
		}

		[Browsable(false)]
		public bool MengenbezeichnungLoaded
		{
			get { return _mengenbezeichnungLoaded; }
			set { _mengenbezeichnungLoaded = value; }
		}
	    private bool _mengenbezeichnungLoaded;

		/// <summary>
		/// The attached object's Id takes precedence over the stored key.
		/// </summary>
		public virtual long MengenbezeichnungId
		{
			get
			{
				if (Mengenbezeichnung != null) return Mengenbezeichnung.Id;
				return _mengenbezeichnungId;
			}
			set
			{
				if (_mengenbezeichnungId == value) return;
				_mengenbezeichnungId = value;
				OnPropertyChanged("MengenbezeichnungId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_mengenbezeichnung != null && _mengenbezeichnung.Id != value)
				{
					// Re-enters the setter with 0, after which the requested key is restored.
					Mengenbezeichnung = null;
					_mengenbezeichnungLoaded = false;
					_mengenbezeichnungId = value;
					OnPropertyChanged("MengenbezeichnungId");
				}
			}
		}

		/// <summary>
		/// Sets the value of Mengenbezeichnung without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetMengenbezeichnung(FakturaMengenbezeichnung value, bool raisePropertyChanged)
		{
			_mengenbezeichnung = value;
			if (value == null)
			{
				_mengenbezeichnungId = 0;
			}
			else
			{
				_mengenbezeichnungId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Mengenbezeichnung");
		}

		[Browsable(false)]
		public bool ErloeskontoInlandLoaded
		{
			get { return _erloeskontoInlandLoaded; }
			set { _erloeskontoInlandLoaded = value; }
		}
	    private bool _erloeskontoInlandLoaded;

		/// <summary>
		/// The attached account's Id takes precedence over the stored key.
		/// </summary>
		public virtual long ErloeskontoInlandId
		{
			get
			{
				if (ErloeskontoInland != null) return ErloeskontoInland.Id;
				return _erloeskontoInlandId;
			}
			set
			{
				if (_erloeskontoInlandId == value) return;
				_erloeskontoInlandId = value;
				OnPropertyChanged("ErloeskontoInlandId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_erloeskontoInland != null && _erloeskontoInland.Id != value)
				{
					// Re-enters the setter with 0, after which the requested key is restored.
					ErloeskontoInland = null;
					_erloeskontoInlandLoaded = false;
					_erloeskontoInlandId = value;
					OnPropertyChanged("ErloeskontoInlandId");
				}
			}
		}

		/// <summary>
		/// Sets the value of ErloeskontoInland without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetErloeskontoInland(Sachkonto value, bool raisePropertyChanged)
		{
			_erloeskontoInland = value;
			if (value == null)
			{
				_erloeskontoInlandId = 0;
			}
			else
			{
				_erloeskontoInlandId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("ErloeskontoInland");
		}

		[Browsable(false)]
		public bool ErloeskontoEGLoaded
		{
			get { return _erloeskontoEGLoaded; }
			set { _erloeskontoEGLoaded = value; }
		}
	    private bool _erloeskontoEGLoaded;

		/// <summary>
		/// The attached account's Id takes precedence over the stored key.
		/// </summary>
		public virtual long ErloeskontoEGId
		{
			get
			{
				if (ErloeskontoEG != null) return ErloeskontoEG.Id;
				return _erloeskontoEGId;
			}
			set
			{
				if (_erloeskontoEGId == value) return;
				_erloeskontoEGId = value;
				OnPropertyChanged("ErloeskontoEGId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_erloeskontoEG != null && _erloeskontoEG.Id != value)
				{
					// Re-enters the setter with 0, after which the requested key is restored.
					ErloeskontoEG = null;
					_erloeskontoEGLoaded = false;
					_erloeskontoEGId = value;
					OnPropertyChanged("ErloeskontoEGId");
				}
			}
		}

		/// <summary>
		/// Sets the value of ErloeskontoEG without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetErloeskontoEG(Sachkonto value, bool raisePropertyChanged)
		{
			_erloeskontoEG = value;
			if (value == null)
			{
				_erloeskontoEGId = 0;
			}
			else
			{
				_erloeskontoEGId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("ErloeskontoEG");
		}

		[Browsable(false)]
		public bool ErloeskontoAuslandLoaded
		{
			get { return _erloeskontoAuslandLoaded; }
			set { _erloeskontoAuslandLoaded = value; }
		}
	    private bool _erloeskontoAuslandLoaded;

		/// <summary>
		/// The attached account's Id takes precedence over the stored key.
		/// </summary>
		public virtual long ErloeskontoAuslandId
		{
			get
			{
				if (ErloeskontoAusland != null) return ErloeskontoAusland.Id;
				return _erloeskontoAuslandId;
			}
			set
			{
				if (_erloeskontoAuslandId == value) return;
				_erloeskontoAuslandId = value;
				OnPropertyChanged("ErloeskontoAuslandId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_erloeskontoAusland != null && _erloeskontoAusland.Id != value)
				{
					// Re-enters the setter with 0, after which the requested key is restored.
					ErloeskontoAusland = null;
					_erloeskontoAuslandLoaded = false;
					_erloeskontoAuslandId = value;
					OnPropertyChanged("ErloeskontoAuslandId");
				}
			}
		}

		/// <summary>
		/// Sets the value of ErloeskontoAusland without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetErloeskontoAusland(Sachkonto value, bool raisePropertyChanged)
		{
			_erloeskontoAusland = value;
			if (value == null)
			{
				_erloeskontoAuslandId = 0;
			}
			else
			{
				_erloeskontoAuslandId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("ErloeskontoAusland");
		}

		[Browsable(false)]
		public bool ErloeskontoDreizehnBLoaded
		{
			get { return _erloeskontoDreizehnBLoaded; }
			set { _erloeskontoDreizehnBLoaded = value; }
		}
	    private bool _erloeskontoDreizehnBLoaded;

		/// <summary>
		/// The attached account's Id takes precedence over the stored key.
		/// </summary>
		public virtual long ErloeskontoDreizehnBId
		{
			get
			{
				if (ErloeskontoDreizehnB != null) return ErloeskontoDreizehnB.Id;
				return _erloeskontoDreizehnBId;
			}
			set
			{
				if (_erloeskontoDreizehnBId == value) return;
				_erloeskontoDreizehnBId = value;
				OnPropertyChanged("ErloeskontoDreizehnBId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_erloeskontoDreizehnB != null && _erloeskontoDreizehnB.Id != value)
				{
					// Re-enters the setter with 0, after which the requested key is restored.
					ErloeskontoDreizehnB = null;
					_erloeskontoDreizehnBLoaded = false;
					_erloeskontoDreizehnBId = value;
					OnPropertyChanged("ErloeskontoDreizehnBId");
				}
			}
		}

		/// <summary>
		/// Sets the value of ErloeskontoDreizehnB without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetErloeskontoDreizehnB(Sachkonto value, bool raisePropertyChanged)
		{
			_erloeskontoDreizehnB = value;
			if (value == null)
			{
				_erloeskontoDreizehnBId = 0;
			}
			else
			{
				_erloeskontoDreizehnBId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("ErloeskontoDreizehnB");
		}

		[Browsable(false)]
		public bool KostenstelleLoaded
		{
			get { return _kostenstelleLoaded; }
			set { _kostenstelleLoaded = value; }
		}
	    private bool _kostenstelleLoaded;

		/// <summary>
		/// The attached object's Id takes precedence over the stored key.
		/// </summary>
		public virtual long KostenstelleId
		{
			get
			{
				if (Kostenstelle != null) return Kostenstelle.Id;
				return _kostenstelleId;
			}
			set
			{
				if (_kostenstelleId == value) return;
				_kostenstelleId = value;
				OnPropertyChanged("KostenstelleId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_kostenstelle != null && _kostenstelle.Id != value)
				{
					// Re-enters the setter with 0, after which the requested key is restored.
					Kostenstelle = null;
					_kostenstelleLoaded = false;
					_kostenstelleId = value;
					OnPropertyChanged("KostenstelleId");
				}
			}
		}

		/// <summary>
		/// Sets the value of Kostenstelle without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetKostenstelle(Kostenstelle value, bool raisePropertyChanged)
		{
			_kostenstelle = value;
			if (value == null)
			{
				_kostenstelleId = 0;
			}
			else
			{
				_kostenstelleId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Kostenstelle");
		}

		[Browsable(false)]
		public bool KostentraegerLoaded
		{
			get { return _kostentraegerLoaded; }
			set { _kostentraegerLoaded = value; }
		}
	    private bool _kostentraegerLoaded;

		/// <summary>
		/// The attached object's Id takes precedence over the stored key. This reference has the
		/// same type as Kostenstelle but is kept and keyed separately.
		/// </summary>
		public virtual long KostentraegerId
		{
			get
			{
				if (Kostentraeger != null) return Kostentraeger.Id;
				return _kostentraegerId;
			}
			set
			{
				if (_kostentraegerId == value) return;
				_kostentraegerId = value;
				OnPropertyChanged("KostentraegerId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_kostentraeger != null && _kostentraeger.Id != value)
				{
					// Re-enters the setter with 0, after which the requested key is restored.
					Kostentraeger = null;
					_kostentraegerLoaded = false;
					_kostentraegerId = value;
					OnPropertyChanged("KostentraegerId");
				}
			}
		}

		/// <summary>
		/// Sets the value of Kostentraeger without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetKostentraeger(Kostenstelle value, bool raisePropertyChanged)
		{
			_kostentraeger = value;
			if (value == null)
			{
				_kostentraegerId = 0;
			}
			else
			{
				_kostentraegerId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Kostentraeger");
		}

		[Browsable(false)]
		public bool SteuerschluesselLoaded
		{
			get { return _steuerschluesselLoaded; }
			set { _steuerschluesselLoaded = value; }
		}
	    private bool _steuerschluesselLoaded;

		/// <summary>
		/// The attached object's Id takes precedence over the stored key.
		/// </summary>
		public virtual long SteuerschluesselId
		{
			get
			{
				if (Steuerschluessel != null) return Steuerschluessel.Id;
				return _steuerschluesselId;
			}
			set
			{
				if (_steuerschluesselId == value) return;
				_steuerschluesselId = value;
				OnPropertyChanged("SteuerschluesselId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_steuerschluessel != null && _steuerschluessel.Id != value)
				{
					// Re-enters the setter with 0, after which the requested key is restored.
					Steuerschluessel = null;
					_steuerschluesselLoaded = false;
					_steuerschluesselId = value;
					OnPropertyChanged("SteuerschluesselId");
				}
			}
		}

		/// <summary>
		/// Sets the value of Steuerschluessel without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged)
		{
			_steuerschluessel = value;
			if (value == null)
			{
				_steuerschluesselId = 0;
			}
			else
			{
				_steuerschluesselId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Steuerschluessel");
		}

		[Browsable(false)]
		public bool VorschussartikelLoaded
		{
			get { return _vorschussartikelLoaded; }
			set { _vorschussartikelLoaded = value; }
		}
	    private bool _vorschussartikelLoaded;

		/// <summary>
		/// The attached item's Id takes precedence over the stored key. The referenced item is
		/// another record of this same type.
		/// </summary>
		public virtual long VorschussartikelId
		{
			get
			{
				if (Vorschussartikel != null) return Vorschussartikel.Id;
				return _vorschussartikelId;
			}
			set
			{
				if (_vorschussartikelId == value) return;
				_vorschussartikelId = value;
				OnPropertyChanged("VorschussartikelId");
				Changed = true;

				//If the referenced object is loaded, we need to unload it so that it doesn't return stale data
				if (_vorschussartikel != null && _vorschussartikel.Id != value)
				{
					// Re-enters the setter with 0, after which the requested key is restored.
					Vorschussartikel = null;
					_vorschussartikelLoaded = false;
					_vorschussartikelId = value;
					OnPropertyChanged("VorschussartikelId");
				}
			}
		}

		/// <summary>
		/// Sets the value of Vorschussartikel without marking the object as changed.  This method should only be used by NHibernate.
		/// </summary>
		protected internal void SetVorschussartikel(FakturaArtikelBase value, bool raisePropertyChanged)
		{
			_vorschussartikel = value;
			if (value == null)
			{
				_vorschussartikelId = 0;
			}
			else
			{
				_vorschussartikelId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Vorschussartikel");
		}

		#endregion

		/// <summary>
		/// Compares two FakturaArtikel instances.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public static bool BaseObjectEquals(FakturaArtikelBase x, FakturaArtikelBase y)
		{
			// Uses the overload with no predicate, so every listed property is compared.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Compares two FakturaArtikel instances.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Indicates whether empty arrays and null should be considered equal</param>
		/// <param name="ignoreProperty">A predicate that allows the caller to tell the comparison method to ignore certain properties</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(FakturaArtikelBase x, FakturaArtikelBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same instance, or two nulls, count as equal. A single null counts as unequal.
			if (ReferenceEquals(x, y)) return true;
			if (x == null) return false;
			if (y == null) return false;

			// The predicate receives the names used here, such as "MandantId" rather than
			// "Mandant". To skip a reference, the caller must name its Id property. The comparison
			// returns false at the first differing property that is not skipped.
			if (ignoreProperty == null || !ignoreProperty("MandantId"))
				if (x.MandantId != y.MandantId) return false;

			if (ignoreProperty == null || !ignoreProperty("Art"))
				if (x.Art != y.Art) return false;

			// String != compares ordinally and case-sensitively, and null differs from "".
			if (ignoreProperty == null || !ignoreProperty("Nummer"))
				if (x.Nummer != y.Nummer) return false;

			if (ignoreProperty == null || !ignoreProperty("Bezeichnung"))
				if (x.Bezeichnung != y.Bezeichnung) return false;

			if (ignoreProperty == null || !ignoreProperty("ArtikelgruppeId"))
				if (x.ArtikelgruppeId != y.ArtikelgruppeId) return false;

			if (ignoreProperty == null || !ignoreProperty("MengenbezeichnungId"))
				if (x.MengenbezeichnungId != y.MengenbezeichnungId) return false;

			if (ignoreProperty == null || !ignoreProperty("NachkommastellenMenge"))
				if (x.NachkommastellenMenge != y.NachkommastellenMenge) return false;

			if (ignoreProperty == null || !ignoreProperty("NachkommastellenPreis"))
				if (x.NachkommastellenPreis != y.NachkommastellenPreis) return false;

			if (ignoreProperty == null || !ignoreProperty("ErloeskontoInlandId"))
				if (x.ErloeskontoInlandId != y.ErloeskontoInlandId) return false;

			if (ignoreProperty == null || !ignoreProperty("ErloeskontoEGId"))
				if (x.ErloeskontoEGId != y.ErloeskontoEGId) return false;

			if (ignoreProperty == null || !ignoreProperty("ErloeskontoAuslandId"))
				if (x.ErloeskontoAuslandId != y.ErloeskontoAuslandId) return false;

			if (ignoreProperty == null || !ignoreProperty("ErloeskontoDreizehnBId"))
				if (x.ErloeskontoDreizehnBId != y.ErloeskontoDreizehnBId) return false;

			if (ignoreProperty == null || !ignoreProperty("KostenstelleId"))
				if (x.KostenstelleId != y.KostenstelleId) return false;

			if (ignoreProperty == null || !ignoreProperty("KostentraegerId"))
				if (x.KostentraegerId != y.KostentraegerId) return false;

			if (ignoreProperty == null || !ignoreProperty("SteuerschluesselId"))
				if (x.SteuerschluesselId != y.SteuerschluesselId) return false;

			if (ignoreProperty == null || !ignoreProperty("VorschussartikelId"))
				if (x.VorschussartikelId != y.VorschussartikelId) return false;

			// Decimal != compares numeric value, so 1.0 and 1.00 are equal even though their
			// scales differ.
			if (ignoreProperty == null || !ignoreProperty("MindestSatz"))
				if (x.MindestSatz != y.MindestSatz) return false;

			if (ignoreProperty == null || !ignoreProperty("MittelSatz"))
				if (x.MittelSatz != y.MittelSatz) return false;

			if (ignoreProperty == null || !ignoreProperty("HoechstSatz"))
				if (x.HoechstSatz != y.HoechstSatz) return false;

			if (ignoreProperty == null || !ignoreProperty("Alcca"))
				if (x.Alcca != y.Alcca) return false;

			
			return true;
		}
		
		#region Private Fields
		
		private long _artikelgruppeId;
		private long _mengenbezeichnungId;
		private long _erloeskontoInlandId;
		private long _erloeskontoEGId;
		private long _erloeskontoAuslandId;
		private long _erloeskontoDreizehnBId;
		private long _kostenstelleId;
		private long _kostentraegerId;
		private long _steuerschluesselId;
		private long _vorschussartikelId;
		/// <summary>
		/// Backing keys for the references. Each is 0 when no reference is set, and each is read
		/// only when no object is attached.
		/// </summary>
		private long _mandantId;
		#endregion
	}
}
