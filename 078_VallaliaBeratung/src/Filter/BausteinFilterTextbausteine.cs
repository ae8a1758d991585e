/*
 * Filter that holds a list of short department numbers. The list is created empty once and is
 * filled in place through the getter, never reassigned.
 */
#region

using System.Collections.Generic;
using Vallalia.BusinessObjects;

#endregion

namespace Vallalia.Beratung.Filter
{
  public sealed class BausteinFilterTextbausteine : BausteinFilterBase
  {
    readonly List<short> fachbereichNrs;

    internal BausteinFilterTextbausteine(BausteinKuerzelTyp kuerzelTyp)
      : base(kuerzelTyp)
    {
      fachbereichNrs = new List<short>();
    }

    public List<short> FachbereichNrs
    {
      get { return fachbereichNrs; }
    }
  }
}
