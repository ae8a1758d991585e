using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.C1Preview;
using Vallalia.Fibu.Clearing.DTAUS;
using Vallalia.Fibu.Clearing.Sepa;
using Vallalia.Stamm;

namespace Vallalia.Fibu.Clearing
{
    /// <summary>
    /// Shows the payments of an export run before anything is booked or written (written from the callers in DTAUSExport,
    /// SEPAExport and EdiFactExporter): OK goes on, Abbrechen stops the run. GetPrintDoc gives the journal of the run.
    /// </summary>
    internal class FormAnzeigeVerarbeitung : Form
    {
        private readonly IDTAUSExport export;
        private readonly bool buchen;
        private readonly List<IDTAUSBewegung> zahlungen;
        private readonly List<IDTAUSBewegung> bewegungen;
        private readonly string ausgabedatei;
        private readonly Mandant mandant;
        private readonly uint mandantennummer;
        private readonly Bank bank;

        /// <param name="buchen">the run books the payments into the client (shown in the window and the journal)</param>
        /// <param name="zahlungen">the payments as they go into the file (sorted and merged)</param>
        /// <param name="bewegungen">the movements of the caller, with their Ergebnis</param>
        /// <param name="dokumenteInsPortal">the files go to the portal (shown in the window)</param>
        internal FormAnzeigeVerarbeitung(IDTAUSExport export, bool buchen, IEnumerable<IDTAUSBewegung> zahlungen, IEnumerable<IDTAUSBewegung> bewegungen,
            string ausgabedatei, string vallaliaLw, uint mandantennummer, Mandant mandant, Bank bank, bool dokumenteInsPortal)
        {
            this.export = export;
            this.buchen = buchen;
            this.zahlungen = zahlungen.ToList();
            this.bewegungen = bewegungen.ToList();
            this.ausgabedatei = ausgabedatei;
            this.mandantennummer = mandantennummer;
            this.mandant = mandant;
            this.bank = bank;

            Text = "Verarbeitung " + (export.KennzeichenDTAUS == KennzeichenDTAUS.Lastschrift ? "Lastschriften" : "Überweisungen");
            Width = 900;
            Height = 500;
            StartPosition = FormStartPosition.CenterParent;

            var kopf = new Label { Dock = DockStyle.Top, Height = 60, Text = Kopfzeile() + Environment.NewLine + "Ausgabedatei: " + ausgabedatei +
                (buchen ? Environment.NewLine + "Die Zahlungen werden im Mandanten gebucht." : string.Empty) +
                (dokumenteInsPortal ? " Die Dateien werden ins Portal übertragen." : string.Empty) };
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            foreach (string spalte in Spalten)
                grid.Columns.Add(spalte, spalte);
            foreach (IDTAUSBewegung bew in this.bewegungen)
                grid.Rows.Add(Zeile(bew, bew.Ergebnis.ToString()));

            var unten = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var abbrechen = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            unten.Controls.Add(abbrechen);
            unten.Controls.Add(ok);
            unten.Controls.Add(new Label { AutoSize = true, Text = string.Format("{0} Zahlungen, Summe {1:#,##0.00}", this.zahlungen.Count, Summe) });
            AcceptButton = ok;
            CancelButton = abbrechen;

            Controls.Add(grid);
            Controls.Add(kopf);
            Controls.Add(unten);
        }

        private static readonly string[] Spalten = { "Personenkonto", "Empfänger", "Bankverbindung", "Beleg", "Verwendungszweck", "Betrag", "Ergebnis" };

        private decimal Summe => zahlungen.Sum(z => Math.Abs(z.Zahlbetrag));

        private string Kopfzeile()
        {
            string konto = export is ISEPAExport sepa ? "IBAN " + sepa.Iban + " BIC " + sepa.Bic : "Konto " + export.Konto + " BLZ " + export.Bankleitzahl;
            return "Mandant " + mandantennummer + (mandant != null ? " " + mandant.Name : string.Empty) + " - " + export.Kontoinhaber + ", " + konto +
                   (bank != null ? " (" + bank.Name + ")" : string.Empty);
        }

        private static string[] Zeile(IDTAUSBewegung bew, string ergebnis)
        {
            string verbindung = bew is ISEPABewegung sepa ? sepa.EmpfaengerIBAN + " " + sepa.EmpfaengerBIC : bew.EmpfaengerKto + " / " + bew.EmpfaengerBlz;
            return new[] { bew.PersonenKonto.ToString(), bew.EmpfaengerName, verbindung, bew.BelegNummer, bew.Verwendungszweck, bew.Zahlbetrag.ToString("#,##0.00"), ergebnis };
        }

        /// <summary>
        /// The journal of the run: the payments that go into the file, with their sum.
        /// </summary>
        internal C1PrintDocument GetPrintDoc()
        {
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            var doc = new C1PrintDocument();
            using (var fett = new Font("Tahoma", 10, FontStyle.Bold))
                doc.Body.Children.Add(new RenderText("Journal Zahlungsverkehr" + (buchen ? " (gebucht)" : string.Empty), fett));
            using (var schrift = new Font("Tahoma", 8, FontStyle.Regular))
            {
                doc.Body.Children.Add(new RenderText(Kopfzeile(), schrift));
                doc.Body.Children.Add(new RenderText("Ausgabedatei: " + ausgabedatei, schrift));
                var tabelle = new RenderTable();
                for (int c = 0; c < Spalten.Length - 1; c++)
                    tabelle.Cells[0, c].RenderObject = new RenderText(Spalten[c], schrift);
                int row = 1;
                foreach (IDTAUSBewegung bew in zahlungen)
                {
                    string[] zeile = Zeile(bew, null);
                    for (int c = 0; c < Spalten.Length - 1; c++)
                        tabelle.Cells[row, c].RenderObject = new RenderText(zeile[c], schrift);
                    row++;
                }
                tabelle.Cells[row, 0].RenderObject = new RenderText("Summe", schrift);
                tabelle.Cells[row, Spalten.Length - 2].RenderObject = new RenderText(Summe.ToString("#,##0.00"), schrift);
                doc.Body.Children.Add(tabelle);
            }
            doc.Generate();
            return doc;
        }
    }
}
