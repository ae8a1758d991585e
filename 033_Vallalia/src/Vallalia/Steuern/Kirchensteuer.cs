/*
 * Stores the settings for one Konfessionen value as a serializable BaseObject: a rate, a rounding
 * value, two thresholds, a three-part split and a flag, each with change tracking in its setter.
 * Each setter compares against its backing field and, only on a difference, writes it, sets
 * Changed and hands the property name to OnPropertyChanged. ToString shows only the denomination.
 * BaseObjectEquals compares all nine properties in declaration order and can skip some by name.
 */
namespace Vallalia.Steuern
{
  // Diese Datei wurde vom Code-Generator generiert, Änderungen werden nicht
  // berücksichtigt. Überschreiben Sie in diesem Fall die Datei.
  #region Using
  using System;
  using Vallalia.Common;
  using System.ComponentModel;
  using Vallalia.ComponentModel;
  #endregion
  /// <summary>
  /// Kirchensteuer
  /// </summary>
  [System.Serializable()]
  [ArchivStammsatz()]
  public class Kirchensteuer : BaseObject
  {
    #region Fields
    /// <summary>
    /// One backing field per public property. Within this class only the setters write them, so
    /// every change made through the class passes the Changed flag and the notification.
    /// </summary>
    private Konfessionen _konfession;
    private decimal _steuersatz;
    private int _runden;
    private decimal _kappung;
    private decimal _mindestbetrag;
    private decimal _aufteilKonfession;
    private decimal _aufteilGlauben;
    private KirchensteuerKappung _aufteilKappung;
    private bool _besKirchgeld;
    #endregion

    #region Constructors.
    /// <summary>
    /// Initialisiert eine neue Instanz der Kirchensteuer-Klasse.
    /// </summary>
    public Kirchensteuer()
    {
    }
    #endregion

    #region Properties

    [DisplayName("Konfession")]
    [RequiredAttribute(true)]
    public virtual Konfessionen Konfession
    {
      get
      {
        return _konfession;
      }
      set
      {
        // Enums compare by their underlying value, so assigning the same Konfessionen member again
        // sets nothing and raises nothing.
        if (_konfession != value)
        {
          _konfession = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Konfession"));
        }
      }
    }
    [DisplayName("Steuersatz")]
    [RequiredAttribute(true)]
    [DisplayFormat("0.00")]
    public virtual decimal Steuersatz
    {
      get
      {
        return _steuersatz;
      }
      set
      {
        if (_steuersatz != value)
        {
          _steuersatz = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Steuersatz"));
        }
      }
    }
    [DisplayName("Rundung")]
    [DisplayFormat("0.")]
    public virtual int Runden
    {
      get
      {
        return _runden;
      }
      set
      {
        // Runden is a plain int with no range check here; any value, negative ones included, is
        // stored as given.
        if (_runden != value)
        {
          _runden = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Runden"));
        }
      }
    }
    [DisplayName("Kappung")]
    [DisplayFormat("0.00")]
    public virtual decimal Kappung
    {
      get
      {
        return _kappung;
      }
      set
      {
        // Kappung and Mindestbetrag are stored independently; no ordering between them and no sign
        // is enforced in this class.
        if (_kappung != value)
        {
          _kappung = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Kappung"));
        }
      }
    }
    [DisplayName("Mindestbetrag")]
    [DisplayFormat("0.00")]
    public virtual decimal Mindestbetrag
    {
      get
      {
        return _mindestbetrag;
      }
      set
      {
        if (_mindestbetrag != value)
        {
          _mindestbetrag = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Mindestbetrag"));
        }
      }
    }
    [DisplayName("Aufteilung Konfession")]
    [DisplayFormat("0.00")]
    public virtual decimal AufteilKonfession
    {
      get
      {
        return _aufteilKonfession;
      }
      set
      {
        // The two split values and AufteilKappung are separate properties; changing one never
        // touches the others, so keeping them consistent is up to the caller.
        if (_aufteilKonfession != value)
        {
          _aufteilKonfession = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("AufteilKonfession"));
        }
      }
    }
    [DisplayName("Aufteilung Glauben")]
    [DisplayFormat("0.00")]
    public virtual decimal AufteilGlauben
    {
      get
      {
        return _aufteilGlauben;
      }
      set
      {
        if (_aufteilGlauben != value)
        {
          _aufteilGlauben = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("AufteilGlauben"));
        }
      }
    }
    [DisplayName("Aufteilung Kappung")]
    public virtual KirchensteuerKappung AufteilKappung
    {
      get
      {
        return _aufteilKappung;
      }
      set
      {
        // Same enum-by-value comparison as Konfession; only a different KirchensteuerKappung
        // member marks the record changed.
        if (_aufteilKappung != value)
        {
          _aufteilKappung = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("AufteilKappung"));
        }
      }
    }

    /// <summary>
    /// The stored value stays a plain bool; JaNeinConverter only governs how TypeDescriptor-based
    /// code converts it to and from text.
    /// </summary>
    [DisplayName("Besonderes Kirchgeld")]
    [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
    public virtual bool BesKirchgeld
    {
      get
      {
        return _besKirchgeld;
      }
      set
      {
        if (_besKirchgeld != value)
        {
          _besKirchgeld = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("BesKirchgeld"));
        }
      }
    }
    #endregion

    #region override object

    public override string ToString()
    {
      // The result is only the Konfession text from the converter that TypeDescriptor finds for
      // Konfessionen, so two records with the same denomination but different rates print
      // identically. String.Concat on this one-element array returns that text, or an empty string
      // if the converter yields null.
      return string.Concat(new string[] {
        TypeDescriptor.GetConverter(typeof(Konfessionen)).ConvertToString(Konfession)});
    }

    #endregion

    #region Equality

    public static bool BaseObjectEquals(Kirchensteuer x, Kirchensteuer y)
    {
      // Passes true and no predicate, so all nine properties are compared.
      return BaseObjectEquals(x, y, true, null);
    }

    public static bool BaseObjectEquals(Kirchensteuer x, Kirchensteuer y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      // A shared reference, including two nulls, is equal at once; if exactly one side is null the
      // next check returns false.
      if (ReferenceEquals(x, y))
        return true;
      if (x == null || y == null)
        return false;
      // A null predicate makes every name count as not ignored. A predicate returning true for a
      // name removes that property from the comparison entirely.
      Func<string, bool> ignore = name => ignoreProperty != null && ignoreProperty(name);
      // Decimals compare numerically, enums by value and the bool directly. The chain stops at the
      // first mismatch; for example, records differing only in Runden fail there without checking
      // Kappung or anything after it.
      return (ignore("Konfession") || x.Konfession == y.Konfession)
        && (ignore("Steuersatz") || x.Steuersatz == y.Steuersatz)
        && (ignore("Runden") || x.Runden == y.Runden)
        && (ignore("Kappung") || x.Kappung == y.Kappung)
        && (ignore("Mindestbetrag") || x.Mindestbetrag == y.Mindestbetrag)
        && (ignore("AufteilKonfession") || x.AufteilKonfession == y.AufteilKonfession)
        && (ignore("AufteilGlauben") || x.AufteilGlauben == y.AufteilGlauben)
        && (ignore("AufteilKappung") || x.AufteilKappung == y.AufteilKappung)
        && (ignore("BesKirchgeld") || x.BesKirchgeld == y.BesKirchgeld);
    }

    #endregion
  }
}
