using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Einstellungsliste mit Auswahl der Kontenfunktionen (Kontenliste, Saldenbilanz, Hauptabschlussübersicht);
    /// written from the callers in 026 (SelectableKontenfunktion of the report controls).
    /// </summary>
    public interface IKontenfunktionenListe
    {
        /// <summary>Ausgewählte Kontenfunktionen (leer: alle).</summary>
        List<Kontenfunktionen> Kontenfunktionen { get; }
    }
}
