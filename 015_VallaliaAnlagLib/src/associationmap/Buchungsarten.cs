// Aus dem Aufrufer abgeleitet (AfaBuchenExternManager.GetBuchungsart); die Reihenfolge und damit
// die Zahlenwerte sind geraten.
namespace Vallalia.Kanzlei.associationmap
{
    /// <summary>
    /// Herkunft einer extern übergebenen Buchung (Nebenbuch), aus der die Buchungsart der Anlagenbuchhaltung folgt.
    /// </summary>
    public enum Buchungsarten
    {
        Debitoren,
        Kassa,
        Personal,
        Sachkonten,
    }
}
