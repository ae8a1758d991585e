using System;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Dialog of <see cref="VerknuepfungEditor"/> for the text of a link placeholder (Geschäftsführer, Gesellschafter,
    /// Sonstiges Verknüpfung): the text is parsed once per linked record, so it holds placeholders of the same group.
    /// The list offers them; a double click or "Einfügen" puts #Kürzel# at the caret.
    /// </summary>
    internal class VerknuepfungForm : Form
    {
        private readonly TextBox textBox;
        private readonly ListBox kuerzelList;

        internal VerknuepfungForm(string vallaliaLw, BausteinKuerzelCollection collection, string verknuepfung, BausteinKuerzelTyp typ)
        {
            Text = "Verknüpfung";
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(640, 420);

            textBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = verknuepfung ?? string.Empty };
            kuerzelList = new ListBox { Dock = DockStyle.Right, Width = 220 };
            // The placeholders of the link's own group, the link itself left out.
            if (collection != null)
            {
                foreach (BausteinKuerzelBase kuerzel in collection.Where(k => k.Typ.Kategorie == typ.Kategorie && k.Typ != typ).OrderBy(k => k.KuerzelName))
                    kuerzelList.Items.Add(kuerzel.KuerzelName);
            }
            kuerzelList.DoubleClick += (s, e) => Einfuegen();

            Button einfuegenBn = new Button { Text = "Einfügen", Dock = DockStyle.Left, Width = 100 };
            einfuegenBn.Click += (s, e) => Einfuegen();
            Button okBn = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right, Width = 100 };
            Button abbrechenBn = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right, Width = 100 };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(einfuegenBn);
            buttons.Controls.Add(okBn);
            buttons.Controls.Add(abbrechenBn);

            Controls.Add(textBox);
            Controls.Add(kuerzelList);
            Controls.Add(buttons);
            AcceptButton = okBn;
            CancelButton = abbrechenBn;
        }

        /// <summary>The edited text (the callers' spelling).</summary>
        public string Vernkuepfung
        {
            get { return textBox.Text; }
        }

        private void Einfuegen()
        {
            if (kuerzelList.SelectedItem == null) return;
            textBox.SelectedText = "#" + kuerzelList.SelectedItem + "#";
            textBox.Focus();
        }
    }
}
