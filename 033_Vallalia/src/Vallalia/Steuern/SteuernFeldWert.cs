/*
 * Holds one computed field value that belongs to a SteuerBerechnung, and keeps the object
 * reference and its numeric id in step. Assigning Berechnung copies the object's Id into
 * BerechnungId, or 0 for null. Assigning a BerechnungId that differs from the attached object's Id
 * detaches that object and keeps the new id. SetBerechnung writes both fields without touching
 * Changed. BaseObjectEquals compares by BerechnungId rather than by object.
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
  /// Berechnungsfeldwert in der Steuerfallberechnung.
  /// </summary>
  [System.Serializable()]
  public class SteuernFeldWert : BaseObject
  {
    #region Fields
    /// <summary>
    /// _berechnung and _berechnungId are two sides of one link; code that writes one field directly
    /// must also write the other, as SetBerechnung does.
    /// </summary>
    private SteuerBerechnung _berechnung;
    private int _kennung;
    private Byte[] _idxValues;
    private System.Int16 _art;
    private System.Double _numValue;
    private System.String _textValue;
    private SteuernWertHerkunft _wertHerkunft;
    private string _fullNameKey;
    private bool _berechnungLoaded;
    private long _berechnungId;
    #endregion

    #region Constructors.
    /// <summary>
    /// Initialisiert eine neue Instanz der SteuernFeldWert-Klasse.
    /// </summary>
    public SteuernFeldWert()
    {
    }
    #endregion

    #region Properties

    [RequiredAttribute(true)]
    [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
    [System.ComponentModel.DefaultValue((string)null)]
    public virtual SteuerBerechnung Berechnung
    {
      get
      {
        return _berechnung;
      }
      set
      {
        // Reference comparison: a different instance with the same Id still counts as a change and
        // still runs the id sync below.
        if (!ReferenceEquals(_berechnung, value))
        {
          _berechnung = value;
          Changed = true;
          // This runs after the field is stored, so inside BerechnungId's setter _berechnung.Id
          // already equals the new id and the detach branch is skipped. For example, attaching an
          // object with Id 7 over stored id 3 stores 7 and keeps the object; if 7 is already
          // stored, that setter returns early.
          BerechnungId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
        }

      }
    }

    [RequiredAttribute(true)]
    [DisplayFormat("0.")]
    public virtual int Kennung
    {
      get
      {
        return _kennung;
      }
      set
      {
        if (_kennung != value)
        {
          _kennung = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
        }
      }
    }

    public virtual Byte[] IdxValues
    {
      get
      {
        return _idxValues;
      }
      set
      {
        if (_idxValues != value)
        {
          _idxValues = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("IdxValues"));
        }
      }
    }
    [RequiredAttribute(true)]
    [DisplayFormat("0.")]
    public virtual System.Int16 Art
    {
      get
      {
        return _art;
      }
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
    [DisplayFormat("0.")]
    public virtual System.Double NumValue
    {
      get
      {
        return _numValue;
      }
      set
      {
        // Double comparison: NaN never equals itself, so assigning NaN always marks the value
        // changed and raises a notification, even when NaN is already stored.
        if (_numValue != value)
        {
          _numValue = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("NumValue"));
        }
      }
    }

    public virtual System.String TextValue
    {
      get
      {
        return _textValue;
      }
      set
      {
        // String == compares contents, so an equal string assigned again is ignored.
        if (_textValue != value)
        {
          _textValue = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("TextValue"));
        }
      }
    }

    public virtual SteuernWertHerkunft WertHerkunft
    {
      get
      {
        return _wertHerkunft;
      }
      set
      {
        if (_wertHerkunft != value)
        {
          _wertHerkunft = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("WertHerkunft"));
        }
      }
    }

    public virtual string FullNameKey
    {
      get
      {
        return _fullNameKey;
      }
      set
      {
        if (_fullNameKey != value)
        {
          _fullNameKey = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("FullNameKey"));
        }
      }
    }

    [Browsable(false)]
    public bool BerechnungLoaded
    {
      // A plain flag without Changed or notification. This class only ever clears it, when
      // BerechnungId detaches an attached calculation.
      get { return _berechnungLoaded; }
      set { _berechnungLoaded = value; }
    }

    public virtual long BerechnungId
    {
      get
      {
        // An attached object's Id takes precedence over the stored field, so if the two differ the
        // object's Id is what callers and equality see.
        return Berechnung != null ? Berechnung.Id : _berechnungId;
      }

      set
      {
        // An unchanged id returns early, which also ends the nested call made from the Berechnung
        // setter when the ids already match.
        if (_berechnungId == value)
          return;
        _berechnungId = value;
        OnPropertyChanged("BerechnungId");
        Changed = true;
        // Example: the attached object has Id 3 and 7 is assigned. _berechnungId becomes 7, then
        // Berechnung = null re-enters this setter with 0 and resets it to 0. The lines after
        // restore 7 and notify again, leaving no object, id 7 and BerechnungLoaded false.
        if (_berechnung != null && _berechnung.Id != value)
        {
          Berechnung = null;
          _berechnungLoaded = false;
          _berechnungId = value;
          OnPropertyChanged("BerechnungId");
        }
      }
    }


    /// <summary>
    /// Interne Methode, um Berechnung unter Umgehung von Changed und 
    /// Änderungsverfolgung setzen zu können. Darf nicht direkt verwendet werden!
    /// Nur für Erzeugung durch ORM gedacht.
    /// </summary> 
    protected internal void SetBerechnung(SteuerBerechnung value, bool raisePropertyChanged)
    {
      // Keeps the id in step with the object (null gives 0) while leaving Changed and
      // _berechnungLoaded untouched.
      _berechnung = value;
      if (value == null)
        _berechnungId = 0;
      else
        _berechnungId = value.Id;
      if (raisePropertyChanged)
        OnPropertyChanged("Berechnung");
    }
    #endregion

    #region Equality

    public static bool BaseObjectEquals(SteuernFeldWert x, SteuernFeldWert y)
    {
      // Passes true and no predicate, so all eight listed properties are compared.
      return BaseObjectEquals(x, y, true, null);
    }

    public static bool BaseObjectEquals(SteuernFeldWert x, SteuernFeldWert y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      if (ReferenceEquals(x, y))
        return true;
      if (x == null || y == null)
        return false;
      Func<string, bool> ignore = name => ignoreProperty != null && ignoreProperty(name);
      // Compares BerechnungId rather than the Berechnung reference, so two values linked to
      // different instances with the same Id match on it. NumValue uses ==, so two values both
      // holding NaN are unequal unless they are the same reference.
      return (ignore("BerechnungId") || x.BerechnungId == y.BerechnungId)
        && (ignore("Kennung") || x.Kennung == y.Kennung)
        && (ignore("IdxValues") || ArrayHelper.Equals(x.IdxValues, y.IdxValues, treatNullAndEmptyArrayAsEqual))
        && (ignore("Art") || x.Art == y.Art)
        && (ignore("NumValue") || x.NumValue == y.NumValue)
        && (ignore("TextValue") || x.TextValue == y.TextValue)
        && (ignore("WertHerkunft") || x.WertHerkunft == y.WertHerkunft)
        && (ignore("FullNameKey") || x.FullNameKey == y.FullNameKey);
    }

    #endregion
  }
}
