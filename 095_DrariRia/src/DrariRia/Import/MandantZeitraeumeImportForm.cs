using System;
using System.Globalization;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Stamm;

namespace DrariRia.Import
{
    /// <summary>
    /// Offers the periods of the client's predecessor-program client that can become its fiscal years (those
    /// <see cref="ZeitraumManager.ImportableZeitraum"/> accepts) and takes them over on OK through
    /// <see cref="ZeitraumManager.ImportZeitraeume"/>. Written from its caller EditMandantControl, which opens it when
    /// <see cref="ZeitraumManager.CheckZeitraeumeImport"/> finds such periods.
    /// </summary>
    internal class MandantZeitraeumeImportForm : PositionedForm
    {
        private readonly string laufwerk;
        private readonly Mandant mandant;
        private readonly ListView list;

        internal MandantZeitraeumeImportForm(string laufwerk, Mandant mandant)
        {
            this.laufwerk = laufwerk;
            this.mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Zeitraum", 80);
            list.Columns.Add("Beginn", 100);
            list.Columns.Add("Ende", 100);
            var okButton = new Button { Text = "Übernehmen", Width = 100 };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 100 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            var hinweis = new Label { Dock = DockStyle.Top, Height = 36, Padding = new Padding(6),
                Text = "Die folgenden Zeiträume des Vorprogramms können als Wirtschaftsjahre übernommen werden." };
            Controls.Add(list);
            Controls.Add(hinweis);
            Controls.Add(buttons);
            CancelButton = cancelButton;
            BackColor = VallaliaColorTable.StammBackColor;
            Text = string.Concat("Zeiträume übernehmen - ", mandant);
            Width = 420;
            Height = 320;
            FillList();
        }

        private void FillList()
        {
            using (var pool = new ManagerPool(laufwerk))
            {
                int vbMandNr = pool.GetManager<MandantManager>().FindAbgleichVbMandant(mandant.Id);
                if (vbMandNr <= 0)
                    return;
                foreach (Zeitraum zeitraum in ZeitraumManager.GetZeitraeume(laufwerk, (uint)vbMandNr))
                {
                    if (ZeitraumManager.ImportableZeitraum(pool, mandant, zeitraum))
                        list.Items.Add(new ListViewItem(new[] { zeitraum.Nummer.ToString(CultureInfo.CurrentCulture),
                            zeitraum.Beginn.ToShortDateString(), zeitraum.Ende.ToShortDateString() }));
                }
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (var pool = new ManagerPool(laufwerk))
                using (var vbPool = new VallaliaConnectionPool(laufwerk))
                    ZeitraumManager.ImportZeitraeume(mandant, pool, vbPool);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }
    }
}
