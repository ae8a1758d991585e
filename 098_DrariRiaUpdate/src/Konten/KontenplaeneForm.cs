using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DrariRia.Update.Konten
{
    /// <summary>
    /// Choice of the charts of accounts in an account update file that are to be imported (MainForm before the import);
    /// preselected are the charts the drive holds the licence for.
    /// </summary>
    internal class KontenplaeneForm : Form
    {
        private readonly CheckedListBox planList;
        private readonly List<Data.Kontenplan> plaene;

        internal KontenplaeneForm(string laufwerk, KontenFileDatas fileDatas)
        {
            if (fileDatas == null)
                throw new ArgumentNullException(nameof(fileDatas));
            Text = "Kontenpläne aktualisieren";
            Font = SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(420, 360);
            plaene = fileDatas.Kontenplaene.Values.OrderBy(p => p.Nummer).ToList();
            planList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (Data.Kontenplan plan in plaene)
                planList.Items.Add(plan.Nummer + " - " + plan.Bezeichnung, plan.IsValidKontenplan(laufwerk));
            Button okBn = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button abbrechenBn = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(okBn);
            buttons.Controls.Add(abbrechenBn);
            Controls.Add(planList);
            Controls.Add(buttons);
            AcceptButton = okBn;
            CancelButton = abbrechenBn;
        }

        /// <summary>The numbers of the chosen charts of accounts.</summary>
        internal IEnumerable<long> Selected
        {
            get { return planList.CheckedIndices.Cast<int>().Select(i => plaene[i].Nummer).ToList(); }
        }
    }
}
