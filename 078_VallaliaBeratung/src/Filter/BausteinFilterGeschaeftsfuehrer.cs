/*
 * Filter that carries a list of BausteinGeschaeftsfuehrer entries. The list is created empty and
 * is never replaced, so callers fill and read it in place through the getter.
 */
#region

using System.Collections.Generic;
using Vallalia.BusinessObjects;
using Vallalia.Beratung.Objects;

#endregion

namespace Vallalia.Beratung.Filter
{
  public sealed class BausteinFilterGeschaeftsfuehrer : BausteinFilterBase
  {
    readonly List<BausteinGeschaeftsfuehrer> geschaeftsfuehrer;

    internal BausteinFilterGeschaeftsfuehrer(BausteinKuerzelTyp kuerzelTyp) : base(kuerzelTyp)
    {
      geschaeftsfuehrer = new List<BausteinGeschaeftsfuehrer>();
    }

    public List<BausteinGeschaeftsfuehrer> Geschaeftsfuehrer
    {
      get { return geschaeftsfuehrer; }
    }
  }
}
