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
        public string RechnungstextVorRechnungsblock { get => _rechnungstextVorRechnungsblock; set => Set(ref _rechnungstextVorRechnungsblock, value); }

        public string RechnungstextNachRechnungsblock { get => _rechnungstextNachRechnungsblock; set => Set(ref _rechnungstextNachRechnungsblock, value); }

        public string GutschrifttextVorGutschriftblock { get => _gutschrifttextVorGutschriftblock; set => Set(ref _gutschrifttextVorGutschriftblock, value); }

        public string GutschrifttextNachGutschriftblock { get => _gutschrifttextNachGutschriftblock; set => Set(ref _gutschrifttextNachGutschriftblock, value); }

        public int TorderelBeraternummer { get => _torderelBeraternummer; set => Set(ref _torderelBeraternummer, value); }

        public int TorderelMandantennummer { get => _torderelMandantennummer; set => Set(ref _torderelMandantennummer, value); }

        public AbsenderEinstellungen Absender { get => _absender; set => Set(ref _absender, value); }

        public Logo Rechnungslogo { get => _rechnungslogo; set => Set(ref _rechnungslogo, value); }

        public ExportTransferArt ExportTransferArt { get => _exportTransferArt; set => Set(ref _exportTransferArt, value); }

        public short StandardNettotage { get => _standardNettotage; set => Set(ref _standardNettotage, value); }

        public bool SteuersatzAusweisen { get => _steuersatzAusweisen; set => Set(ref _steuersatzAusweisen, value); }

        public string VorlaeufigeRechnungsbezeichnung { get => _vorlaeufigeRechnungsbezeichnung; set => Set(ref _vorlaeufigeRechnungsbezeichnung, value); }

        public string VorlaeufigeRechnungsnummerbezeichnung { get => _vorlaeufigeRechnungsnummerbezeichnung; set => Set(ref _vorlaeufigeRechnungsnummerbezeichnung, value); }

        public bool VorlaeufigeRechnungsnummerAufEndgueltigeRechnung { get => _vorlaeufigeRechnungsnummerAufEndgueltigeRechnung; set => Set(ref _vorlaeufigeRechnungsnummerAufEndgueltigeRechnung, value); }

        public bool ZahlungszielAufVorlaeufigeRechnung { get => _zahlungszielAufVorlaeufigeRechnung; set => Set(ref _zahlungszielAufVorlaeufigeRechnung, value); }

        public string TextUeberweisung { get => _textUeberweisung; set => Set(ref _textUeberweisung, value); }

        public string TextLastschriftverfahren { get => _textLastschriftverfahren; set => Set(ref _textLastschriftverfahren, value); }

        public string ReserveChargeText { get => _reserveChargeText; set => Set(ref _reserveChargeText, value); }

        /// <summary>Set when a member was changed (062's SettingsDialog binds them); RuntimeEnvironment.SaveConfig saves only then.</summary>
        public bool Changed { get; set; }

        private string _rechnungstextVorRechnungsblock;
        private string _rechnungstextNachRechnungsblock;
        private string _gutschrifttextVorGutschriftblock;
        private string _gutschrifttextNachGutschriftblock;
        private int _torderelBeraternummer;
        private int _torderelMandantennummer;
        private AbsenderEinstellungen _absender;
        private Logo _rechnungslogo;
        private ExportTransferArt _exportTransferArt;
        private short _standardNettotage;
        private bool _steuersatzAusweisen;
        private string _vorlaeufigeRechnungsbezeichnung;
        private string _vorlaeufigeRechnungsnummerbezeichnung;
        private bool _vorlaeufigeRechnungsnummerAufEndgueltigeRechnung;
        private bool _zahlungszielAufVorlaeufigeRechnung;
        private string _textUeberweisung;
        private string _textLastschriftverfahren;
        private string _reserveChargeText;

        private void Set<T>(ref T field, T value)
        {
            if (Equals(field, value))
                return;
            field = value;
            Changed = true;
        }
    }
}
