using System;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// The invoicing settings of a client that apply to all users: the default texts around the invoice and credit note
    /// lines and the TORDEREL numbers of the export. Written from its callers (the invoice repository and 062's forms,
    /// the SettingsDialog binding the members from Absender on).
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

        public AbsenderEinstellungen Absender { get; set; }

        public Logo Rechnungslogo { get; set; }

        public ExportTransferArt ExportTransferArt { get; set; }

        public short StandardNettotage { get; set; }

        public bool SteuersatzAusweisen { get; set; }

        public string VorlaeufigeRechnungsbezeichnung { get; set; }

        public string VorlaeufigeRechnungsnummerbezeichnung { get; set; }

        public bool VorlaeufigeRechnungsnummerAufEndgueltigeRechnung { get; set; }

        public bool ZahlungszielAufVorlaeufigeRechnung { get; set; }

        public string TextUeberweisung { get; set; }

        public string TextLastschriftverfahren { get; set; }

        public string ReserveChargeText { get; set; }

        /// <summary>Set when a member was changed; RuntimeEnvironment.SaveConfig saves only then.</summary>
        public bool Changed { get; set; }
    }
}
