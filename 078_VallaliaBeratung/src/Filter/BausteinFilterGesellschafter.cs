/*
 * Filter that carries a list of BausteinGesellschafter entries. The list starts empty and keeps
 * the same reference, so changes made through the getter persist in the filter.
 */
#region

using System.Collections.Generic;
using Vallalia.BusinessObjects;
using Vallalia.Beratung.Objects;

#endregion

namespace Vallalia.Beratung.Filter
{
  public sealed class BausteinFilterGesellschafter : BausteinFilterBase
  {
    readonly List<BausteinGesellschafter> gesellschafter;

    internal BausteinFilterGesellschafter(BausteinKuerzelTyp kuerzelTyp) : base(kuerzelTyp)
    {
      gesellschafter = new List<BausteinGesellschafter>();
    }

    public List<BausteinGesellschafter> Gesellschafter
    {
      get { return gesellschafter; }
    }
  }
}
