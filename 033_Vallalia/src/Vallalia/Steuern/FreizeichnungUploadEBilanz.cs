using System.ComponentModel;

namespace Vallalia.Steuern
{
  using Vallalia.ComponentModel;
  using Vallalia.Kanzlei;
  using DrariRia;

  /// <summary>
  /// Persistente Klasse für die Tabelle FreizeichnungUploadEBilanz.
  /// </summary>
  [System.Serializable]
  public partial class FreizeichnungUploadEBilanz: BaseObject
  {
    #region Variablendeklarationen
    /// <summary>
    /// The record holds four object references, each paired with its id. Xml is the only optional
    /// one and can stay at id 0.
    /// </summary>
    private Vallalia.Steuern.EBilanzBerechnung _eBilanz;
    private Vallalia.Kanzlei.DokBase _dokument;
    private DrariRia.Mandant _mandant;
    private Vallalia.Kanzlei.DokBase _xml;
    private EBilanzVersionen _version;
    #endregion
    
    #region Konstruktoren
    /// <summary>
    /// Konstruktor der Klasse
    /// </summary>
    public FreizeichnungUploadEBilanz() {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gibt den oder setzt die EBilanz. Die ID wird bei setzen der Property entsprechend aktualisiert.
    /// </summary>
    [RequiredAttribute(true)]
    [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Vallalia.Steuern.EBilanzBerechnung EBilanz
    {
      get
      {
        return _eBilanz;
      }
      set
      {
        // Reassigning the same instance does nothing. Null gives id 0.
        if(_eBilanz != value)
        {
          _eBilanz = value;
          Changed = true;
          this.EBilanzId = (value != null ? value.Id : 0);
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EBilanz"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das Upload-Dokument . Die ID wird bei setzen der Property entsprechend aktualisiert.
    /// </summary>
    [FullDisplayName("vallalia.freizeichnungsportal E-Bilanz Dokument")]
    [RequiredAttribute(true)]
    [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
    [OnReferrerDeletedAttribute(DeleteReferredAction.Cascade)]
    [DefaultValue(null)]
    public virtual Vallalia.Kanzlei.DokBase Dokument
    {
      get
      {
        return _dokument;
      }
      set
      {
        // Dokument and Xml share the DokBase type but keep separate ids and loaded flags.
        if(_dokument != value)
        {
          _dokument = value;
          Changed = true;
          this.DokumentId = (value != null ? value.Id : 0);
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Dokument"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt den Mandanten. Die ID wird bei setzen der Property entsprechend aktualisiert.
    /// </summary>
    [RequiredAttribute(true)]
    [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual DrariRia.Mandant Mandant
    {
      get
      {
        return _mandant;
      }
      set
      {
        if(_mandant != value)
        {
          _mandant = value;
          Changed = true;
          this.MandantId = (value != null ? value.Id : 0);
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt das Upload-Xml-Dokument . Die ID wird bei setzen der Property entsprechend aktualisiert.
    /// </summary>
    [FullDisplayName("vallalia.freizeichnungsportal E-Bilanz Xml-Dokument")]
    [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
    [OnReferrerDeletedAttribute(DeleteReferredAction.Cascade)]
    [DefaultValue(null)]
    public virtual Vallalia.Kanzlei.DokBase Xml
    {
      get
      {
        return _xml;
      }
      set
      {
        // Xml is not required, so clearing it to null, which stores id 0, is a valid state.
        if(_xml != value)
        {
          _xml = value;
          Changed = true;
          this.XmlId = (value != null ? value.Id : 0);
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Xml"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt die Version.
    /// </summary>
    public virtual EBilanzVersionen Version
    {
      get
      {
        return _version;
      }
      set
      {
        if(_version != value)
        {
          _version = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Version"));
        }
      }
    }
    #endregion

    #region AssociationPropertiesWithInternals
    #region EBilanzExtensions
    private bool _eBilanzLoaded;
    /// <summary>
    /// Gibt an, ob die Referenzeigenschaft EBilanz bereits durch EF geladen wurde.
    /// </summary>
    [Browsable(false)]
    public bool EBilanzLoaded
    {
      get
      {
        return _eBilanzLoaded;
      }
      set
      {
        _eBilanzLoaded = value;
      }
    }

    private long _eBilanzId;
    /// <summary>
    /// Gibt die oder setzt die Id des Fremdschlüssels zu EBilanzBerechnung.
    /// </summary>
    public virtual long EBilanzId
    {
      get
      {
        // A loaded calculation's id takes precedence over the stored id.
        return this.EBilanz?.Id ?? _eBilanzId;
      }
      set
      {
        //Vorzeitig beenden bei doppelter Wertzuweisung
        if (_eBilanzId == value) { return; }
        //ID aktualisieren
        _eBilanzId = value;
        OnPropertyChanged(nameof(EBilanzId));
        Changed = true;

        //Null setzen falls Id inkonsistent zum geladenen Objekt ist
        if (_eBilanz != null && _eBilanz.Id != value)
        {
          // The EBilanz setter resets EBilanzId to 0 along the way, so the new id is written back
          // below.
          EBilanz = null;
          _eBilanzLoaded = false;
          _eBilanzId = value;
          OnPropertyChanged(nameof(EBilanzId));
        }
      }
    }
    /// <summary>
    /// Setzt eine neue Instanz von Vallalia.Steuern.EBilanzBerechnung in der Membervariablen Steuern.EBilanz;
    /// Mit dieser Methode kann ohne Auslösen einer Tabellenabfrage die Referenz auf EBilanzBerechnung gesetzt werden.
    /// </summary>
    /// <param name="value">Neuer Wert von EBilanz</param>
    /// <param name="raisePropertyChanged">Erzeugt ein PropertyChanged Event falls true.</param>
    protected internal void SetEBilanz(Vallalia.Steuern.EBilanzBerechnung value, bool raisePropertyChanged)
    {
      // Attaches without setting Changed or raising an EBilanzId event.
      _eBilanz = value;
      if (value == null)
      {
        _eBilanzId = 0;
      }
      else
      {
        _eBilanzId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged(nameof(EBilanz));
      }
    }
    #endregion
    #region DokumentExtensions
    private bool _dokumentLoaded;
    /// <summary>
    /// Gibt an, ob die Referenzeigenschaft Dokument bereits durch EF geladen wurde.
    /// </summary>
    [Browsable(false)]
    public bool DokumentLoaded
    {
      get
      {
        return _dokumentLoaded;
      }
      set
      {
        _dokumentLoaded = value;
      }
    }

    private long _dokumentId;
    /// <summary>
    /// Gibt die oder setzt die Id des Fremdschlüssels zu DokBase.
    /// </summary>
    public virtual long DokumentId
    {
      get
      {
        return this.Dokument?.Id ?? _dokumentId;
      }
      set
      {
        //Vorzeitig beenden bei doppelter Wertzuweisung
        if (_dokumentId == value) { return; }
        //ID aktualisieren
        _dokumentId = value;
        OnPropertyChanged(nameof(DokumentId));
        Changed = true;

        //Null setzen falls Id inkonsistent zum geladenen Objekt ist
        if (_dokument != null && _dokument.Id != value)
        {
          // The Dokument setter sets DokumentId to 0 along the way, so the requested id has to be
          // restored afterwards.
          Dokument = null;
          _dokumentLoaded = false;
          _dokumentId = value;
          OnPropertyChanged(nameof(DokumentId));
        }
      }
    }
    /// <summary>
    /// Setzt eine neue Instanz von Vallalia.Kanzlei.DokBase in der Membervariablen Steuern.Dokument;
    /// Mit dieser Methode kann ohne Auslösen einer Tabellenabfrage die Referenz auf DokBase gesetzt werden.
    /// </summary>
    /// <param name="value">Neuer Wert von Dokument</param>
    /// <param name="raisePropertyChanged">Erzeugt ein PropertyChanged Event falls true.</param>
    protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
    {
      // Attaches the document without marking the record changed.
      _dokument = value;
      if (value == null)
      {
        _dokumentId = 0;
      }
      else
      {
        _dokumentId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged(nameof(Dokument));
      }
    }
    #endregion
    #region MandantExtensions
    private bool _mandantLoaded;
    /// <summary>
    /// Gibt an, ob die Referenzeigenschaft Mandant bereits durch EF geladen wurde.
    /// </summary>
    [Browsable(false)]
    public bool MandantLoaded
    {
      get
      {
        return _mandantLoaded;
      }
      set
      {
        _mandantLoaded = value;
      }
    }

    private long _mandantId;
    /// <summary>
    /// Gibt die oder setzt die Id des Fremdschlüssels zu Mandant.
    /// </summary>
    public virtual long MandantId
    {
      get
      {
        return this.Mandant?.Id ?? _mandantId;
      }
      set
      {
        //Vorzeitig beenden bei doppelter Wertzuweisung
        if (_mandantId == value) { return; }
        //ID aktualisieren
        _mandantId = value;
        OnPropertyChanged(nameof(MandantId));
        Changed = true;

        //Null setzen falls Id inkonsistent zum geladenen Objekt ist
        if (_mandant != null && _mandant.Id != value)
        {
          // The Mandant setter sets MandantId to 0 along the way, so the requested id is written
          // back below.
          Mandant = null;
          _mandantLoaded = false;
          _mandantId = value;
          OnPropertyChanged(nameof(MandantId));
        }
      }
    }
    /// <summary>
    /// Setzt eine neue Instanz von DrariRia.Mandant in der Membervariablen Steuern.Mandant;
    /// Mit dieser Methode kann ohne Auslösen einer Tabellenabfrage die Referenz auf Mandant gesetzt werden.
    /// </summary>
    /// <param name="value">Neuer Wert von Mandant</param>
    /// <param name="raisePropertyChanged">Erzeugt ein PropertyChanged Event falls true.</param>
    protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
    {
      // Attaches without setting Changed or raising a MandantId event.
      _mandant = value;
      if (value == null)
      {
        _mandantId = 0;
      }
      else
      {
        _mandantId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged(nameof(Mandant));
      }
    }
    #endregion
    #region XmlExtensions
    private bool _xmlLoaded;
    /// <summary>
    /// Gibt an, ob die Referenzeigenschaft Xml bereits durch EF geladen wurde.
    /// </summary>
    [Browsable(false)]
    public bool XmlLoaded
    {
      get
      {
        return _xmlLoaded;
      }
      set
      {
        _xmlLoaded = value;
      }
    }

    private long _xmlId;
    /// <summary>
    /// Gibt die oder setzt die Id des Fremdschlüssels zu DokBase.
    /// </summary>
    public virtual long XmlId
    {
      get
      {
        // A loaded Xml document's id takes precedence over the stored id.
        return this.Xml?.Id ?? _xmlId;
      }
      set
      {
        //Vorzeitig beenden bei doppelter Wertzuweisung
        if (_xmlId == value) { return; }
        //ID aktualisieren
        _xmlId = value;
        OnPropertyChanged(nameof(XmlId));
        Changed = true;

        //Null setzen falls Id inkonsistent zum geladenen Objekt ist
        if (_xml != null && _xml.Id != value)
        {
          // The Xml setter writes XmlId = 0 along the way, so the new id is restored below.
          Xml = null;
          _xmlLoaded = false;
          _xmlId = value;
          OnPropertyChanged(nameof(XmlId));
        }
      }
    }
    /// <summary>
    /// Setzt eine neue Instanz von Vallalia.Kanzlei.DokBase in der Membervariablen Steuern.Xml;
    /// Mit dieser Methode kann ohne Auslösen einer Tabellenabfrage die Referenz auf DokBase gesetzt werden.
    /// </summary>
    /// <param name="value">Neuer Wert von Xml</param>
    /// <param name="raisePropertyChanged">Erzeugt ein PropertyChanged Event falls true.</param>
    protected internal void SetXml(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
    {
      // Attaches without setting Changed or raising an XmlId event.
      _xml = value;
      if (value == null)
      {
        _xmlId = 0;
      }
      else
      {
        _xmlId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged(nameof(Xml));
      }
    }
    #endregion
    #endregion
    #region BaseObject Equals
    public static bool BaseObjectEquals(FreizeichnungUploadEBilanz x, FreizeichnungUploadEBilanz y) => BaseObjectEquals(x, y, true, null);
    /// <summary>
    /// Compares all four ids and Version as an AND chain. Two records both without Xml (id 0 on
    /// each side) count as equal on that field.
    /// </summary>
    public static bool BaseObjectEquals(FreizeichnungUploadEBilanz x, FreizeichnungUploadEBilanz y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
    {
      //Identische Instanz
      if (x == y) return true;

      //Sicherstellen dass nicht null
      if (x == null || y == null) return false;

      //Vergleich nach Id
      if (((ignoreProperty?.Invoke(nameof(EBilanzId))).GetValueOrDefault()) || x.EBilanzId == y.EBilanzId)
      if (((ignoreProperty?.Invoke(nameof(DokumentId))).GetValueOrDefault()) || x.DokumentId == y.DokumentId)
      if (((ignoreProperty?.Invoke(nameof(MandantId))).GetValueOrDefault()) || x.MandantId == y.MandantId)
      if (((ignoreProperty?.Invoke(nameof(XmlId))).GetValueOrDefault()) || x.XmlId == y.XmlId)
      if (((ignoreProperty?.Invoke(nameof(Version))).GetValueOrDefault()) || x.Version == y.Version)
      {
        return true;
      }
      return false;
    }
    #endregion
  }
}
