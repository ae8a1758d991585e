namespace Vallalia.Steuern
{
  using System;
  using System.ComponentModel;
  using Vallalia.Foundation;
  using Vallalia.BusinessObjects;
  using Vallalia.Steuern;
  using Vallalia;
  
  
  
  /// <summary>
  /// Wrappertyp fuer das Steuern/Organgesellschaft EntityObjekt.
  /// </summary>
  [global::System.SerializableAttribute()]
  public class OrgangesellschaftBase : Vallalia.BaseObject
  {
    /// <summary>
    /// Privates Feld fuer OrderKennung.
    /// </summary>
    private int _orderKennung;

    /// <summary>
    /// Privates Feld fuer Steuernummer.
    /// </summary>
    private string _steuernummer;

    /// <summary>
    /// Privates Feld fuer Gewerbeertrag.
    /// </summary>
    private decimal _gewerbeertrag;

    /// <summary>
    /// Privates Feld fuer Korrektur.
    /// </summary>
    private decimal _korrektur;

    /// <summary>
    /// Privates Feld fuer Unternehmen.
    /// </summary>
    private string _unternehmen;

    /// <summary>
    /// Privates Feld fuer ArtDesUnternehmens.
    /// </summary>
    private string _artDesUnternehmens;

    /// <summary>
    /// Privates Feld fuer AnschriftZuordnung.
    /// </summary>
    private Vallalia.GstAnschrift _anschriftZuordnung;

    /// <summary>
    /// Privates Feld fuer BundeslandAbgabe.
    /// </summary>
    private string _bundeslandAbgabe;

    /// <summary>
    /// Privates Feld fuer Guid.
    /// </summary>
    private System.Guid _guid;

    /// <summary>
    /// Privates Feld fuer SteuerRechtsform.
    /// </summary>
    private Vallalia.SteuerRechtsform _steuerRechtsform;

    /// <summary>
    /// Privates Feld fuer PostfachAnschrift.
    /// </summary>
    private DrariRia.PostfachAnschrift _postfachAnschrift;

    /// <summary>
    /// Privates Feld fuer Finanzamt.
    /// </summary>
    private DrariRia.Finanzamt _finanzamt;

    /// <summary>
    /// Privates Feld fuer Organschaft.
    /// </summary>
    private Vallalia.Steuern.OrganschaftBase _organschaft;

    /// <summary>
    /// Privates Feld fuer StrassenAnschrift.
    /// </summary>
    private DrariRia.StrassenAnschrift _strassenAnschrift;

    /// <summary>
    /// Privates Feld fuer Land.
    /// </summary>
    private string _land;

    /// <summary>
    /// Privates Feld fuer KontaktTelefon.
    /// </summary>
    private DrariRia.Kontakt _kontaktTelefon;

    /// <summary>
    /// Privates Feld fuer KontaktEmail.
    /// </summary>
    private DrariRia.Kontakt _kontaktEmail;

    /// <summary>
    /// Privates Feld fuer KontaktMobil.
    /// </summary>
    private DrariRia.Kontakt _kontaktMobil;

    /// <summary>
    /// Privates Feld fuer KontaktFax.
    /// </summary>
    private DrariRia.Kontakt _kontaktFax;

    /// <summary>
    /// Privates Feld fuer KontaktWebsite.
    /// </summary>
    private DrariRia.Kontakt _kontaktWebsite;

    /// <summary>
    /// Privates Feld fuer GewerbeertragUebertragung.
    /// </summary>
    private decimal _gewerbeertragUebertragung;

    /// <summary>
    /// Privates Feld fuer postfachAnschriftLoaded.
    /// </summary>
    private bool _postfachAnschriftLoaded;

    /// <summary>
    /// Privates Feld fuer PostfachAnschriftId.
    /// </summary>
    private long _postfachAnschriftId;

    /// <summary>
    /// Privates Feld fuer finanzamtLoaded.
    /// </summary>
    private bool _finanzamtLoaded;

    /// <summary>
    /// Privates Feld fuer FinanzamtId.
    /// </summary>
    private long _finanzamtId;

    /// <summary>
    /// Privates Feld fuer organschaftLoaded.
    /// </summary>
    private bool _organschaftLoaded;

    /// <summary>
    /// Privates Feld fuer OrganschaftId.
    /// </summary>
    private long _organschaftId;

    /// <summary>
    /// Privates Feld fuer strassenAnschriftLoaded.
    /// </summary>
    private bool _strassenAnschriftLoaded;

    /// <summary>
    /// Privates Feld fuer StrassenAnschriftId.
    /// </summary>
    private long _strassenAnschriftId;

    /// <summary>
    /// Privates Feld fuer kontaktTelefonLoaded.
    /// </summary>
    private bool _kontaktTelefonLoaded;

    /// <summary>
    /// Privates Feld fuer KontaktTelefonId.
    /// </summary>
    private long _kontaktTelefonId;

    /// <summary>
    /// Privates Feld fuer kontaktEmailLoaded.
    /// </summary>
    private bool _kontaktEmailLoaded;

    /// <summary>
    /// Privates Feld fuer KontaktEmailId.
    /// </summary>
    private long _kontaktEmailId;

    /// <summary>
    /// Privates Feld fuer kontaktMobilLoaded.
    /// </summary>
    private bool _kontaktMobilLoaded;

    /// <summary>
    /// Privates Feld fuer KontaktMobilId.
    /// </summary>
    private long _kontaktMobilId;

    /// <summary>
    /// Privates Feld fuer kontaktFaxLoaded.
    /// </summary>
    private bool _kontaktFaxLoaded;

    /// <summary>
    /// Privates Feld fuer KontaktFaxId.
    /// </summary>
    private long _kontaktFaxId;

    /// <summary>
    /// Privates Feld fuer kontaktWebsiteLoaded.
    /// </summary>
    private bool _kontaktWebsiteLoaded;

    /// <summary>
    /// Privates Feld fuer KontaktWebsiteId.
    /// </summary>
    private long _kontaktWebsiteId;

    /// <summary>
    /// Konstruktor.
    /// </summary>
    public OrgangesellschaftBase()
    {
    }

    /// <summary>
    /// Gets or sets the OrderKennung.
    /// </summary>
    [global::Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
    public virtual int OrderKennung
    {
      get
      {
        return this._orderKennung;
      }
      set
      {
        // Only a real change marks the object dirty and notifies, so assigning the value it
        // already holds raises nothing.
        if ((this._orderKennung != value))
        {
          this._orderKennung = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("OrderKennung"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Steuernummer.
    /// </summary>
    public virtual string Steuernummer
    {
      get
      {
        return this._steuernummer;
      }
      set
      {
        // String inequality here compares contents, not references, so an equal string built
        // elsewhere counts as no change; null and empty string differ.
        if ((this._steuernummer != value))
        {
          this._steuernummer = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Steuernummer"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Gewerbeertrag.
    /// </summary>
    [global::Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
    public virtual decimal Gewerbeertrag
    {
      get
      {
        return this._gewerbeertrag;
      }
      set
      {
        // Decimal comparison ignores scale: with 1.0 stored, assigning 1.00 is no change and the
        // stored scale stays 1.0.
        if ((this._gewerbeertrag != value))
        {
          this._gewerbeertrag = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Gewerbeertrag"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Korrektur.
    /// </summary>
    [global::Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
    public virtual decimal Korrektur
    {
      get
      {
        return this._korrektur;
      }
      set
      {
        if ((this._korrektur != value))
        {
          this._korrektur = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Korrektur"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Unternehmen.
    /// </summary>
    public virtual string Unternehmen
    {
      get
      {
        return this._unternehmen;
      }
      set
      {
        if ((this._unternehmen != value))
        {
          this._unternehmen = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Unternehmen"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the ArtDesUnternehmens.
    /// </summary>
    public virtual string ArtDesUnternehmens
    {
      get
      {
        return this._artDesUnternehmens;
      }
      set
      {
        if ((this._artDesUnternehmens != value))
        {
          this._artDesUnternehmens = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("ArtDesUnternehmens"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the AnschriftZuordnung.
    /// </summary>
    public virtual Vallalia.GstAnschrift AnschriftZuordnung
    {
      get
      {
        return this._anschriftZuordnung;
      }
      set
      {
        if ((this._anschriftZuordnung != value))
        {
          this._anschriftZuordnung = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("AnschriftZuordnung"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the BundeslandAbgabe.
    /// </summary>
    public virtual string BundeslandAbgabe
    {
      get
      {
        return this._bundeslandAbgabe;
      }
      set
      {
        if ((this._bundeslandAbgabe != value))
        {
          this._bundeslandAbgabe = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("BundeslandAbgabe"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Guid.
    /// </summary>
    public virtual System.Guid Guid
    {
      get
      {
        return this._guid;
      }
      set
      {
        // Guid is compared by value, so reassigning an equal Guid leaves Changed untouched.
        if ((this._guid != value))
        {
          this._guid = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Guid"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the SteuerRechtsform.
    /// </summary>
    public virtual Vallalia.SteuerRechtsform SteuerRechtsform
    {
      get
      {
        return this._steuerRechtsform;
      }
      set
      {
        if ((this._steuerRechtsform != value))
        {
          this._steuerRechtsform = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("SteuerRechtsform"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the PostfachAnschrift.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    public virtual DrariRia.PostfachAnschrift PostfachAnschrift
    {
      get
      {
        return this._postfachAnschrift;
      }
      set
      {
        // Compared as object references on purpose, so an equality operator the address type may
        // define cannot hide a swap to a different but equal instance.
        if (((object)_postfachAnschrift != (object)value))
        {
          this._postfachAnschrift = value;
          this.Changed = true;
          // Keeps the stored Id in step with the object; null maps to Id 0. Because the field
          // already holds the new object, the Id setter finds matching Ids and does not clear it
          // again.
          this.PostfachAnschriftId = ((value != null) ? value.Id : 0L);
          // The Id setter may already have raised its own notification for this property before
          // this one.
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("PostfachAnschrift"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Finanzamt.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    public virtual DrariRia.Finanzamt Finanzamt
    {
      get
      {
        return this._finanzamt;
      }
      set
      {
        // Reference comparison, as for the other linked objects: only a different instance counts
        // as a change.
        if (((object)_finanzamt != (object)value))
        {
          this._finanzamt = value;
          this.Changed = true;
          // Null clears the link to Id 0; otherwise the Id follows the new tax office.
          this.FinanzamtId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Finanzamt"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Organschaft.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    [global::Vallalia.ComponentModel.RequiredAttribute(true)]
    public virtual Vallalia.Steuern.OrganschaftBase Organschaft
    {
      get
      {
        return this._organschaft;
      }
      set
      {
        // The link is marked required, yet null is still accepted here and stored as Id 0.
        if (((object)_organschaft != (object)value))
        {
          this._organschaft = value;
          this.Changed = true;
          this.OrganschaftId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Organschaft"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the StrassenAnschrift.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    public virtual DrariRia.StrassenAnschrift StrassenAnschrift
    {
      get
      {
        return this._strassenAnschrift;
      }
      set
      {
        // Same pattern as the other links: reference check, then Id sync through the Id setter.
        if (((object)_strassenAnschrift != (object)value))
        {
          this._strassenAnschrift = value;
          this.Changed = true;
          this.StrassenAnschriftId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("StrassenAnschrift"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Land.
    /// </summary>
    public virtual string Land
    {
      get
      {
        return this._land;
      }
      set
      {
        if ((this._land != value))
        {
          this._land = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Land"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the KontaktTelefon.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    public virtual DrariRia.Kontakt KontaktTelefon
    {
      get
      {
        return this._kontaktTelefon;
      }
      set
      {
        // Each contact slot keeps its own object and Id; the same contact object may sit in
        // several slots.
        if (((object)_kontaktTelefon != (object)value))
        {
          this._kontaktTelefon = value;
          this.Changed = true;
          this.KontaktTelefonId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktTelefon"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the KontaktEmail.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    public virtual DrariRia.Kontakt KontaktEmail
    {
      get
      {
        return this._kontaktEmail;
      }
      set
      {
        if (((object)_kontaktEmail != (object)value))
        {
          this._kontaktEmail = value;
          this.Changed = true;
          this.KontaktEmailId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktEmail"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the KontaktMobil.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    public virtual DrariRia.Kontakt KontaktMobil
    {
      get
      {
        return this._kontaktMobil;
      }
      set
      {
        if (((object)_kontaktMobil != (object)value))
        {
          this._kontaktMobil = value;
          this.Changed = true;
          this.KontaktMobilId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktMobil"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the KontaktFax.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    public virtual DrariRia.Kontakt KontaktFax
    {
      get
      {
        return this._kontaktFax;
      }
      set
      {
        if (((object)_kontaktFax != (object)value))
        {
          this._kontaktFax = value;
          this.Changed = true;
          this.KontaktFaxId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktFax"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the KontaktWebsite.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    public virtual DrariRia.Kontakt KontaktWebsite
    {
      get
      {
        return this._kontaktWebsite;
      }
      set
      {
        if (((object)_kontaktWebsite != (object)value))
        {
          this._kontaktWebsite = value;
          this.Changed = true;
          this.KontaktWebsiteId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktWebsite"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the GewerbeertragUebertragung.
    /// </summary>
    [global::Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
    public virtual decimal GewerbeertragUebertragung
    {
      get
      {
        return this._gewerbeertragUebertragung;
      }
      set
      {
        if ((this._gewerbeertragUebertragung != value))
        {
          this._gewerbeertragUebertragung = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("GewerbeertragUebertragung"));
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether PostfachAnschrift is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool PostfachAnschriftLoaded
    {
      get
      {
        return _postfachAnschriftLoaded;
      }
      protected internal set
      {
        _postfachAnschriftLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of PostfachAnschrift.
    /// </summary>
    public long PostfachAnschriftId
    {
      get
      {
        // While the address object is held, its own Id wins over the stored field, so an Id the
        // object receives later is reported here.
        if ((PostfachAnschrift == null))
        {
          return _postfachAnschriftId;
        }
        else
        {
          return PostfachAnschrift.Id;
        }
      }
      set
      {
        // The comparison is against the stored field, not the getter; when the object's Id has
        // moved on since assignment, the two can differ.
        if ((_postfachAnschriftId != value))
        {
          _postfachAnschriftId = value;
          this.Changed = true;
          // Only an object whose Id disagrees with the new value is dropped; one that already
          // matches stays attached.
          if (((_postfachAnschrift != null) 
                && (_postfachAnschrift.Id != value)))
          {
            // Going through the property setter raises the change notification, but that setter
            // also writes Id 0 back through this setter.
            PostfachAnschrift = null;
            this._postfachAnschriftLoaded = false;
            // Restores the requested Id after the nested clear reset it. Example: object with Id 3
            // held, value 7 assigned: field 7, cleared to 0, restored to 7, object null.
            this._postfachAnschriftId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the PostfachAnschrift.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetPostfachAnschrift(DrariRia.PostfachAnschrift value, bool raisePropertyChanged)
    {
      this._postfachAnschrift = value;
      if ((value == null))
      {
        // A null object always leaves Id 0 here, discarding any Id stored before.
        this._postfachAnschriftId = 0L;
      }
      else
      {
        this._postfachAnschriftId = value.Id;
      }
      // Callers that fill many fields can suppress the notification and refresh once.
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("PostfachAnschrift"));
      }
    }

    /// <summary>
    /// Gets a value indicating whether Finanzamt is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool FinanzamtLoaded
    {
      get
      {
        return _finanzamtLoaded;
      }
      protected internal set
      {
        _finanzamtLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of Finanzamt.
    /// </summary>
    public long FinanzamtId
    {
      get
      {
        if ((Finanzamt == null))
        {
          return _finanzamtId;
        }
        else
        {
          return Finanzamt.Id;
        }
      }
      set
      {
        // Same rules as the other Id setters: dirty on a differing stored Id, drop the held office
        // only when its Id disagrees.
        if ((_finanzamtId != value))
        {
          _finanzamtId = value;
          this.Changed = true;
          if (((_finanzamt != null) 
                && (_finanzamt.Id != value)))
          {
            // Clearing through the property resets the Id to 0, which the next line repairs.
            Finanzamt = null;
            this._finanzamtLoaded = false;
            // Without this reassignment the Id would end as 0 instead of the requested value.
            this._finanzamtId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the Finanzamt.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetFinanzamt(DrariRia.Finanzamt value, bool raisePropertyChanged)
    {
      this._finanzamt = value;
      if ((value == null))
      {
        this._finanzamtId = 0L;
      }
      else
      {
        this._finanzamtId = value.Id;
      }
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Finanzamt"));
      }
    }

    /// <summary>
    /// Gets a value indicating whether Organschaft is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool OrganschaftLoaded
    {
      get
      {
        return _organschaftLoaded;
      }
      protected internal set
      {
        _organschaftLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of Organschaft.
    /// </summary>
    public long OrganschaftId
    {
      get
      {
        if ((Organschaft == null))
        {
          return _organschaftId;
        }
        else
        {
          return Organschaft.Id;
        }
      }
      set
      {
        if ((_organschaftId != value))
        {
          // Assigning 0 detaches the group link; assigning any other Id drops a held group whose
          // Id differs.
          _organschaftId = value;
          this.Changed = true;
          if (((_organschaft != null) 
                && (_organschaft.Id != value)))
          {
            // Raises the Organschaft notification and writes Id 0 before the requested Id is put
            // back.
            Organschaft = null;
            this._organschaftLoaded = false;
            this._organschaftId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the Organschaft.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetOrganschaft(Vallalia.Steuern.OrganschaftBase value, bool raisePropertyChanged)
    {
      this._organschaft = value;
      if ((value == null))
      {
        this._organschaftId = 0L;
      }
      else
      {
        this._organschaftId = value.Id;
      }
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Organschaft"));
      }
    }

    /// <summary>
    /// Gets a value indicating whether StrassenAnschrift is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool StrassenAnschriftLoaded
    {
      get
      {
        return _strassenAnschriftLoaded;
      }
      protected internal set
      {
        _strassenAnschriftLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of StrassenAnschrift.
    /// </summary>
    public long StrassenAnschriftId
    {
      get
      {
        if ((StrassenAnschrift == null))
        {
          return _strassenAnschriftId;
        }
        else
        {
          return StrassenAnschrift.Id;
        }
      }
      set
      {
        // Street address Id follows the same detach-and-restore rule as the other links.
        if ((_strassenAnschriftId != value))
        {
          _strassenAnschriftId = value;
          this.Changed = true;
          if (((_strassenAnschrift != null) 
                && (_strassenAnschrift.Id != value)))
          {
            // The nested clear writes Id 0, so the requested value must be restored afterwards.
            StrassenAnschrift = null;
            this._strassenAnschriftLoaded = false;
            this._strassenAnschriftId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the StrassenAnschrift.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetStrassenAnschrift(DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
    {
      this._strassenAnschrift = value;
      if ((value == null))
      {
        this._strassenAnschriftId = 0L;
      }
      else
      {
        this._strassenAnschriftId = value.Id;
      }
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("StrassenAnschrift"));
      }
    }

    /// <summary>
    /// Gets a value indicating whether KontaktTelefon is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool KontaktTelefonLoaded
    {
      get
      {
        return _kontaktTelefonLoaded;
      }
      protected internal set
      {
        _kontaktTelefonLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of KontaktTelefon.
    /// </summary>
    public long KontaktTelefonId
    {
      get
      {
        if ((KontaktTelefon == null))
        {
          return _kontaktTelefonId;
        }
        else
        {
          return KontaktTelefon.Id;
        }
      }
      set
      {
        // Contact Ids follow the same pattern; a mismatching held contact is detached, not
        // updated.
        if ((_kontaktTelefonId != value))
        {
          _kontaktTelefonId = value;
          this.Changed = true;
          if (((_kontaktTelefon != null) 
                && (_kontaktTelefon.Id != value)))
          {
            // Clearing through the property raises the notification and resets the Id before it is
            // restored.
            KontaktTelefon = null;
            this._kontaktTelefonLoaded = false;
            this._kontaktTelefonId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the KontaktTelefon.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetKontaktTelefon(DrariRia.Kontakt value, bool raisePropertyChanged)
    {
      this._kontaktTelefon = value;
      if ((value == null))
      {
        this._kontaktTelefonId = 0L;
      }
      else
      {
        this._kontaktTelefonId = value.Id;
      }
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktTelefon"));
      }
    }

    /// <summary>
    /// Gets a value indicating whether KontaktEmail is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool KontaktEmailLoaded
    {
      get
      {
        return _kontaktEmailLoaded;
      }
      protected internal set
      {
        _kontaktEmailLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of KontaktEmail.
    /// </summary>
    public long KontaktEmailId
    {
      get
      {
        if ((KontaktEmail == null))
        {
          return _kontaktEmailId;
        }
        else
        {
          return KontaktEmail.Id;
        }
      }
      set
      {
        if ((_kontaktEmailId != value))
        {
          _kontaktEmailId = value;
          this.Changed = true;
          if (((_kontaktEmail != null) 
                && (_kontaktEmail.Id != value)))
          {
            // The nested property call zeroes the Id; the line after restores it.
            KontaktEmail = null;
            this._kontaktEmailLoaded = false;
            this._kontaktEmailId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the KontaktEmail.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetKontaktEmail(DrariRia.Kontakt value, bool raisePropertyChanged)
    {
      this._kontaktEmail = value;
      if ((value == null))
      {
        this._kontaktEmailId = 0L;
      }
      else
      {
        this._kontaktEmailId = value.Id;
      }
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktEmail"));
      }
    }

    /// <summary>
    /// Gets a value indicating whether KontaktMobil is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool KontaktMobilLoaded
    {
      get
      {
        return _kontaktMobilLoaded;
      }
      protected internal set
      {
        _kontaktMobilLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of KontaktMobil.
    /// </summary>
    public long KontaktMobilId
    {
      get
      {
        if ((KontaktMobil == null))
        {
          return _kontaktMobilId;
        }
        else
        {
          return KontaktMobil.Id;
        }
      }
      set
      {
        if ((_kontaktMobilId != value))
        {
          _kontaktMobilId = value;
          this.Changed = true;
          if (((_kontaktMobil != null) 
                && (_kontaktMobil.Id != value)))
          {
            // As for the other contacts, the held object is dropped and the requested Id kept.
            KontaktMobil = null;
            this._kontaktMobilLoaded = false;
            this._kontaktMobilId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the KontaktMobil.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetKontaktMobil(DrariRia.Kontakt value, bool raisePropertyChanged)
    {
      this._kontaktMobil = value;
      if ((value == null))
      {
        this._kontaktMobilId = 0L;
      }
      else
      {
        this._kontaktMobilId = value.Id;
      }
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktMobil"));
      }
    }

    /// <summary>
    /// Gets a value indicating whether KontaktFax is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool KontaktFaxLoaded
    {
      get
      {
        return _kontaktFaxLoaded;
      }
      protected internal set
      {
        _kontaktFaxLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of KontaktFax.
    /// </summary>
    public long KontaktFaxId
    {
      get
      {
        if ((KontaktFax == null))
        {
          return _kontaktFaxId;
        }
        else
        {
          return KontaktFax.Id;
        }
      }
      set
      {
        if ((_kontaktFaxId != value))
        {
          _kontaktFaxId = value;
          this.Changed = true;
          if (((_kontaktFax != null) 
                && (_kontaktFax.Id != value)))
          {
            // Same detach-then-restore order as the other Id setters.
            KontaktFax = null;
            this._kontaktFaxLoaded = false;
            this._kontaktFaxId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the KontaktFax.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetKontaktFax(DrariRia.Kontakt value, bool raisePropertyChanged)
    {
      this._kontaktFax = value;
      if ((value == null))
      {
        this._kontaktFaxId = 0L;
      }
      else
      {
        this._kontaktFaxId = value.Id;
      }
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktFax"));
      }
    }

    /// <summary>
    /// Gets a value indicating whether KontaktWebsite is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool KontaktWebsiteLoaded
    {
      get
      {
        return _kontaktWebsiteLoaded;
      }
      protected internal set
      {
        _kontaktWebsiteLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of KontaktWebsite.
    /// </summary>
    public long KontaktWebsiteId
    {
      get
      {
        if ((KontaktWebsite == null))
        {
          return _kontaktWebsiteId;
        }
        else
        {
          return KontaktWebsite.Id;
        }
      }
      set
      {
        if ((_kontaktWebsiteId != value))
        {
          _kontaktWebsiteId = value;
          this.Changed = true;
          if (((_kontaktWebsite != null) 
                && (_kontaktWebsite.Id != value)))
          {
            // Same detach-then-restore order as the other Id setters.
            KontaktWebsite = null;
            this._kontaktWebsiteLoaded = false;
            this._kontaktWebsiteId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the KontaktWebsite.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetKontaktWebsite(DrariRia.Kontakt value, bool raisePropertyChanged)
    {
      this._kontaktWebsite = value;
      if ((value == null))
      {
        this._kontaktWebsiteId = 0L;
      }
      else
      {
        this._kontaktWebsiteId = value.Id;
      }
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("KontaktWebsite"));
      }
    }

    /// <summary>
    /// Implementiert eine Vergleichsfunktion zwischen Instanzen von OrgangesellschaftBase auf Basis der Properties.
    /// </summary>
    public static bool BaseObjectEquals(OrgangesellschaftBase x, OrgangesellschaftBase y)
    {
      // Null arguments throw instead of returning false; callers must check for null first.
      if ((x == null))
      {
        throw new global::System.ArgumentNullException("x");
      }
      if ((y == null))
      {
        throw new global::System.ArgumentNullException("y");
      }
      // AnschriftZuordnung and SteuerRechtsform are compared with their own equality operator,
      // while the address, tax office, group and contact links go through their Ids. Decimals
      // compare by value regardless of scale.
      return (((((((((((((((((((((x.OrderKennung == y.OrderKennung) 
                && (x.Steuernummer == y.Steuernummer)) 
                && (x.Gewerbeertrag == y.Gewerbeertrag)) 
                && (x.Korrektur == y.Korrektur)) 
                && (x.Unternehmen == y.Unternehmen)) 
                && (x.ArtDesUnternehmens == y.ArtDesUnternehmens)) 
                && (x.AnschriftZuordnung == y.AnschriftZuordnung)) 
                && (x.BundeslandAbgabe == y.BundeslandAbgabe)) 
                && (x.Guid == y.Guid)) 
                && (x.SteuerRechtsform == y.SteuerRechtsform)) 
                && (x.PostfachAnschriftId == y.PostfachAnschriftId)) 
                && (x.FinanzamtId == y.FinanzamtId)) 
                && (x.OrganschaftId == y.OrganschaftId)) 
                && (x.StrassenAnschriftId == y.StrassenAnschriftId)) 
                && (x.Land == y.Land)) 
                && (x.KontaktTelefonId == y.KontaktTelefonId)) 
                && (x.KontaktEmailId == y.KontaktEmailId)) 
                && (x.KontaktMobilId == y.KontaktMobilId)) 
                && (x.KontaktFaxId == y.KontaktFaxId)) 
                && (x.KontaktWebsiteId == y.KontaktWebsiteId)) 
                && (x.GewerbeertragUebertragung == y.GewerbeertragUebertragung));
    }

	}
}
