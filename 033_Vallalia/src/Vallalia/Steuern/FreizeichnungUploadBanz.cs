using System.ComponentModel;

namespace Vallalia.Steuern
{
  using Vallalia.ComponentModel;
  using Vallalia.Rechnungswesen;

  /// <summary>
  /// Persistente Klasse für die Tabelle FreizeichnungUploadBanz.
  /// </summary>
  [System.Serializable]
  public partial class FreizeichnungUploadBanz: BaseObject
  {
    #region Variablendeklarationen
    /// <summary>
    /// The only data is the link to the filing, held as an object plus an id.
    /// </summary>
    private Vallalia.Rechnungswesen.Bundesanzeiger _bundesanzeiger;
    #endregion
    
    #region Konstruktoren
    /// <summary>
    /// Konstruktor der Klasse
    /// </summary>
    public FreizeichnungUploadBanz() {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gibt den oder setzt den Bundesanzeiger. Die ID wird bei setzen der Property entsprechend aktualisiert.
    /// </summary>
    [RequiredAttribute(true)]
    [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Vallalia.Rechnungswesen.Bundesanzeiger Bundesanzeiger
    {
      get
      {
        return _bundesanzeiger;
      }
      set
      {
        // Reassigning the same instance does nothing. Null gives id 0.
        if(_bundesanzeiger != value)
        {
          _bundesanzeiger = value;
          Changed = true;
          this.BundesanzeigerId = (value != null ? value.Id : 0);
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bundesanzeiger"));
        }
      }
    }
    #endregion

    #region AssociationPropertiesWithInternals
    #region BundesanzeigerExtensions
    private bool _bundesanzeigerLoaded;
    /// <summary>
    /// Gibt an, ob die Referenzeigenschaft Bundesanzeiger bereits durch EF geladen wurde.
    /// </summary>
    [Browsable(false)]
    public bool BundesanzeigerLoaded
    {
      get
      {
        return _bundesanzeigerLoaded;
      }
      set
      {
        _bundesanzeigerLoaded = value;
      }
    }

    private long _bundesanzeigerId;
    /// <summary>
    /// Gibt die oder setzt die Id des Fremdschlüssels zu Bundesanzeiger.
    /// </summary>
    public virtual long BundesanzeigerId
    {
      get
      {
        // A loaded filing's id takes precedence over the stored id.
        return this.Bundesanzeiger?.Id ?? _bundesanzeigerId;
      }
      set
      {
        //Vorzeitig beenden bei doppelter Wertzuweisung
        if (_bundesanzeigerId == value) { return; }
        //ID aktualisieren
        _bundesanzeigerId = value;
        OnPropertyChanged(nameof(BundesanzeigerId));
        Changed = true;

        //Null setzen falls Id inkonsistent zum geladenen Objekt ist
        if (_bundesanzeiger != null && _bundesanzeiger.Id != value)
        {
          // The Bundesanzeiger setter writes id 0 along the way, so the new id is restored below.
          Bundesanzeiger = null;
          _bundesanzeigerLoaded = false;
          _bundesanzeigerId = value;
          OnPropertyChanged(nameof(BundesanzeigerId));
        }
      }
    }
    /// <summary>
    /// Setzt eine neue Instanz von Vallalia.Rechnungswesen.Bundesanzeiger in der Membervariablen Steuern.Bundesanzeiger;
    /// Mit dieser Methode kann ohne Auslösen einer Tabellenabfrage die Referenz auf Bundesanzeiger gesetzt werden.
    /// </summary>
    /// <param name="value">Neuer Wert von Bundesanzeiger</param>
    /// <param name="raisePropertyChanged">Erzeugt ein PropertyChanged Event falls true.</param>
    protected internal void SetBundesanzeiger(Vallalia.Rechnungswesen.Bundesanzeiger value, bool raisePropertyChanged)
    {
      // Attaches without setting Changed or raising a BundesanzeigerId event.
      _bundesanzeiger = value;
      if (value == null)
      {
        _bundesanzeigerId = 0;
      }
      else
      {
        _bundesanzeigerId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged(nameof(Bundesanzeiger));
      }
    }
    #endregion
    #endregion
    #region BaseObject Equals
    public static bool BaseObjectEquals(FreizeichnungUploadBanz x, FreizeichnungUploadBanz y) => BaseObjectEquals(x, y, true, null);
    /// <summary>
    /// The only value compared is BundesanzeigerId. If the caller ignores it, any two non-null
    /// records compare equal.
    /// </summary>
    public static bool BaseObjectEquals(FreizeichnungUploadBanz x, FreizeichnungUploadBanz y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
    {
      //Identische Instanz
      if (x == y) return true;

      //Sicherstellen dass nicht null
      if (x == null || y == null) return false;

      //Vergleich nach Id
      if (((ignoreProperty?.Invoke(nameof(BundesanzeigerId))).GetValueOrDefault()) || x.BundesanzeigerId == y.BundesanzeigerId)
      {
        return true;
      }
      return false;
    }
    #endregion
  }
}
