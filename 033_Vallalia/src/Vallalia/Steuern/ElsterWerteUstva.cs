using System.ComponentModel;

namespace Vallalia.Steuern
{
  using Vallalia.ComponentModel;
  using DrariRia;

  /// <summary>
  /// Persistente Klasse für die Tabelle ElsterWerteUstva.
  /// </summary>
  [System.Serializable]
  public partial class ElsterWerteUstva: BaseObject
  {
    #region Variablendeklarationen
    /// <summary>
    /// The record references its pool object and also keeps the pool's id, so the link can be known
    /// by id before the object is loaded.
    /// </summary>
    private Vallalia.Steuern.ElsterPool _elsterPool;
    private string _uebertragung;
    private short _storno;
    private System.DateTime _stornoDatum;
    private DrariRia.SbBase _stornoSb;
    private string _kZ09;
    private short _kZ10;
    private short _kZ22;
    private string _kZ23;
    private short _kZ26;
    private short _kZ29;
    #endregion
    
    #region Konstruktoren
    /// <summary>
    /// Konstruktor der Klasse
    /// </summary>
    public ElsterWerteUstva() {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gibt den oder setzt den ElsterPool. Die ID wird bei setzen der Property entsprechend aktualisiert.
    /// </summary>
    [RequiredAttribute(true)]
    [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Vallalia.Steuern.ElsterPool ElsterPool
    {
      // Reads only the field. Unlike ElsterPoolId, it does not fall back to the stored id.
      get
      {
        return _elsterPool;
      }
      set
      {
        // Assigning the same instance again does nothing, so Changed stays as it was and no event
        // is raised.
        if(_elsterPool != value)
        {
          _elsterPool = value;
          Changed = true;
          // Keeps the id in step with the object. Null maps to id 0. Because _elsterPool already
          // holds the new value, the mismatch check in the ElsterPoolId setter finds nothing to
          // clear.
          this.ElsterPoolId = (value != null ? value.Id : 0);
          // The ElsterPoolId event is raised first, from inside the id setter. The ElsterPool
          // event follows it.
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ElsterPool"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt die Übertragung.
    /// </summary>
    [RequiredAttribute(true)]
    public virtual string Uebertragung
    {
      get
      {
        return _uebertragung;
      }
      set
      {
        // String comparison with != is by value, so assigning an equal string from another
        // instance does not mark the record changed.
        if(_uebertragung != value)
        {
          _uebertragung = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Uebertragung"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das Storno. Format "0."
    /// </summary>
    [DisplayFormatAttribute("0.")]
    public virtual short Storno
    {
      get
      {
        return _storno;
      }
      set
      {
        if(_storno != value)
        {
          _storno = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Storno"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das StornoDatum.
    /// </summary>
    public virtual System.DateTime StornoDatum
    {
      get
      {
        return _stornoDatum;
      }
      set
      {
        // DateTime inequality compares ticks only. Two dates that differ only in Kind count as
        // unchanged.
        if(_stornoDatum != value)
        {
          _stornoDatum = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StornoDatum"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt den Stornosachbearbeiter. Die ID wird bei setzen der Property entsprechend aktualisiert.
    /// </summary>
    [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
    [DefaultValue(null)]
    public virtual DrariRia.SbBase StornoSb
    {
      get
      {
        return _stornoSb;
      }
      set
      {
        // Works the same way as ElsterPool, but this reference is optional. Clearing it stores id
        // 0.
        if(_stornoSb != value)
        {
          _stornoSb = value;
          Changed = true;
          this.StornoSbId = (value != null ? value.Id : 0);
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StornoSb"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das KZ09.
    /// </summary>
    public virtual string KZ09
    {
      get
      {
        return _kZ09;
      }
      set
      {
        if(_kZ09 != value)
        {
          _kZ09 = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KZ09"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das KZ10. Format "0."
    /// </summary>
    [DisplayFormatAttribute("0.")]
    public virtual short KZ10
    {
      get
      {
        return _kZ10;
      }
      set
      {
        if(_kZ10 != value)
        {
          _kZ10 = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KZ10"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das KZ22. Format "0."
    /// </summary>
    [DisplayFormatAttribute("0.")]
    public virtual short KZ22
    {
      get
      {
        return _kZ22;
      }
      set
      {
        if(_kZ22 != value)
        {
          _kZ22 = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KZ22"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das KZ23.
    /// </summary>
    public virtual string KZ23
    {
      get
      {
        return _kZ23;
      }
      set
      {
        if(_kZ23 != value)
        {
          _kZ23 = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KZ23"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das KZ26. Format "0."
    /// </summary>
    [DisplayFormatAttribute("0.")]
    public virtual short KZ26
    {
      get
      {
        return _kZ26;
      }
      set
      {
        if(_kZ26 != value)
        {
          _kZ26 = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KZ26"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das KZ29. Format "0."
    /// </summary>
    [DisplayFormatAttribute("0.")]
    public virtual short KZ29
    {
      get
      {
        return _kZ29;
      }
      set
      {
        if(_kZ29 != value)
        {
          _kZ29 = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KZ29"));
        }
      }
    }
    #endregion

    #region AssociationPropertiesWithInternals
    #region ElsterPoolExtensions
    private bool _elsterPoolLoaded;
    /// <summary>
    /// Gibt an, ob die Referenzeigenschaft ElsterPool bereits durch EF geladen wurde.
    /// </summary>
    [Browsable(false)]
    public bool ElsterPoolLoaded
    {
      // This is a plain flag with no side effects and no Changed marking. The id setter resets it
      // when it drops a mismatched object.
      get
      {
        return _elsterPoolLoaded;
      }
      set
      {
        _elsterPoolLoaded = value;
      }
    }

    private long _elsterPoolId;
    /// <summary>
    /// Gibt die oder setzt die Id des Fremdschlüssels zu ElsterPool.
    /// </summary>
    public virtual long ElsterPoolId
    {
      // A loaded object takes precedence over the stored id. The stored id is returned only while
      // no object is attached.
      get
      {
        return this.ElsterPool?.Id ?? _elsterPoolId;
      }
      set
      {
        //Vorzeitig beenden bei doppelter Wertzuweisung
        if (_elsterPoolId == value) { return; }
        //ID aktualisieren
        _elsterPoolId = value;
        // The event fires before Changed is set, so handlers that read Changed still see the old
        // state.
        OnPropertyChanged(nameof(ElsterPoolId));
        Changed = true;

        //Null setzen falls Id inkonsistent zum geladenen Objekt ist
        if (_elsterPool != null && _elsterPool.Id != value)
        {
          // This goes through the ElsterPool setter, which writes ElsterPoolId = 0 on the way.
          // That is why the new id has to be stored again directly below.
          ElsterPool = null;
          // The object is gone, so the reference counts as not loaded and has to be fetched again
          // by id.
          _elsterPoolLoaded = false;
          _elsterPoolId = value;
          // A second ElsterPoolId event announces the restored value after the intermediate 0.
          OnPropertyChanged(nameof(ElsterPoolId));
        }
      }
    }
    /// <summary>
    /// Setzt eine neue Instanz von Vallalia.Steuern.ElsterPool in der Membervariablen Steuern.ElsterPool;
    /// Mit dieser Methode kann ohne Auslösen einer Tabellenabfrage die Referenz auf ElsterPool gesetzt werden.
    /// </summary>
    /// <param name="value">Neuer Wert von ElsterPool</param>
    /// <param name="raisePropertyChanged">Erzeugt ein PropertyChanged Event falls true.</param>
    protected internal void SetElsterPool(Vallalia.Steuern.ElsterPool value, bool raisePropertyChanged)
    {
      // Sets the fields directly. It never sets Changed and never raises an ElsterPoolId event, so
      // attaching an object this way does not count as an edit.
      _elsterPool = value;
      if (value == null)
      {
        _elsterPoolId = 0;
      }
      else
      {
        _elsterPoolId = value.Id;
      }

      // When raisePropertyChanged is false, no notification is sent at all.
      if (raisePropertyChanged)
      {
        OnPropertyChanged(nameof(ElsterPool));
      }
    }
    #endregion
    #region StornoSbExtensions
    private bool _stornoSbLoaded;
    /// <summary>
    /// Gibt an, ob die Referenzeigenschaft StornoSb bereits durch EF geladen wurde.
    /// </summary>
    [Browsable(false)]
    public bool StornoSbLoaded
    {
      get
      {
        return _stornoSbLoaded;
      }
      set
      {
        _stornoSbLoaded = value;
      }
    }

    private long _stornoSbId;
    /// <summary>
    /// Gibt die oder setzt die Id des Fremdschlüssels zu SbBase.
    /// </summary>
    public virtual long StornoSbId
    {
      get
      {
        return this.StornoSb?.Id ?? _stornoSbId;
      }
      set
      {
        //Vorzeitig beenden bei doppelter Wertzuweisung
        if (_stornoSbId == value) { return; }
        //ID aktualisieren
        _stornoSbId = value;
        OnPropertyChanged(nameof(StornoSbId));
        Changed = true;

        //Null setzen falls Id inkonsistent zum geladenen Objekt ist
        if (_stornoSb != null && _stornoSb.Id != value)
        {
          // The StornoSb setter resets the id to 0, so the new id is written back below.
          StornoSb = null;
          _stornoSbLoaded = false;
          _stornoSbId = value;
          OnPropertyChanged(nameof(StornoSbId));
        }
      }
    }
    /// <summary>
    /// Setzt eine neue Instanz von DrariRia.SbBase in der Membervariablen Steuern.StornoSb;
    /// Mit dieser Methode kann ohne Auslösen einer Tabellenabfrage die Referenz auf SbBase gesetzt werden.
    /// </summary>
    /// <param name="value">Neuer Wert von StornoSb</param>
    /// <param name="raisePropertyChanged">Erzeugt ein PropertyChanged Event falls true.</param>
    protected internal void SetStornoSb(DrariRia.SbBase value, bool raisePropertyChanged)
    {
      // Sets the fields only, without Changed or a StornoSbId event.
      _stornoSb = value;
      if (value == null)
      {
        _stornoSbId = 0;
      }
      else
      {
        _stornoSbId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged(nameof(StornoSb));
      }
    }
    #endregion
    #endregion
    #region BaseObject Equals
    /// <summary>
    /// Shorthand that compares every property and ignores none.
    /// </summary>
    public static bool BaseObjectEquals(ElsterWerteUstva x, ElsterWerteUstva y) => BaseObjectEquals(x, y, true, null);
    /// <summary>
    /// Compares persisted values only. References are compared by id, and the loaded flags and
    /// object instances are not looked at. treatNullAndEmptyArrayAsEqual is not read here.
    /// </summary>
    public static bool BaseObjectEquals(ElsterWerteUstva x, ElsterWerteUstva y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
    {
      //Identische Instanz
      if (x == y) return true;

      //Sicherstellen dass nicht null
      if (x == null || y == null) return false;

      //Vergleich nach Id
      if (((ignoreProperty?.Invoke(nameof(ElsterPoolId))).GetValueOrDefault()) || x.ElsterPoolId == y.ElsterPoolId)
      if (((ignoreProperty?.Invoke(nameof(Uebertragung))).GetValueOrDefault()) || x.Uebertragung == y.Uebertragung)
      if (((ignoreProperty?.Invoke(nameof(Storno))).GetValueOrDefault()) || x.Storno == y.Storno)
      if (((ignoreProperty?.Invoke(nameof(StornoDatum))).GetValueOrDefault()) || x.StornoDatum == y.StornoDatum)
      if (((ignoreProperty?.Invoke(nameof(StornoSbId))).GetValueOrDefault()) || x.StornoSbId == y.StornoSbId)
      if (((ignoreProperty?.Invoke(nameof(KZ09))).GetValueOrDefault()) || x.KZ09 == y.KZ09)
      if (((ignoreProperty?.Invoke(nameof(KZ10))).GetValueOrDefault()) || x.KZ10 == y.KZ10)
      if (((ignoreProperty?.Invoke(nameof(KZ22))).GetValueOrDefault()) || x.KZ22 == y.KZ22)
      if (((ignoreProperty?.Invoke(nameof(KZ23))).GetValueOrDefault()) || x.KZ23 == y.KZ23)
      if (((ignoreProperty?.Invoke(nameof(KZ26))).GetValueOrDefault()) || x.KZ26 == y.KZ26)
      if (((ignoreProperty?.Invoke(nameof(KZ29))).GetValueOrDefault()) || x.KZ29 == y.KZ29)
      {
        return true;
      }
      // Reached as soon as any compared property differs.
      return false;
    }
    #endregion
  }
}
