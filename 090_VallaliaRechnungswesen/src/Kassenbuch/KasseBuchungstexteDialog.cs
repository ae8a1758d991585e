using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Lists the last booking texts of the cash account up to the booking's date for the booking's
    /// counter account (F4 in TeilbuchungenDialog); OK hands the chosen text on as Buchungstext.
    /// </summary>
    internal class KasseBuchungstexteDialog : Form
    {
        private readonly KasseBaseManagement management;
        private readonly KassenBuchung buchung;
        private readonly ListView liste;
        private readonly Button ueberBn;

        public KasseBuchungstexteDialog(KasseBaseManagement management, KassenBuchung buchung)
        {
            if (management == null) throw new ArgumentNullException("management");
            if (buchung == null) throw new ArgumentNullException("buchung");
            this.management = management;
            this.buchung = buchung;

            Font = SystemFonts.MessageBoxFont;
            Text = "Auswahl Buchungstexte zu Konto";
            ClientSize = new Size(404, 262);
            MinimizeBox = MaximizeBox = ShowInTaskbar = ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;

            liste = new ListView { View = System.Windows.Forms.View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false,
                Location = new Point(12, 12), Size = new Size(380, 209),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            liste.Columns.Add("Datum", 80);
            liste.Columns.Add("Buchungstext", 280);
            liste.DoubleClick += ueberBn_Click;
            ueberBn = new Button { Text = "Übernehmen", Location = new Point(216, 227), Size = new Size(95, 23),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            ueberBn.Click += ueberBn_Click;
            var abbrBn = new Button { Text = "Abbrechen", Location = new Point(317, 227), Size = new Size(75, 23),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { liste, ueberBn, abbrBn });
            AcceptButton = ueberBn;
            CancelButton = abbrBn;
        }

        /// <summary>The chosen text, set when the dialog closes with OK.</summary>
        public string Buchungstext { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Cursor = Cursors.WaitCursor;
            try
            {
                Text = "Auswahl Buchungstexte zu Konto " + string.Join(" ", management.GetKontoFuerAnzeige(buchung.GegenkontoId));
                // At most 30 texts, as the booking mask's list of booking texts.
                List<KeyValuePair<DateTime, string>> texte = management.LoadKasseBuchungstexte(
                    management.Mandant.Id, buchung.GegenkontoId, buchung.Datum, 30);
                foreach (KeyValuePair<DateTime, string> text in texte)
                {
                    var item = new ListViewItem(new[] { text.Key.ToShortDateString(), text.Value }) { Tag = text.Value };
                    liste.Items.Add(item);
                }
                ueberBn.Enabled = texte.Count > 0;
                if (texte.Count > 0) liste.Items[0].Selected = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                Close();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ueberBn_Click(object sender, EventArgs e)
        {
            if (liste.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Keinen Buchungstext für die Übernahme ausgewählt.", "Keinen Buchungstext ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            Buchungstext = (string)liste.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
