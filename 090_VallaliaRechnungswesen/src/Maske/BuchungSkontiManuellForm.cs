// Aus den Aufrufern abgeleitet (BuchungUtils.ShowDialogSkontiManuell, aufgerufen mit F6 aus der
// BuchungMaskeControl): der erste Stand enthält die Klasse nicht. Der Dialog erfasst den Skonto der Buchung so,
// wie es auch der OP-Ausgleich tut (Zusatzbetrag SkontoRichtig mit Betrag, Skontokonto und Steuerschlüssel); die
// Berechnung der Folgebeträge macht danach der Aufrufer (CheckBerechnung).
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Dialog zur manuellen Erfassung des Skontos einer Buchung.
    /// </summary>
    internal class BuchungSkontiManuellForm : Form
    {
        private readonly IBuchungMaskeBaseManagement management;
        private readonly BuchungBilanz buchung;
        private readonly bool oposEb;
        private readonly TextBox betragTextBox;
        private readonly TextBox kontoTextBox;
        private readonly TextBox steuerschluesselTextBox;

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="management">Die Verwaltung der Buchungsmaske.</param>
        /// <param name="buchung">Die Buchung, deren Skonto erfasst wird.</param>
        /// <param name="oposEb">Gibt an, ob EB-Konten im OP-Kontext berücksichtigt werden.</param>
        internal BuchungSkontiManuellForm(IBuchungMaskeBaseManagement management, BuchungBilanz buchung, bool oposEb)
        {
            this.management = management ?? throw new ArgumentNullException("management");
            this.buchung = buchung ?? throw new ArgumentNullException("buchung");
            this.oposEb = oposEb;

            this.Text = "Skonto manuell";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(300, 150);

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, Padding = new Padding(6) };
            this.betragTextBox = new TextBox { Dock = DockStyle.Fill };
            this.kontoTextBox = new TextBox { Dock = DockStyle.Fill };
            this.steuerschluesselTextBox = new TextBox { Dock = DockStyle.Fill };
            table.Controls.Add(new Label { Text = "Skontobetrag", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(this.betragTextBox, 1, 0);
            table.Controls.Add(new Label { Text = "Skontokonto", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(this.kontoTextBox, 1, 1);
            table.Controls.Add(new Label { Text = "Steuerschlüssel", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            table.Controls.Add(this.steuerschluesselTextBox, 1, 2);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;

            this.Controls.Add(table);
            this.Controls.Add(buttons);

            // Ein vorhandener Skonto wird vorbelegt.
            var skonto = this.buchung.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoRichtig];
            if (skonto != null && !skonto.Geloescht)
            {
                this.betragTextBox.Text = skonto.Betrag.ToString("N2");
                if (skonto.KontoId > 0L)
                    this.kontoTextBox.Text = this.management.Management.GetDisplayKonto(skonto.KontoId, false);
                if (skonto.SteuerschluesselId > 0L)
                    this.steuerschluesselTextBox.Text = this.management.Management.GetDisplaySteuerschluessel(skonto.SteuerschluesselId, false,
                        this.buchung.Belegdatum, this.management.Management.Wirtschaftsjahr?.KontenplanId ?? 0L);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK && !this.Uebernehmen())
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Schreibt den erfassten Skonto in die Buchung; ein Betrag 0 entfernt den Skonto.
        /// </summary>
        private bool Uebernehmen()
        {
            var text = this.betragTextBox.Text.Trim();
            decimal betrag = decimal.Zero;
            if (text.Length > 0 && !decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out betrag))
            {
                MessageBox.Show(this, "Der Skontobetrag ist ungültig.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            if (betrag == decimal.Zero)
            {
                this.buchung.ZusatzBetraege.RemoveSkonto();
                return true;
            }

            var kontoId = 0L;
            if (this.kontoTextBox.Text.Trim().Length > 0)
            {
                kontoId = this.management.Management.FindIdKonto(this.kontoTextBox.Text.Trim(), false);
                if (kontoId <= 0L)
                {
                    MessageBox.Show(this, "Das Skontokonto wurde nicht gefunden.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            var stsId = 0L;
            if (this.steuerschluesselTextBox.Text.Trim().Length > 0)
            {
                if (!int.TryParse(this.steuerschluesselTextBox.Text.Trim(), out var stsNr) || (stsId = this.management.Management.FindIdSteuerschluessel(stsNr)) <= 0L)
                {
                    MessageBox.Show(this, "Der Steuerschlüssel wurde nicht gefunden.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }

            var skonto = this.buchung.ZusatzBetraege.GetOrCreateZusatz(BuchungBilZusatzBetraege.SkontoRichtig);
            skonto.Geloescht = false;
            skonto.KontoId = kontoId;
            skonto.SteuerschluesselId = stsId;
            skonto.Betrag = betrag;
            return true;
        }
    }
}
