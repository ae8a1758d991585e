using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt an, wie die AfA eines Mandanten (monatsweise) berechnet werden soll.
    /// </summary>
    [Serializable()]
    public enum MandantAfaBerechnungsModus : byte
    {
        /// <summary>
        /// Die AfA soll für das (gesamte) Jahr berechnet werden.
        /// </summary>
        J = 0,

        /// <summary>
        /// Die AfA soll monatsweise ohne Richtsatz-Fehlermeldungen berechnet werden.
        /// </summary>
        MonatOhneDruck,

        /// <summary>
        /// Die AfAs sollen monatsweise berechnet werden. Dabei wird zusätzlich
        /// für jeden Monat ein überflüssiger Ende-Abschnitt gedruckt. Dieser Modus ist
        /// nur für den (Teil-) Export bei Zapp und FibuNews brauchbar.
        /// </summary>
        MonatMitDruck
    }
}
