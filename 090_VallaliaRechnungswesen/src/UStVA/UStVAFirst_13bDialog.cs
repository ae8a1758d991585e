// Aus dem Aufrufer abgeleitet (UStVA/UStVAFirst_ContainerForm.ShowUStVA13B):
// der erste Stand enthält die Klasse nicht. Auswahl des Sachverhalts nach § 13b UStG für eine Buchung;
// die Sachverhalte kommen aus UStVA13BSachverhalt (nur die im Jahr der Buchung gültigen).
using System;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.UStVA
{
    /// <summary>
    /// Dialog zur Auswahl des 13b-Sachverhalts einer Buchung.
    /// </summary>
    internal class UStVAFirst_13bDialog : Form
    {
        private readonly ListBox sachverhalteListBox;

        /// <summary>
        /// Erstellt den Dialog für das Jahr der Steuer der Buchung. Vorbelegt wird der Sachverhalt der
        /// Buchung, ohne einen solchen die zuletzt gewählte Einstellung.
        /// </summary>
        /// <param name="jahr">Jahr des Steuerdatums der Buchung.</param>
        /// <param name="ustva13b">Gespeicherter Sachverhalt der Buchung (Nummer des Paragraphenfelds, 0 = keiner).</param>
        /// <param name="letzte13BEinstellung">Zuletzt gewählter Sachverhalt.</param>
        public UStVAFirst_13bDialog(int jahr, short ustva13b, int letzte13BEinstellung)
        {
            this.Text = "Sachverhalt nach § 13b UStG";
            this.Width = 640;
            this.Height = 360;

            var jahresende = new DateTime(jahr, 12, 31);
            this.sachverhalteListBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            foreach (var sachverhalt in UStVA13BSachverhalt.GetSachverhalte().Where(x => x.Type != UStVA13BSachverhaltType.None && x.GueltigAb <= jahresende))
                this.sachverhalteListBox.Items.Add(new Eintrag(sachverhalt));

            var vorbelegung = ustva13b != 0 ? ustva13b : letzte13BEinstellung;
            this.sachverhalteListBox.SelectedItem = this.sachverhalteListBox.Items.Cast<Eintrag>().FirstOrDefault(x => x.Sachverhalt.NummerPg == vorbelegung);
            this.sachverhalteListBox.DoubleClick += (s, e) => this.Schliessen(DialogResult.OK);

            var okButton = new Button { Text = "OK", Width = 90 };
            okButton.Click += (s, e) => this.Schliessen(DialogResult.OK);
            var abbrechenButton = new Button { Text = "Abbrechen", Width = 90 };
            abbrechenButton.Click += (s, e) => this.Schliessen(DialogResult.Cancel);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(abbrechenButton);
            buttons.Controls.Add(okButton);

            this.Controls.Add(this.sachverhalteListBox);
            this.Controls.Add(buttons);
            this.AcceptButton = okButton;
            this.CancelButton = abbrechenButton;
        }

        /// <summary>
        /// Der gewählte Sachverhalt (Nummer des Paragraphenfelds); 0, wenn keiner gewählt ist.
        /// </summary>
        public int B13 => (this.sachverhalteListBox.SelectedItem as Eintrag)?.Sachverhalt.NummerPg ?? 0;

        private void Schliessen(DialogResult result)
        {
            // OK erst mit gewähltem Sachverhalt.
            if (result == DialogResult.OK && this.B13 == 0)
                return;
            this.DialogResult = result;
            this.Close();
        }

        private sealed class Eintrag
        {
            internal Eintrag(UStVA13BSachverhalt sachverhalt)
            {
                this.Sachverhalt = sachverhalt;
            }

            internal UStVA13BSachverhalt Sachverhalt { get; }

            public override string ToString() => this.Sachverhalt.ParagraphWithShortedTextSingleLine;
        }
    }
}
