// Aus den Aufrufern abgeleitet (BausteinKuerzelStop): fragt beim Auflösen des Stop-Bausteins einen Text ab.
using System.Windows.Forms;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Dialog des Stop-Bausteins: zeigt den Titel und nimmt den Text auf, der an der Stelle des Bausteins eingesetzt wird.
    /// </summary>
    internal class FormStop : Form
    {
        private readonly TextBox textBox;

        public FormStop(string titel)
        {
            Text = string.IsNullOrEmpty(titel) ? "Stop" : titel;
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 200);

            textBox = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            var okBn = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var abbrBn = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(abbrBn);
            buttons.Controls.Add(okBn);
            Controls.Add(textBox);
            Controls.Add(new Label { Text = titel, Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(buttons);
            CancelButton = abbrBn;
        }

        /// <summary>Der eingegebene Text.</summary>
        public string StopText
        {
            get { return textBox.Text; }
        }
    }
}
