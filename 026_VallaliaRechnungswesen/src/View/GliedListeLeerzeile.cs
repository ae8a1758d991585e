namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// Zeile der Leerzeilen-Tabelle der Bilanz / GuV (gliedListeLeerzeilenGrid). Die Aufrufer legen
    /// nur die Liste an; Felder hat die Zeile daher keine.
    /// </summary>
    internal sealed class GliedListeLeerzeile
    {
    }
}
