namespace Vallalia.Kanzlei.Portal
{
    /// <summary>
    /// Portal category of an uploaded document; DTSUploadManager sends its number as "art".
    /// The numbers follow the portal's DtsKategorie (Vallalia.Portal.Connection.Tacho) where the
    /// name is there.
    /// </summary>
    public enum DTSKategorie : byte
    {
        Dtaus = 4,

        // guess: numbers of the categories the portal's DtsKategorie does not name
        Auswertungen = 13,
        Zahlungsverkehr = 14,
        TachometerDaten = 15,
    }
}
