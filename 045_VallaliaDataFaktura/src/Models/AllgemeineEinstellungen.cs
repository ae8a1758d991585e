using System;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// The invoicing settings of a client that apply to all users: the default texts around the invoice and credit note
    /// lines and the TORDEREL numbers of the export. Written from its callers (the invoice repository and 062's forms);
    /// the logo and sender members that 062 also reads are not written yet.
    /// </summary>
    [Serializable]
    public class AllgemeineEinstellungen
    {
        public string RechnungstextVorRechnungsblock { get; set; }

        public string RechnungstextNachRechnungsblock { get; set; }

        public string GutschrifttextVorGutschriftblock { get; set; }

        public string GutschrifttextNachGutschriftblock { get; set; }

        public int TorderelBeraternummer { get; set; }

        public int TorderelMandantennummer { get; set; }

        /// <summary>Set when a member was changed; RuntimeEnvironment.SaveConfig saves only then.</summary>
        public bool Changed { get; set; }
    }
}
