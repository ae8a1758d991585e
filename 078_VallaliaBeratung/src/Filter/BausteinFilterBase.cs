/*
 * Shared root of the block filters. It stores the block kind, fixed by the protected constructor
 * so that only subclasses create instances, and an enable switch that starts as false.
 */
#region


#endregion

namespace Vallalia.Beratung.Filter
{
  public class BausteinFilterBase
  {
    readonly BausteinKuerzelTyp kuerzelTyp;
    bool filterEnabled;

    protected BausteinFilterBase(BausteinKuerzelTyp kuerzelTyp)
    {
      this.kuerzelTyp = kuerzelTyp;
    }

    public BausteinKuerzelTyp KuerzelTyp
    {
      get { return kuerzelTyp; }
    }

    public bool FilterEnabled
    {
      get { return filterEnabled; }
      set { filterEnabled = value; }
    }
  }
}
