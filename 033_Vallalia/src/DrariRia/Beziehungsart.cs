/*
 * Holds one named kind of relationship, used as the Art of a Beziehung. Its required Bezeichnung
 * is also its display text and its only equality key.
 */
#region Using directives

using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.DataClasses;
using Vallalia;

#endregion

namespace DrariRia
{
  [Serializable]
  [DisplayName("Beziehungsart")]
  public class Beziehungsart : BaseObject
  {
    #region Fields

    private string _bezeichnung;

    #endregion

    #region Public Constructors

    public Beziehungsart()
    {
    }

    #endregion

    #region Public Methods and Operators

    [DisplayName("Bezeichnung")]
    [Required(true)]
    public virtual string Bezeichnung
    {
      get
      {
        return this._bezeichnung;
      }
      set
      {
        // Strings compare by content, so an equal value neither marks Changed nor raises the
        // event.
        if (this._bezeichnung != value)
        {
          this._bezeichnung = value;
          this.Changed = true;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
        }
      }
    }

    public override string ToString()
    {
      // A null Bezeichnung gives an empty string.
      return $"{this.Bezeichnung}";
    }

    public static bool BaseObjectEquals(Beziehungsart x, Beziehungsart y)
    {
      return BaseObjectEquals(x, y, true, null);
    }

    /// <summary>
    /// Equal when Bezeichnung matches exactly and case-sensitively; two null values also count as
    /// equal. Skipping Bezeichnung through ignoreProperty makes any two non-null instances equal.
    /// </summary>
    public static bool BaseObjectEquals(Beziehungsart x, Beziehungsart y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      if (ReferenceEquals(x, y))
      {
        return true;
      }
      if (x == null || y == null)
      {
        return false;
      }
      return (((ignoreProperty?.Invoke(nameof(x.Bezeichnung)) == true) || (x.Bezeichnung == y.Bezeichnung)));
    }

    #endregion
  }
}
