/*
 * Holds three decimal rates as a serializable BaseObject record, with change tracking built into
 * every setter and a field-by-field equality helper. Each setter acts only when the new value
 * differs from the stored one: it writes the field, sets the inherited Changed flag and passes the
 * property name to OnPropertyChanged. Assigning the same value again therefore leaves Changed
 * alone and raises no notification.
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
  /// Hebesätze
  /// </summary>
  [System.Serializable()]
  [ArchivStammsatz()]
  public class Hebesatz : BaseObject
  {
    #region Fields
    private decimal _grundsteuerA;
    private decimal _grundsteuerB;
    private decimal _gewerbesteuer;
    #endregion

    #region Constructors.
    /// <summary>
    /// Initialisiert eine neue Instanz der Hebesatz-Klasse.
    /// </summary>
    public Hebesatz()
    {
    }
    #endregion

    #region Properties

    [DisplayName("Grundsteuer A")]
    [DisplayFormat("0.")]
    public virtual decimal GrundsteuerA
    {
      get
      {
        return _grundsteuerA;
      }
      set
      {
        // Decimal comparison is numeric and ignores scale, so assigning 380.0 over a stored 380
        // counts as no change: the field keeps 380, Changed stays as it was and nothing is raised.
        if (_grundsteuerA != value)
        {
          _grundsteuerA = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("GrundsteuerA"));
        }
      }
    }
    [DisplayName("Grundsteuer B")]
    [DisplayFormat("0.")]
    public virtual decimal GrundsteuerB
    {
      get
      {
        return _grundsteuerB;
      }
      set
      {
        if (_grundsteuerB != value)
        {
          _grundsteuerB = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("GrundsteuerB"));
        }
      }
    }
    [DisplayName("Gewerbesteuer")]
    [DisplayFormat("0.0")]
    public virtual decimal Gewerbesteuer
    {
      get
      {
        return _gewerbesteuer;
      }
      set
      {
        if (_gewerbesteuer != value)
        {
          _gewerbesteuer = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Gewerbesteuer"));
        }
      }
    }
    #endregion

    #region override object

    public override string ToString()
    {
      // Joins the three rates with single spaces in the order A, B, Gewerbesteuer, each formatted
      // by the decimal's own ToString; for 300, 450 and 380.5 the result is "300 450 380.5".
      return string.Concat(new object[] {
        GrundsteuerA, " ",
        GrundsteuerB, " ",
        Gewerbesteuer});
    }

    #endregion

    #region Equality

    public static bool BaseObjectEquals(Hebesatz x, Hebesatz y)
    {
      // Passes true and no predicate, so all three rates are compared.
      return BaseObjectEquals(x, y, true, null);
    }

    public static bool BaseObjectEquals(Hebesatz x, Hebesatz y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      // Same reference, including both null, is equal before any property is read; exactly one
      // null then gives false at the next check.
      if (ReferenceEquals(x, y))
        return true;
      if (x == null || y == null)
        return false;
      // With no predicate every name yields false, so every property is compared. The && chain
      // stops at the first mismatch, so the predicate is only asked about names up to that point.
      Func<string, bool> ignore = name => ignoreProperty != null && ignoreProperty(name);
      return (ignore("GrundsteuerA") || x.GrundsteuerA == y.GrundsteuerA)
        && (ignore("GrundsteuerB") || x.GrundsteuerB == y.GrundsteuerB)
        && (ignore("Gewerbesteuer") || x.Gewerbesteuer == y.Gewerbesteuer);
    }

    #endregion
  }
}
