using System.ComponentModel;

namespace Vallalia.Steuern
{
  using Vallalia.ComponentModel;
  using Vallalia.Kanzlei;
  using DrariRia;

  /// <summary>
  /// Persistente Klasse für die Tabelle FreizeichnungUpload.
  /// </summary>
  [System.Serializable]
  public partial class FreizeichnungUpload: BaseObject
  {
    #region Variablendeklarationen
    /// <summary>
    /// Mandant and Dokument are each held as an object plus an id. BetriebId is a bare id with no
    /// object behind it.
    /// </summary>
    private DrariRia.Mandant _mandant;
    private Vallalia.Kanzlei.DokBase _dokument;
    private int _jahr;
    private SteuerControlBereich _bereich;
    private bool _steuerpflichtiger;
    private long _betriebId;
    #endregion
    
    #region Konstruktoren
    /// <summary>
    /// Konstruktor der Klasse
    /// </summary>
    public FreizeichnungUpload() {
    }
    #endregion

    #region Properties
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
        // Reassigning the same instance does nothing. Otherwise the id follows the object, and
        // null gives 0.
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
    /// Gibt den oder setzt das Upload-Dokument . Die ID wird bei setzen der Property entsprechend aktualisiert.
    /// </summary>
    [FullDisplayName("vallalia.freizeichnungsportal Dokument")]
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
        // Dokument is required, and cascade delete is declared in both directions, as the
        // attributes above state.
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
    /// Gibt den oder setzt das Jahr. Format "0."
    /// </summary>
    [DisplayFormatAttribute("0.")]
    public virtual int Jahr
    {
      get
      {
        return _jahr;
      }
      set
      {
        if(_jahr != value)
        {
          _jahr = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Jahr"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt den Bereich.
    /// </summary>
    public virtual SteuerControlBereich Bereich
    {
      get
      {
        return _bereich;
      }
      set
      {
        if(_bereich != value)
        {
          _bereich = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bereich"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt den Steuerpflichtiger.
    /// </summary>
    [TypeConverterAttribute(typeof(JaNeinConverter))]
    public virtual bool Steuerpflichtiger
    {
      get
      {
        return _steuerpflichtiger;
      }
      set
      {
        if(_steuerpflichtiger != value)
        {
          _steuerpflichtiger = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuerpflichtiger"));
        }
      }
    }
    /// <summary>
    /// Gibt den oder setzt die ID des für spätere Zwecke bereitgestellten zweiten Schlüssels ("Betrieb"). Format "0."
    /// </summary>
    [DisplayFormatAttribute("0.")]
    public virtual long BetriebId
    {
      get
      {
        return _betriebId;
      }
      set
      {
        // BetriebId has no object behind it, so setting it involves no consistency check.
        if(_betriebId != value)
        {
          _betriebId = value;
          Changed = true;
          OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BetriebId"));
        }
      }
    }
    #endregion

    #region AssociationPropertiesWithInternals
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
        // A loaded Mandant's id takes precedence over the stored id.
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
          // The Mandant setter sets MandantId to 0 along the way, so the new id is written back
          // below and announced again.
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
      // Attaches without setting Changed and without a MandantId event.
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
        // A loaded document's id takes precedence over the stored id.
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
          // The Dokument setter resets DokumentId to 0 along the way, so the requested id has to
          // be restored afterwards.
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
    #endregion
    #region BaseObject Equals
    public static bool BaseObjectEquals(FreizeichnungUpload x, FreizeichnungUpload y) => BaseObjectEquals(x, y, true, null);
    /// <summary>
    /// Compares ids, year, area, the taxpayer flag and BetriebId as an AND chain. Loaded objects
    /// are not compared, and treatNullAndEmptyArrayAsEqual is not read.
    /// </summary>
    public static bool BaseObjectEquals(FreizeichnungUpload x, FreizeichnungUpload y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
    {
      //Identische Instanz
      if (x == y) return true;

      //Sicherstellen dass nicht null
      if (x == null || y == null) return false;

      //Vergleich nach Id
      if (((ignoreProperty?.Invoke(nameof(MandantId))).GetValueOrDefault()) || x.MandantId == y.MandantId)
      if (((ignoreProperty?.Invoke(nameof(DokumentId))).GetValueOrDefault()) || x.DokumentId == y.DokumentId)
      if (((ignoreProperty?.Invoke(nameof(Jahr))).GetValueOrDefault()) || x.Jahr == y.Jahr)
      if (((ignoreProperty?.Invoke(nameof(Bereich))).GetValueOrDefault()) || x.Bereich == y.Bereich)
      if (((ignoreProperty?.Invoke(nameof(Steuerpflichtiger))).GetValueOrDefault()) || x.Steuerpflichtiger == y.Steuerpflichtiger)
      if (((ignoreProperty?.Invoke(nameof(BetriebId))).GetValueOrDefault()) || x.BetriebId == y.BetriebId)
      {
        return true;
      }
      return false;
    }
    #endregion
  }
}
