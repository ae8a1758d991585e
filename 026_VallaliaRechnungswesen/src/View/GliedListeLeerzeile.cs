namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// Row of the blank-line table of the balance sheet / income statement (gliedListeLeerzeilenGrid). The callers
    /// only create the list, so the row has no fields.
    /// </summary>
    internal sealed class GliedListeLeerzeile
    {
    }
}
