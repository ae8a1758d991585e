using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Eine Liste von Buchungen.</summary>
    /// <remarks>Aus dem Aufrufer abgeleitet (BuchungBilanzManager.MultiBuchungVerrechnung).</remarks>
    public class BuchungBilanzBaseList : List<BuchungBilanzBase>
    {
    }
}
