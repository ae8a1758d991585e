using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Eine Liste von Buchungen.</summary>
    /// <remarks>Für diesen Build aus dem Aufrufer geschrieben (BuchungBilanzManager.17).</remarks>
    public class BuchungBilanzBaseList : List<BuchungBilanzBase>
    {
    }
}
