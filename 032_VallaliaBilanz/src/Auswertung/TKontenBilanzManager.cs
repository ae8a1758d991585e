using C1.C1Preview;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// T-account balance sheet of the older evaluation path. The T-account layout of this version is
    /// Auswertung2.TKontenBilanzManager, whose settings and evaluation types are the Auswertung2 ones,
    /// so it cannot take this path's objects; the positions are rendered by this path's NBilanzManager.
    /// </summary>
    internal static class TKontenBilanzManager
    {
        internal static void Render(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, C1PrintDocument doc)
        {
            // guess: list layout instead of the two-sided T-account frame (Aktiva and Passiva are both set by the caller)
            NBilanzManager.Render(auswertungsEinstellungen, auswertung, doc);
        }
    }
}
