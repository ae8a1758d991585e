// Aus den Aufrufern abgeleitet (AfaWirtschaftsgutManager); die Zahlenwerte sind geraten
// (Anlagenbuchhaltung = 1 wie die Buchungssitzung der laufenden AfA in BuchenInstanzCreator).
namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Herkunft einer Buchung der Anlagenbuchhaltung; als Buchungsart an BuchenExtern und beim Laden der Fibu-Buchungen übergeben.
    /// </summary>
    public enum Buchungsherkunft
    {
        Anlagenbuchhaltung = 1,
        Bilanzbuchung = 2,
        Sonderbilanzbuchung = 3,
    }
}
