/*
 * Holds one account assignment, identified by Jahr, Steuerart, MaskId, MaskRow, MaskColumn and
 * Mandant, together with options for share, sign, saldo filters, a second Mandant, rounding, two
 * byte arrays and key strings. The class is a serializable BaseObject whose setters share one
 * guard: only a differing value is stored, sets Changed and is announced through OnPropertyChanged
 * with the property name. BaseObjectEquals compares all eighteen properties in declaration order.
 * Only Konten and Erfassungen go through ArrayHelper.Equals, which is where
 * treatNullAndEmptyArrayAsEqual takes effect.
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
  using Vallalia.Steuern.Schema;
  #endregion
  /// <summary>
  /// Kontenkombinationen für Zusammenstellung innerhalb der Steuererklärung
  /// </summary>
  [System.Serializable()]
  public class Kontenzuordnung : BaseObject
  {
    #region Fields
    /// <summary>
    /// Jahr and Mehrfachindex are Int16, so they only hold values from -32768 to 32767; an int must
    /// be cast before it is assigned.
    /// </summary>
    private System.Int16 _jahr;
    private Steuerarten _steuerart;
    private int _maskId;
    private int _maskRow;
    private int _maskColumn;
    private int _mandant;
    private int _anteilProzent;
    private bool _vorzeichenDrehen;
    private bool _nurPositivSaldo;
    private bool _nurPositiveSaldenEinbeziehen;
    private int _abweichenderMandant;
    private int _valueRoundPrecision;
    private int _valueRoundTyp;
    /// <summary>
    /// Both arrays are kept by reference. A setter stores the instance it is given and a getter
    /// returns that same instance, so writing bytes into it changes the record without setting
    /// Changed or raising a notification.
    /// </summary>
    private Byte[] _konten;
    private Byte[] _erfassungen;
    private System.Int16 _mehrfachindex;
    private string _fullKeyName;
    private string _indices;
    #endregion

    #region Constructors.
    /// <summary>
    /// Initialisiert eine neue Instanz der Kontenzuordnung-Klasse.
    /// </summary>
    public Kontenzuordnung()
    {
    }
    #endregion

    #region Properties

    [RequiredAttribute(true)]
    [DisplayFormat("0.")]
    public virtual System.Int16 Jahr
    {
      get
      {
        return _jahr;
      }
      set
      {
        // Int16 values compare numerically, so assigning the current year again is ignored.
        if (_jahr != value)
        {
          _jahr = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
        }
      }
    }
    [RequiredAttribute(true)]
    public virtual Steuerarten Steuerart
    {
      get
      {
        return _steuerart;
      }
      set
      {
        if (_steuerart != value)
        {
          // Steuerart is an enum compared by underlying value; only a different member counts as a
          // change.
          _steuerart = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Steuerart"));
        }
      }
    }
    [RequiredAttribute(true)]
    [DisplayFormat("0.")]
    public virtual int MaskId
    {
      get
      {
        return _maskId;
      }
      set
      {
        if (_maskId != value)
        {
          // MaskId, MaskRow and MaskColumn are independent ints. Changing one raises a
          // notification for that name only, so code tracking the combined position must react to
          // each of the three.
          _maskId = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("MaskId"));
        }
      }
    }
    [RequiredAttribute(true)]
    [DisplayFormat("0.")]
    public virtual int MaskRow
    {
      get
      {
        return _maskRow;
      }
      set
      {
        if (_maskRow != value)
        {
          _maskRow = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("MaskRow"));
        }
      }
    }
    [RequiredAttribute(true)]
    [DisplayFormat("0.")]
    public virtual int MaskColumn
    {
      get
      {
        return _maskColumn;
      }
      set
      {
        if (_maskColumn != value)
        {
          _maskColumn = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("MaskColumn"));
        }
      }
    }
    [RequiredAttribute(true)]
    [DisplayFormat("0.")]
    public virtual int Mandant
    {
      get
      {
        return _mandant;
      }
      set
      {
        if (_mandant != value)
        {
          _mandant = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
        }
      }
    }
    [DisplayFormat("0.")]
    public virtual int AnteilProzent
    {
      get
      {
        return _anteilProzent;
      }
      set
      {
        // AnteilProzent is a plain int with no range check in this class; 0, negative values or
        // values above 100 are stored as given.
        if (_anteilProzent != value)
        {
          _anteilProzent = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("AnteilProzent"));
        }
      }
    }
    [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
    public virtual bool VorzeichenDrehen
    {
      get
      {
        return _vorzeichenDrehen;
      }
      set
      {
        if (_vorzeichenDrehen != value)
        {
          // For the bool flags the guard means only an actual toggle marks the record changed and
          // raises a notification.
          _vorzeichenDrehen = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("VorzeichenDrehen"));
        }
      }
    }
    [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
    public virtual bool NurPositivSaldo
    {
      get
      {
        return _nurPositivSaldo;
      }
      set
      {
        if (_nurPositivSaldo != value)
        {
          _nurPositivSaldo = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("NurPositivSaldo"));
        }
      }
    }
    [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
    public virtual bool NurPositiveSaldenEinbeziehen
    {
      get
      {
        return _nurPositiveSaldenEinbeziehen;
      }
      set
      {
        // NurPositivSaldo and NurPositiveSaldenEinbeziehen are separate flags; setting one never
        // alters the other.
        if (_nurPositiveSaldenEinbeziehen != value)
        {
          _nurPositiveSaldenEinbeziehen = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("NurPositiveSaldenEinbeziehen"));
        }
      }
    }
    [DisplayFormat("0.")]
    public virtual int AbweichenderMandant
    {
      get
      {
        return _abweichenderMandant;
      }
      set
      {
        // AbweichenderMandant is stored independently of Mandant; no relation between the two is
        // enforced here.
        if (_abweichenderMandant != value)
        {
          _abweichenderMandant = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("AbweichenderMandant"));
        }
      }
    }
    [DisplayFormat("0.")]
    public virtual int ValueRoundPrecision
    {
      get
      {
        return _valueRoundPrecision;
      }
      set
      {
        // ValueRoundPrecision and ValueRoundTyp are plain ints with no validation; any combination
        // is accepted.
        if (_valueRoundPrecision != value)
        {
          _valueRoundPrecision = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ValueRoundPrecision"));
        }
      }
    }
    [DisplayFormat("0.")]
    public virtual int ValueRoundTyp
    {
      get
      {
        return _valueRoundTyp;
      }
      set
      {
        if (_valueRoundTyp != value)
        {
          _valueRoundTyp = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ValueRoundTyp"));
        }
      }
    }

    public virtual Byte[] Konten
    {
      get
      {
        return _konten;
      }
      set
      {
        // Array comparison is by reference. A new array with identical bytes still counts as a
        // change and raises a notification, while assigning null over null does nothing.
        if (_konten != value)
        {
          _konten = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Konten"));
        }
      }
    }

    public virtual Byte[] Erfassungen
    {
      get
      {
        return _erfassungen;
      }
      set
      {
        // Same reference rule as Konten: only a different array instance, or null versus an array,
        // counts as a change.
        if (_erfassungen != value)
        {
          _erfassungen = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Erfassungen"));
        }
      }
    }
    [DisplayFormat("0.")]
    [Description("Der Index der Maske, wenn es sich um eine Mehrfachinstanz handelt, sonst -1.")]
    public virtual System.Int16 Mehrfachindex
    {
      get
      {
        return _mehrfachindex;
      }
      set
      {
        // Mehrfachindex follows the same Int16 comparison as Jahr.
        if (_mehrfachindex != value)
        {
          _mehrfachindex = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Mehrfachindex"));
        }
      }
    }

    public virtual string FullKeyName
    {
      get
      {
        return _fullKeyName;
      }
      set
      {
        // String equality compares the characters ordinally, so a new string with the same content
        // is no change, while null and an empty string count as different.
        if (_fullKeyName != value)
        {
          _fullKeyName = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("FullKeyName"));
        }
      }
    }

    public virtual string Indices
    {
      get
      {
        return _indices;
      }
      set
      {
        // Indices uses the same ordinal string comparison as FullKeyName.
        if (_indices != value)
        {
          _indices = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Indices"));
        }
      }
    }
    #endregion

    #region Equality

    public static bool BaseObjectEquals(Kontenzuordnung x, Kontenzuordnung y)
    {
      // Passes true for treatNullAndEmptyArrayAsEqual and no predicate, so every property is
      // compared.
      return BaseObjectEquals(x, y, true, null);
    }

    public static bool BaseObjectEquals(Kontenzuordnung x, Kontenzuordnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      // A shared reference or two nulls returns true; exactly one null returns false before any
      // property is read.
      if (ReferenceEquals(x, y))
        return true;
      if (x == null || y == null)
        return false;
      // Without a predicate nothing is skipped. Because the chain below short-circuits, the
      // predicate is called only for names up to the first mismatch.
      Func<string, bool> ignore = name => ignoreProperty != null && ignoreProperty(name);
      // Scalars and strings compare with ==, while Konten and Erfassungen go to ArrayHelper.Equals
      // together with the caller's treatNullAndEmptyArrayAsEqual. Unlike the setters, this
      // comparison does not rest on array identity alone.
      return (ignore("Jahr") || x.Jahr == y.Jahr)
        && (ignore("Steuerart") || x.Steuerart == y.Steuerart)
        && (ignore("MaskId") || x.MaskId == y.MaskId)
        && (ignore("MaskRow") || x.MaskRow == y.MaskRow)
        && (ignore("MaskColumn") || x.MaskColumn == y.MaskColumn)
        && (ignore("Mandant") || x.Mandant == y.Mandant)
        && (ignore("AnteilProzent") || x.AnteilProzent == y.AnteilProzent)
        && (ignore("VorzeichenDrehen") || x.VorzeichenDrehen == y.VorzeichenDrehen)
        && (ignore("NurPositivSaldo") || x.NurPositivSaldo == y.NurPositivSaldo)
        && (ignore("NurPositiveSaldenEinbeziehen") || x.NurPositiveSaldenEinbeziehen == y.NurPositiveSaldenEinbeziehen)
        && (ignore("AbweichenderMandant") || x.AbweichenderMandant == y.AbweichenderMandant)
        && (ignore("ValueRoundPrecision") || x.ValueRoundPrecision == y.ValueRoundPrecision)
        && (ignore("ValueRoundTyp") || x.ValueRoundTyp == y.ValueRoundTyp)
        && (ignore("Konten") || ArrayHelper.Equals(x.Konten, y.Konten, treatNullAndEmptyArrayAsEqual))
        && (ignore("Erfassungen") || ArrayHelper.Equals(x.Erfassungen, y.Erfassungen, treatNullAndEmptyArrayAsEqual))
        && (ignore("Mehrfachindex") || x.Mehrfachindex == y.Mehrfachindex)
        && (ignore("FullKeyName") || x.FullKeyName == y.FullKeyName)
        && (ignore("Indices") || x.Indices == y.Indices);
    }

    #endregion
  }
}
