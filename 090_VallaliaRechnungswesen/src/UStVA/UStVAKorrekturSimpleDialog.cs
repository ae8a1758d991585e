// Aus dem Aufrufer abgeleitet (UStVA/UStVAHandler.ShowDialogKorrekturSimple):
// der erste Stand enthält die Klasse nicht. Einfache Abfrage, in welchem Zeitraum die UStVA-Korrektur einer
// bereits gemeldeten Buchung erfolgt: im Originalmonat oder im nächsten zu meldenden Monat.
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.UStVA
{
    /// <summary>
    /// Dialog zur Wahl des Korrekturzeitraums einer bereits gemeldeten Buchung.
    /// </summary>
    internal class UStVAKorrekturSimpleDialog : Form
    {
        private readonly bool loeschen;
        private readonly RadioButton naechsterMonatRadioButton;
        private readonly RadioButton originalMonatRadioButton;

        /// <summary>
        /// Erstellt den Dialog.
        /// </summary>
        /// <param name="loeschen">Die Buchung wird gelöscht (die Korrektur storniert die gemeldeten Beträge).</param>
        /// <param name="infoText">Zusätzlicher Hinweis; leer, wenn keiner angezeigt wird.</param>
        public UStVAKorrekturSimpleDialog(bool loeschen, string infoText)
        {
            this.loeschen = loeschen;
            this.Text = "UStVA-Korrektur";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Width = 460;
            this.Height = 220;

            var frageLabel = new Label
            {
                Dock = DockStyle.Top,
                Height = 40,
                Text = (loeschen ? "Die Buchung wurde bereits in einer UStVA gemeldet und wird gelöscht." : "Die Buchung wurde bereits in einer UStVA gemeldet.")
                    + " In welchem Zeitraum soll die Korrektur erfolgen?"
            };
            this.naechsterMonatRadioButton = new RadioButton { Dock = DockStyle.Top, Text = "im nächsten zu meldenden Zeitraum", Checked = true };
            this.originalMonatRadioButton = new RadioButton { Dock = DockStyle.Top, Text = "im Originalzeitraum" };
            var infoLabel = new Label { Dock = DockStyle.Top, Height = 30, Text = infoText ?? string.Empty, Visible = !string.IsNullOrEmpty(infoText) };

            var okButton = new Button { Text = "OK", Width = 90, DialogResult = DialogResult.OK };
            var abbrechenButton = new Button { Text = "Abbrechen", Width = 90, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(abbrechenButton);
            buttons.Controls.Add(okButton);

            // Dock Top stapelt in umgekehrter Reihenfolge des Hinzufügens.
            this.Controls.Add(infoLabel);
            this.Controls.Add(this.originalMonatRadioButton);
            this.Controls.Add(this.naechsterMonatRadioButton);
            this.Controls.Add(frageLabel);
            this.Controls.Add(buttons);
            this.AcceptButton = okButton;
            this.CancelButton = abbrechenButton;
        }

        /// <summary>
        /// Die gewählte Korrektur; bei einer gelöschten Buchung die Löschvariante.
        /// </summary>
        internal UStVAKorrektur GetKorrektur()
        {
            if (this.naechsterMonatRadioButton.Checked)
                return this.loeschen ? UStVAKorrektur.GeloeschtNaechsterMonat : UStVAKorrektur.NaechsterMonat;
            return this.loeschen ? UStVAKorrektur.GeloeschtOriginalMonat : UStVAKorrektur.OriginalMonat;
        }
    }
}
