// Aus dem Aufrufer abgeleitet (BuchungUtils.ShowDialogAuswahlKontentyp): der erste Stand
// enthält die Klasse nicht. Nur was der Aufrufer nutzt: Auswahl des Kontentyps, Verrechnungskonto-Schalter,
// SelectedTyp und SelectedMultiVerrKto.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Dialog zur Auswahl des Kontentyps in der Buchungsmaske.
    /// </summary>
    internal class BuchungMaskeKontentypAuswahlForm : Form
    {
        private readonly ListBox typenListBox;
        private readonly CheckBox multiVerrKtoCheckBox;
        private readonly List<KontenTypen> typen;

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="kontentypen">Die wählbaren Kontentypen.</param>
        /// <param name="mitMultiMandanten">Gibt an, ob ein Verrechnungskonto (mandantenübergreifend) gewählt werden kann.</param>
        /// <param name="select">Der vorausgewählte Kontentyp.</param>
        internal BuchungMaskeKontentypAuswahlForm(IEnumerable<KontenTypen> kontentypen, bool mitMultiMandanten, KontenTypen? select)
        {
            this.typen = (kontentypen ?? Enumerable.Empty<KontenTypen>()).ToList();
            var converter = new DescriptiveEnumConverter(typeof(KontenTypen));

            this.Text = "Kontentyp auswählen";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(260, 200);

            this.typenListBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            foreach (var typ in this.typen)
                this.typenListBox.Items.Add(converter.ConvertToString(typ));
            if (this.typen.Count > 0)
                this.typenListBox.SelectedIndex = select.HasValue && this.typen.Contains(select.Value) ? this.typen.IndexOf(select.Value) : 0;
            this.typenListBox.DoubleClick += (s, e) => { if (this.typenListBox.SelectedIndex >= 0) { this.DialogResult = DialogResult.OK; } };

            this.multiVerrKtoCheckBox = new CheckBox { Dock = DockStyle.Bottom, Text = "Verrechnungskonto (mandantenübergreifend)", Visible = mitMultiMandanten };

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;

            this.Controls.Add(this.typenListBox);
            this.Controls.Add(this.multiVerrKtoCheckBox);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Der gewählte Kontentyp.
        /// </summary>
        internal KontenTypen SelectedTyp => this.typenListBox.SelectedIndex >= 0 ? this.typen[this.typenListBox.SelectedIndex] : KontenTypen.Sachkonto;

        /// <summary>
        /// Gibt an, ob ein Verrechnungskonto gewählt wurde.
        /// </summary>
        internal bool SelectedMultiVerrKto => this.multiVerrKtoCheckBox.Visible && this.multiVerrKtoCheckBox.Checked;

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Ohne Auswahl wird OK nicht angenommen.
            if (this.DialogResult == DialogResult.OK && this.typenListBox.SelectedIndex < 0)
                e.Cancel = true;
            base.OnFormClosing(e);
        }
    }
}
