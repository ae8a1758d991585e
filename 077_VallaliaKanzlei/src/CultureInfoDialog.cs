// Aus den Aufrufern abgeleitet (077 HeaderFooterControl, 095 DavonPositionenForm: Sprache der
// Texte wählen oder neu anlegen): der erste Stand enthält die Klasse nicht.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Dialog zur Auswahl einer Sprache (<see cref="CultureInfo"/>) aus einer Liste; mit dem Eintrag "Standard"
    /// (Ergebnis <c>null</c>) für die Texte ohne Sprachangabe, wenn er angeboten wird.
    /// </summary>
    public class CultureInfoDialog : Form
    {
        private readonly ListBox list;

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="cultures">Die angebotenen Sprachen.</param>
        /// <param name="selected">Die vorausgewählte Sprache, null für "Standard" bzw. keine.</param>
        /// <param name="showStandard">true bietet "Standard" (die Texte ohne Sprachangabe) an.</param>
        public CultureInfoDialog(IEnumerable<CultureInfo> cultures, CultureInfo selected, bool showStandard)
        {
            if (cultures == null)
                throw new ArgumentNullException(nameof(cultures));

            this.Text = "Sprache auswählen";
            this.Font = SystemFonts.MessageBoxFont;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 360);

            this.list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            this.list.Format += (s, e) => e.Value = e.ListItem is CultureInfo ci ? ci.DisplayName : "Standard";
            if (showStandard)
                this.list.Items.Add(string.Empty);
            foreach (CultureInfo culture in cultures)
            {
                this.list.Items.Add(culture);
                if (selected != null && culture.Name.Equals(selected.Name, StringComparison.OrdinalIgnoreCase))
                    this.list.SelectedItem = culture;
            }
            if (this.list.SelectedIndex < 0 && this.list.Items.Count > 0)
                this.list.SelectedIndex = 0;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var okButton = new Button { Text = "OK" };
            okButton.Click += (s, e) => this.Accept();
            this.list.DoubleClick += (s, e) => this.Accept();
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;

            this.Controls.Add(this.list);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Die gewählte Sprache; null für "Standard".
        /// </summary>
        public CultureInfo Selected => this.list.SelectedItem as CultureInfo;

        private void Accept()
        {
            // Nothing chosen is no answer: OK closes only with an entry selected.
            if (this.list.SelectedIndex < 0)
                return;
            this.DialogResult = DialogResult.OK;
        }
    }
}
