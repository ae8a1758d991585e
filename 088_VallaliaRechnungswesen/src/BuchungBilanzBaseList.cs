using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Eine Liste von Buchungen.</summary>
    /// <remarks>Aus dem Aufrufer abgeleitet (BuchungBilanzManager.17).</remarks>
    public class BuchungBilanzBaseList : List<BuchungBilanzBase>
    {
    }
}
