using System.ComponentModel;

namespace Vallalia.Steuern
{
  using Vallalia.ComponentModel;

  /// <summary>
  /// Persistente Klasse für die Tabelle ElsterWerteUstvaZeilen.
  /// </summary>
  [System.Serializable]
  public partial class ElsterWerteUstvaZeilen: BaseObject
  {
    #region Variablendeklarationen
    /// <summary>
    /// Each line links to its return record by both object and id, and holds one figure number with
    /// its value.
    /// </summary>
    private Vallalia.Steuern.ElsterWerteUstva _elsterUstva;
    private short _kennzahl;
    private decimal _wert;
    #endregion
    
    #region Konstruktoren
    /// <summary>
    /// Konstruktor der Klasse
    /// </summary>
    public ElsterWerteUstvaZeilen() {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gibt den oder setzt die ElsterUstva. Die ID wird bei setzen der Property entsprechend aktualisiert.
    /// </summary>
    [RequiredAttribute(true)]
    [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Vallalia.Steuern.ElsterWerteUstva ElsterUstva
    {
      get
      {
        return _elsterUstva;
      }
      set
      {
        // Reassigning the same instance is a no-op. A different instance also updates
        // ElsterUstvaId, and null gives id 0.
        if(_elsterUstva != value)
        {
          _elsterUstva = value;
          Changed = true;
          this.ElsterUstvaId = (value != null ? value.Id : 0);
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ElsterUstva"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt die Kennzahl. Format "0."
    /// </summary>
    [RequiredAttribute(true)]
    [DisplayFormatAttribute("0.")]
    public virtual short Kennzahl
    {
      get
      {
        return _kennzahl;
      }
      set
      {
        if(_kennzahl != value)
        {
          _kennzahl = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kennzahl"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt den Wert. Format "0."
    /// </summary>
    [DisplayFormatAttribute("0.")]
    public virtual decimal Wert
    {
      // The value is decimal, so equality is exact. However, 1.0 and 1.00 compare equal, so
      // changing only the scale does not mark the record changed.
      get
      {
        return _wert;
      }
      set
      {
        if(_wert != value)
        {
          _wert = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wert"));
        }
      }
    }
    #endregion

    #region AssociationPropertiesWithInternals
    #region ElsterUstvaExtensions
    private bool _elsterUstvaLoaded;
    /// <summary>
    /// Gibt an, ob die Referenzeigenschaft ElsterUstva bereits durch EF geladen wurde.
    /// </summary>
    [Browsable(false)]
    public bool ElsterUstvaLoaded
    {
      get
      {
        return _elsterUstvaLoaded;
      }
      set
      {
        _elsterUstvaLoaded = value;
      }
    }

    private long _elsterUstvaId;
    /// <summary>
    /// Gibt die oder setzt die Id des Fremdschlüssels zu ElsterWerteUstva.
    /// </summary>
    public virtual long ElsterUstvaId
    {
      get
      {
        // The loaded parent's id wins over the stored id.
        return this.ElsterUstva?.Id ?? _elsterUstvaId;
      }
      set
      {
        //Vorzeitig beenden bei doppelter Wertzuweisung
        if (_elsterUstvaId == value) { return; }
        //ID aktualisieren
        _elsterUstvaId = value;
        OnPropertyChanged(nameof(ElsterUstvaId));
        Changed = true;

        //Null setzen falls Id inkonsistent zum geladenen Objekt ist
        if (_elsterUstva != null && _elsterUstva.Id != value)
        {
          // The ElsterUstva setter writes id 0 along the way, so the requested id is restored
          // after it.
          ElsterUstva = null;
          _elsterUstvaLoaded = false;
          _elsterUstvaId = value;
          OnPropertyChanged(nameof(ElsterUstvaId));
        }
      }
    }
    /// <summary>
    /// Setzt eine neue Instanz von Vallalia.Steuern.ElsterWerteUstva in der Membervariablen Steuern.ElsterUstva;
    /// Mit dieser Methode kann ohne Auslösen einer Tabellenabfrage die Referenz auf ElsterWerteUstva gesetzt werden.
    /// </summary>
    /// <param name="value">Neuer Wert von ElsterUstva</param>
    /// <param name="raisePropertyChanged">Erzeugt ein PropertyChanged Event falls true.</param>
    protected internal void SetElsterUstva(Vallalia.Steuern.ElsterWerteUstva value, bool raisePropertyChanged)
    {
      // Sets the fields without setting Changed. This lets a loaded parent be attached without the
      // record counting as edited.
      _elsterUstva = value;
      if (value == null)
      {
        _elsterUstvaId = 0;
      }
      else
      {
        _elsterUstvaId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged(nameof(ElsterUstva));
      }
    }
    #endregion
    #endregion
    #region BaseObject Equals
    public static bool BaseObjectEquals(ElsterWerteUstvaZeilen x, ElsterWerteUstvaZeilen y) => BaseObjectEquals(x, y, true, null);
    /// <summary>
    /// Wert is compared with decimal equality, so values that differ only in scale count as equal.
    /// Only ids are compared for the parent, never the object.
    /// </summary>
    public static bool BaseObjectEquals(ElsterWerteUstvaZeilen x, ElsterWerteUstvaZeilen y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
    {
      //Identische Instanz
      if (x == y) return true;

      //Sicherstellen dass nicht null
      if (x == null || y == null) return false;

      //Vergleich nach Id
      if (((ignoreProperty?.Invoke(nameof(ElsterUstvaId))).GetValueOrDefault()) || x.ElsterUstvaId == y.ElsterUstvaId)
      if (((ignoreProperty?.Invoke(nameof(Kennzahl))).GetValueOrDefault()) || x.Kennzahl == y.Kennzahl)
      if (((ignoreProperty?.Invoke(nameof(Wert))).GetValueOrDefault()) || x.Wert == y.Wert)
      {
        return true;
      }
      return false;
    }
    #endregion
  }
}
