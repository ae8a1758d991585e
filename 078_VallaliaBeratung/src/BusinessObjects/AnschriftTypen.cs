namespace Vallalia.BusinessObjects
{
    /// <summary>
    /// Anschriftarten der Adressdaten, wie BausteinAnschriftTypen sie übernimmt.
    /// </summary>
    public enum AnschriftTypen
    {
        // guess: Nummern geschätzt (Standard = 0, die übrigen wie in DrariRia.UI.Models.AnschriftEditType)
        Standard = 0,
        Wohnanschrift = 1,
        Unternehmensanschrift = 2,
        Rechnungsanschrift = 3,
        Lieferanschrift = 4,
        Abholanschrift = 5,
        Zustellanschrift = 6,
        Postfachanschrift = 8,
    }
}
