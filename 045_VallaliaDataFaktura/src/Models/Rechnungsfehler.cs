using System;
using System.Collections.Generic;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// The errors found for one invoice when it is checked for export or posted (the values of the dictionaries that
    /// ValidateRechnungenFuerExport and VerbucheRechnungen return). Written from its callers (RechnungsfehlerDialog).
    /// </summary>
    [Serializable]
    public class Rechnungsfehler
    {
        public List<string> Fehler { get; } = new List<string>();
    }
}
