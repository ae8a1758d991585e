namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>Stapel-Kategorie eines Dokuments; None steht für den Basisordner der Stapel.</summary>
    public enum BmCategoryType
    {
        None,
        Debitor,
        Kreditor,
        Beleg
    }
}
