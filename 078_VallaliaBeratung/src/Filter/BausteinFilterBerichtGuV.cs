/*
 * Filter for the GuV report block with a single AllInOnePosition flag, false until set. The
 * internal constructor limits creation to code inside this assembly.
 */
#region

using Vallalia.BusinessObjects;
using Vallalia.Beratung.Objects;

#endregion

namespace Vallalia.Beratung.Filter
{
  public sealed class BausteinFilterBerichtGuV : BausteinFilterBase
  {
    bool allInOnePosition;

    internal BausteinFilterBerichtGuV(BausteinKuerzelTyp kuerzelTyp) : base(kuerzelTyp)
    {
    }

    public bool AllInOnePosition
    {
      get { return allInOnePosition; }
      set { allInOnePosition = value; }
    }
  }
}
