using System;
using System.Collections.Generic;
using System.Linq;

namespace DrariRia
{
    /// <summary>
    /// Die Umsatzsteuersätze eines Landes mit ihrer Gültigkeit (<see cref="UmsatzsteuerLand"/>).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (BuchungBilanzManager, OSSGenerator, OSSMaskeBuchungModel).</remarks>
    [Serializable]
    public class UmsatzsteuerLandCollection : List<UmsatzsteuerLand>
    {
        /// <summary>Der am Stichtag gültige Eintrag (der mit dem spätesten Gültig-ab bis zum Stichtag); <c>null</c>, wenn keiner gilt.</summary>
        public UmsatzsteuerLand GetUmsatzsteuer(DateTime stichtag)
        {
            return this.Where(u => !u.Geloescht && u.GueltigAb.Date <= stichtag.Date).OrderByDescending(u => u.GueltigAb).FirstOrDefault();
        }
    }
}
