using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Einstellungsliste mit Auswahl der Kontenfunktionen (Kontenliste, Saldenbilanz, Hauptabschlussübersicht);
    /// geschrieben aus den Aufrufern in 026 (SelectableKontenfunktion der Auswertungs-Steuerelemente).
    /// </summary>
    public interface IKontenfunktionenListe
    {
        /// <summary>Ausgewählte Kontenfunktionen (leer: alle).</summary>
        List<Kontenfunktionen> Kontenfunktionen { get; }
    }
}
