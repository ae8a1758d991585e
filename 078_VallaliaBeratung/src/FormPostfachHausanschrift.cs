// Aus dem Aufrufer abgeleitet (Baustein.UsePostfach): fragt, ob die Postfach- oder die Hausanschrift gilt.
using System.Windows.Forms;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Fragt für eine Adresse mit Postfach, ob das Postfach oder die Hausanschrift verwendet wird, für diese oder für
    /// alle Adressen. Wird der Dialog nicht gezeigt oder geschlossen, bleibt die Hausanschrift dieser Adresse gewählt.
    /// </summary>
    internal class FormPostfachHausanschrift : Form
    {
        private UsePostfachTypes selected = UsePostfachTypes.Nein;

        public FormPostfachHausanschrift(string name)
        {
            Text = "Postfach oder Hausanschrift";
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            panel.Controls.Add(new Label { Text = "Welche Anschrift soll für \"" + name + "\" verwendet werden?", AutoSize = true });
            panel.Controls.Add(CreateButton("Postfach", UsePostfachTypes.Ja));
            panel.Controls.Add(CreateButton("Postfach für alle", UsePostfachTypes.JaAlle));
            panel.Controls.Add(CreateButton("Hausanschrift", UsePostfachTypes.Nein));
            panel.Controls.Add(CreateButton("Hausanschrift für alle", UsePostfachTypes.NeinAlle));
            Controls.Add(panel);
        }

        private Button CreateButton(string text, UsePostfachTypes typ)
        {
            var button = new Button { Text = text, AutoSize = true, DialogResult = DialogResult.OK };
            button.Click += (s, e) => selected = typ;
            return button;
        }

        /// <summary>Die gewählte Anschrift.</summary>
        public UsePostfachTypes Selected
        {
            get { return selected; }
        }
    }
}
