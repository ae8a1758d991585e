namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Die Datei (Buchungsart) der Finanzbuchhaltung, in die <see cref="Vallalia.Interop.Fibu.BuchenExtern"/> bucht: die
    /// Anlagenbuchhaltung (handelsrechtliche Erfassung) oder die Vallalia-Datei (steuerliche Erfassung).
    /// </summary>
    public enum TypeFile : short
    {
        Anlagen = 1, // guess: written for AfaBuchungBilanzManager.WgTransfer (the asset-accounting file, as Buchungsherkunft.Anlagenbuchhaltung)
        Vallalia = 2, // guess: written for AfaBuchungBilanzManager.WgTransfer
    }
}
