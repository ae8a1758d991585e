using Vallalia.Rechnungswesen.Kostenstellen.ViewModels;

namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels
{
    /// <summary>
    /// Welche Ansicht der 2. Spalte wird dargestellt.
    /// </summary>
    enum SolmeRexOverlayAreasTabelleBildung
    {
        /// <summary>
        /// Die Tabellenliste über alle KSTs (alle Tabellen von diesem Mandanten in diesem Jahr). 
        /// </summary>
        Tabellenliste,
        /// <summary>
        /// Die Bildungsvorschläge (der letzten 31 Tage) für dieses Konto (Splittkonto). Mit direkter Buchungsmöglichkeit.
        /// </summary>
        Bildungenvorschlagliste,
        /// <summary>
        /// Kontierungsmaske des ausgewählten Konto
        /// </summary>
        Buchen
    }

}
