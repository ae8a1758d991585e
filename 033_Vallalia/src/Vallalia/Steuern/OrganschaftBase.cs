namespace Vallalia.Steuern
{
  using System;
  using System.ComponentModel;
  using Vallalia.Foundation;
  using Vallalia.BusinessObjects;
  using Vallalia.Steuern;
  using Vallalia;
  
  
  
  /// <summary>
  /// Wrappertyp fuer das Steuern/Organschaft EntityObjekt.
  /// </summary>
  [global::System.SerializableAttribute()]
  public class OrganschaftBase : Vallalia.BaseObject
  {
    /// <summary>
    /// Privates Feld fuer IsOrgangesellschaft.
    /// </summary>
    private bool _isOrgangesellschaft;

    /// <summary>
    /// Privates Feld fuer IsOrgantraeger.
    /// </summary>
    private bool _isOrgantraeger;

    /// <summary>
    /// Privates Feld fuer Steuernummer.
    /// </summary>
    private string _steuernummer;

    /// <summary>
    /// Privates Feld fuer Name.
    /// </summary>
    private string _name;

    /// <summary>
    /// Privates Feld fuer Finanzamt.
    /// </summary>
    private DrariRia.Finanzamt _finanzamt;

    /// <summary>
    /// Privates Feld fuer Berechnung.
    /// </summary>
    private Vallalia.Steuern.SteuerBerechnung _berechnung;

    /// <summary>
    /// Privates Feld fuer StrassenAnschrift.
    /// </summary>
    private DrariRia.StrassenAnschrift _strassenAnschrift;

    /// <summary>
    /// Privates Feld fuer finanzamtLoaded.
    /// </summary>
    private bool _finanzamtLoaded;

    /// <summary>
    /// Privates Feld fuer FinanzamtId.
    /// </summary>
    private long _finanzamtId;

    /// <summary>
    /// Privates Feld fuer berechnungLoaded.
    /// </summary>
    private bool _berechnungLoaded;

    /// <summary>
    /// Privates Feld fuer BerechnungId.
    /// </summary>
    private long _berechnungId;

    /// <summary>
    /// Privates Feld fuer strassenAnschriftLoaded.
    /// </summary>
    private bool _strassenAnschriftLoaded;

    /// <summary>
    /// Privates Feld fuer StrassenAnschriftId.
    /// </summary>
    private long _strassenAnschriftId;

    /// <summary>
    /// Konstruktor.
    /// </summary>
    public OrganschaftBase()
    {
    }

    /// <summary>
    /// Gets or sets the IsOrgangesellschaft.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
    public virtual bool IsOrgangesellschaft
    {
      // Both flags are independent; nothing here stops an entry from being flagged as subsidiary
      // and parent at once or as neither.
      get
      {
        return this._isOrgangesellschaft;
      }
      set
      {
        if ((this._isOrgangesellschaft != value))
        {
          this._isOrgangesellschaft = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("IsOrgangesellschaft"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the IsOrgantraeger.
    /// </summary>
    [global::System.ComponentModel.TypeConverterAttribute(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
    public virtual bool IsOrgantraeger
    {
      get
      {
        return this._isOrgantraeger;
      }
      set
      {
        if ((this._isOrgantraeger != value))
        {
          this._isOrgantraeger = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("IsOrgantraeger"));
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
        if ((this._steuernummer != value))
        {
          this._steuernummer = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Steuernummer"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Name.
    /// </summary>
    public virtual string Name
    {
      get
      {
        return this._name;
      }
      set
      {
        if ((this._name != value))
        {
          this._name = value;
          this.Changed = true;
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Name"));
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
        // Reference comparison, so only a different instance counts as a change.
        if (((object)_finanzamt != (object)value))
        {
          this._finanzamt = value;
          this.Changed = true;
          // Null maps to Id 0; a non-null office passes its Id to the Id setter, which leaves the
          // just-set object in place.
          this.FinanzamtId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Finanzamt"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the Berechnung.
    /// </summary>
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    [global::Vallalia.ComponentModel.RequiredAttribute(true)]
    public virtual Vallalia.Steuern.SteuerBerechnung Berechnung
    {
      get
      {
        return this._berechnung;
      }
      set
      {
        // Required link, but null is still stored here as Id 0.
        if (((object)_berechnung != (object)value))
        {
          this._berechnung = value;
          this.Changed = true;
          this.BerechnungId = ((value != null) ? value.Id : 0L);
          this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Berechnung"));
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
        // A held tax office reports its own Id, even if it changed after assignment.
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
        // A differing stored Id marks the object changed even when the held office already carries
        // that Id.
        if ((_finanzamtId != value))
        {
          _finanzamtId = value;
          this.Changed = true;
          if (((_finanzamt != null) 
                && (_finanzamt.Id != value)))
          {
            // Clearing through the property raises its notification and writes Id 0 back through
            // this setter.
            Finanzamt = null;
            this._finanzamtLoaded = false;
            // Puts the requested Id back after the nested clear. Example: office with Id 4 held,
            // value 9 set: ends with Id 9 and no office.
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
    /// Gets a value indicating whether Berechnung is loaded
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    public bool BerechnungLoaded
    {
      get
      {
        return _berechnungLoaded;
      }
      protected internal set
      {
        _berechnungLoaded = value;
      }
    }

    /// <summary>
    /// Gets or sets the Id of Berechnung.
    /// </summary>
    public long BerechnungId
    {
      get
      {
        // A held calculation supplies its own Id in preference to the stored field.
        if ((Berechnung == null))
        {
          return _berechnungId;
        }
        else
        {
          return Berechnung.Id;
        }
      }
      set
      {
        if ((_berechnungId != value))
        {
          _berechnungId = value;
          this.Changed = true;
          if (((_berechnung != null) 
                && (_berechnung.Id != value)))
          {
            // The nested clear sets the Id to 0; the next lines reset the loaded flag and restore
            // the value.
            Berechnung = null;
            this._berechnungLoaded = false;
            this._berechnungId = value;
          }
        }
      }
    }

    /// <summary>
    /// Sets the Berechnung.
    /// </summary>
    /// <param name="value">Wert, der gesetzt werden soll</param>
    /// <param name="raisePropertyChanged">Flag zur Steuerung per PropertyChanged Events</param>
    protected internal void SetBerechnung(Vallalia.Steuern.SteuerBerechnung value, bool raisePropertyChanged)
    {
      this._berechnung = value;
      if ((value == null))
      {
        this._berechnungId = 0L;
      }
      else
      {
        this._berechnungId = value.Id;
      }
      if (raisePropertyChanged)
      {
			this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Berechnung"));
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
        if ((_strassenAnschriftId != value))
        {
          _strassenAnschriftId = value;
          this.Changed = true;
          if (((_strassenAnschrift != null) 
                && (_strassenAnschrift.Id != value)))
          {
            // Same detach-then-restore order as the other Id setters.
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
    /// Implementiert eine Vergleichsfunktion zwischen Instanzen von OrganschaftBase auf Basis der Properties.
    /// </summary>
    public static bool BaseObjectEquals(OrganschaftBase x, OrganschaftBase y)
    {
      if ((x == null))
      {
        throw new global::System.ArgumentNullException("x");
      }
      // Null arguments throw instead of returning false.
      if ((y == null))
      {
        throw new global::System.ArgumentNullException("y");
      }
      return (((((((x.IsOrgangesellschaft == y.IsOrgangesellschaft) 
                && (x.IsOrgantraeger == y.IsOrgantraeger)) 
                && (x.Steuernummer == y.Steuernummer)) 
                && (x.Name == y.Name)) 
                && (x.FinanzamtId == y.FinanzamtId)) 
                && (x.BerechnungId == y.BerechnungId)) 
                && (x.StrassenAnschriftId == y.StrassenAnschriftId));
    }

	}
}
