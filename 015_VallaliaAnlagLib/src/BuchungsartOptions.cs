// Aus den Aufrufern abgeleitet (AfaVollstaendigkeitsChecker); die Zahlenwerte sind geraten:
// sie folgen der Zuordnung in AfaBuchungsChecker (3 = Abschluss, 4 = AnlagStEst, 5 = AbschlussStEst).
namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Welche Buchungen der Finanzbuchhaltung geladen und geprüft werden (als int an den AfaBuchungsChecker übergeben).
    /// </summary>
    public enum BuchungsartOptions
    {
        Hb1Buchungen = 3,
        Hb2Buchungen = 4,
        SteuerBuchungen = 5,
    }
}
