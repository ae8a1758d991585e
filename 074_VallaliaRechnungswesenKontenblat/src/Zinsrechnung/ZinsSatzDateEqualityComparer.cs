using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{
    /// <summary>
    /// Zinssätze sind gleich, wenn sie am selben Tag gültig werden (nur der erste je Tag bleibt).
    /// Aus dem Aufrufer ZinsRechner.ValidZinssatze geschrieben.
    /// </summary>
    internal sealed class ZinsSatzDateEqualityComparer : IEqualityComparer<ZinsSatz>
    {
        public bool Equals(ZinsSatz x, ZinsSatz y)
        {
            if (x == null || y == null) return x == null && y == null;
            return x.GueltigAb.Date == y.GueltigAb.Date;
        }

        public int GetHashCode(ZinsSatz obj) => obj?.GueltigAb.Date.GetHashCode() ?? 0;
    }
}
