namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties
{
    /// <summary>
    /// Texts of the account sheet program. Not in the first commit (no .resx); written from its caller
    /// 068 KontoblattWindowManager, which shows Done in the window's about box (InfoModel.Text).
    /// </summary>
    internal static class Resources
    {
        // guess: the about box text
        internal static string Done => "Kontenblatt: Buchungen, Salden und Abstimmung der Konten eines Mandanten.";
    }
}
