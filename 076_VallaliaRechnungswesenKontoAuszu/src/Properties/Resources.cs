namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Properties
{
    /// <summary>
    /// Texts of the statement manager. Not in the first commit (no .resx); written from its caller
    /// 068 KontoauszugsmanagerWindowManager, which shows Done in the window's about box (InfoModel.Text).
    /// </summary>
    internal static class Resources
    {
        // guess: the about box text
        internal static string Done => "Kontoauszugsmanager: Bankbewegungen zuordnen und buchen.";
    }
}
