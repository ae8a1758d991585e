using System;
using DrariRia;
using Vallalia.Warenwirtschaft;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// Die Faktura-Einstellungen eines Wirtschaftsjahres über den gespeicherten Daten (DbData): die ersten
    /// Rechnungsnummern. Aus den Aufrufern geschrieben (062 SettingsDialog, RuntimeEnvironment).
    /// </summary>
    [Serializable]
    public class WjBezogeneEinstellung
    {
        public WjBezogeneEinstellung(FakturaWjBezogeneEinstellung wjBezogeneEinstellung)
        {
            DbData = wjBezogeneEinstellung ?? throw new ArgumentNullException(nameof(wjBezogeneEinstellung));
        }

        public FakturaWjBezogeneEinstellung DbData { get; }

        public Wirtschaftsjahr Wirtschaftsjahr => DbData.Wirtschaftsjahr;

        /// <summary>Der Zeitraum des Wirtschaftsjahres als Text (Beginn - Ende).</summary>
        public string ZeitraumText => Wirtschaftsjahr?.DisplayText ?? string.Empty;

        // int as the invoice numbers (062's sample preview hands them to Demo.GetRechnung); stored as long.
        public int BeginnRechnungsnummer
        {
            get => (int)DbData.BeginnRechnungsnummer;
            set => DbData.BeginnRechnungsnummer = value;
        }

        public int BeginnVorlaeufigeRechnungsnummer
        {
            get => (int)DbData.BeginnVorlaeufigeRechnungsnummer;
            set => DbData.BeginnVorlaeufigeRechnungsnummer = value;
        }
    }
}
