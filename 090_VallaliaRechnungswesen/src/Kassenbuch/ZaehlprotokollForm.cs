/*
 * Records the end-of-day cash count for one register and date, and can print it or store it as a
 * final protocol document. When the form is shown, it computes the expected cash balance and loads
 * a working copy of the day's count into the embedded user control. Any change reported by that
 * control through SummeChanged enables saving and discarding. Saving first renders the final
 * document, which assigns the document id and start page to the working copy, and only then
 * persists the copy. A close with unsaved changes asks whether to save, discard or stay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.C1Preview;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Zeigt Formular für das Zählprotokoll am Ende des Tages.
    /// </summary>
    internal class ZaehlprotokollForm : Form
    {
        /// <summary>
        /// Supplies account, client and fiscal-year data, the running page counter, the print
        /// helpers and persistence; the constructor rejects null.
        /// </summary>
        private readonly KasseBaseManagement management;
        private readonly DateTime datum;
        /// <summary>
        /// Working copy of the count being edited; SetData replaces it, and Speichern passes it on
        /// for storage.
        /// </summary>
        private KassenBericht data;
        /// <summary>
        /// Becomes true only after a successful save and decides whether OnFormClosed reports OK.
        /// </summary>
        private bool gespeichert;
        /// <summary>
        /// Expected cash balance computed in OnShown; it is displayed only and plays no part in the
        /// printed totals.
        /// </summary>
        private decimal bestand;

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton speichernToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton1;
        private TextBox perTextBox;
        private Label label1;
        private TextBox kasseTextBox;
        private Label label3;
        private TextBox bestandTextBox;
        private Label label2;
        private Label label15;
        private ErrorProvider errorProvider1;
        private ToolStripButton verwerfenToolStripButton;
        private Vallalia.Common.Controls.Divider divider1;
        private ZaehlprotokollUserControl zaehlprotokollUserControl1;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="management">Verwaltung der Kasse.</param>
        /// <param name="datum">Datum des Zählprotokolls.</param>
        public ZaehlprotokollForm(KasseBaseManagement management, DateTime datum)
        {
            InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;

            this.management = management ??
                throw new ArgumentNullException(nameof(management));
            this.datum = datum;
            gespeichert = false;

            // The control reports every change of its total here, which is the only path that
            // enables save and discard.
            zaehlprotokollUserControl1.SummeChanged += ZaehlprotokollUserControl1_SummeChanged;

            // Both buttons start disabled, so an untouched form closes without the unsaved-data
            // prompt.
            speichernToolStripButton.Enabled = false;
            verwerfenToolStripButton.Enabled = false;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Repaints the form at once, so it is drawn before the balance is queried and the
            // count is loaded.
            Refresh();

            // For a date other than the management's current date, income and expenses are fetched
            // for that date; otherwise the running totals already held are used.
            if (management.Datum != datum)
            {
                decimal[] daten = management.GetKassenEinnahmenAusgabenInt(datum);
                // Element 0 is added and element 1 subtracted; with an opening balance of 1000,
                // daten[0] = 250 and daten[1] = 80, the balance is 1170.
                bestand = management.ZeitraumDaten.Anfangsbestand + daten[0] - daten[1];
            }
            else
            {
                bestand = management.ZeitraumDaten.Anfangsbestand + management.Einnahmen - management.Ausgaben;
            }

            kasseTextBox.Text = management.Kassenkonto.Kontonummer + " " + management.Kassenkonto.BezeichnungFibu;
            // The weekday and date follow the current culture, e.g. a full weekday name followed
            // by 05.03.2024.
            perTextBox.Text = datum.ToString("dddd dd.MM.yyyy");
            bestandTextBox.Text = bestand.ToString("#,###,##0.00");

            // Runs last, after the header fields are filled, and leaves both buttons disabled
            // because no change has been reported yet.
            SetData();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // Detaches the handler attached in the constructor.
            zaehlprotokollUserControl1.SummeChanged -= ZaehlprotokollUserControl1_SummeChanged;

            // The caller receives OK only when a save actually happened; a plain close leaves the
            // result unchanged.
            if (gespeichert)
            {
                DialogResult = DialogResult.OK;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // The enabled save button is the form's marker for unsaved changes, since it is
            // switched on by SummeChanged and off by save and discard.
            if (speichernToolStripButton.Enabled)
            {
                DialogResult result = MessageBox.Show(this,
                  "Beim Beenden gehen nicht gespeicherte Daten verloren!" +
                  "\n\nSollen diese Daten gespeichert werden?",
                  "Speichern Datensatz",
                  MessageBoxButtons.YesNoCancel,
                  MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    // A failed save (an error text on label15) keeps the form open, so the data is
                    // not lost; answering No closes without saving.
                    if (!Speichern())
                    {
                        e.Cancel = true;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // KeyPreview is set, so Escape reaches the form even when a child control has focus;
            // the close still passes through the unsaved-data prompt.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void ZaehlprotokollUserControl1_SummeChanged(decimal obj)
        {
            // The new total itself is not used; any change only marks the data as unsaved.
            speichernToolStripButton.Enabled = true;
            verwerfenToolStripButton.Enabled = true;
        }

        private void verwerfenToolStripButton_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(this,
                  "Sind Sie sicher, daß Sie alle Änderungen verwerfen möchten?",
                  "Verwerfen Änderungen",
                  MessageBoxButtons.YesNo,
                  MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                speichernToolStripButton.Enabled = false;
                verwerfenToolStripButton.Enabled = false;

                // Reloads the stored count, or a blank one, into a fresh copy, so every edit since
                // the last load is dropped.
                SetData();
            }
        }

        private void speicherrnToolStripButton_Click(object sender, EventArgs e)
        {
            // The form closes only after a successful save, and the save has already cleared the
            // unsaved marker, so no prompt appears.
            if (Speichern())
            {
                Close();
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Produces a preview or print only: no document is stored, and neither the page
            // counter nor the working copy changes.
            DruckZaehlprotokoll(false);
        }

        private bool Speichern()
        {
            // Any error text attached to label15 blocks the save and is shown as the message.
            if (!String.IsNullOrEmpty(errorProvider1.GetError(label15)))
            {
                MessageBox.Show(this,
                    errorProvider1.GetError(label15),
                    "Speichern Zählprotokoll",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

            // Must run before the save, because the final print writes DokumentId and Seite into
            // the working copy that is stored next.
            DruckZaehlprotokoll(true);

            // The page counter of the period is already saved inside DruckZaehlprotokoll, before
            // the report itself is stored.
            management.SaveKassenBerichtInt(data);

            speichernToolStripButton.Enabled = false;
            verwerfenToolStripButton.Enabled = false;
            // Besides marking the save, the buttons are disabled here so that the following Close
            // does not prompt again.
            gespeichert = true;

            return true;
        }

        private void SetData()
        {
            // A stored report is cloned so that edits leave the stored instance untouched until
            // Speichern stores the copy.
            if (management.TryGetKassenbericht(datum, out KassenBericht kb))
            {
                data = (KassenBericht)kb.Clone();
            }
            else
            {
                // No report exists for the date yet, so a blank one is created, keyed by client,
                // cash account, fiscal year and date.
                data = new KassenBericht
                {
                    MandantId = management.Mandant.Id,
                    KontoId = management.Kassenkonto.Id,
                    WirtschaftsjahrId = management.Wirtschaftsjahr.Id,
                    Datum = datum
                };
            }

            // Every load or discard hands the control a new object, so the control always edits
            // the current working copy.
            zaehlprotokollUserControl1.SetData(data);
        }

        /// <summary>
        /// Ausgabe des Zählprotokolls.
        /// </summary>
        /// <param name="endgueltig">Soll das Zählprotokoll endgültig ausgegeben werden.</param>
        private void DruckZaehlprotokoll(bool endgueltig)
        {
            // The wait cursor stays on until the document has been built; each branch below resets
            // it to Default.
            Cursor = Cursors.WaitCursor;

            String[] strHeaderArray = new String[] { "", "" };
            strHeaderArray[0] = String.Format("Zählprotokoll für Kasse {0} {1}", management.Kassenkonto.DisplayNummer, management.Kassenkonto.BezeichnungFibu);
            strHeaderArray[1] = "Ausdruck für den " + datum.ToShortDateString();

            // The management builds the page setup, the two header lines with client number and
            // name, and the footer, in that order.
            C1PrintDocument doc = management.InitDocument(false);
            management.HeaderDocument(doc, strHeaderArray, management.Mandant.Nummer.ToString() + " " + management.Mandant.Bezeichnung);
            management.FooterDocument(doc);

            //Zählprotokoll
            RenderTable body = new RenderTable(doc);
            DruckZaehlprotokollHeader(doc, body);
            DruckZaehlprotokollBody(body);
            //Add table to body
            doc.Body.Children.Add(body);
            // Generating lays out the pages, and only then are they available to be renumbered.
            doc.Generate();
            
            // Numbering continues from the period's page counter: with a counter of 12 and two
            // pages, the pages become 13 and 14.
            int nPage = management.ZeitraumDaten.Kassenbericht + 1;
            foreach (Page page in doc.Pages)
            {
                page.PageNo = nPage++;
            }
            
            if (endgueltig)
            {
                string name = "Zaehlprotokoll ";

                // A one-page result is named "Zaehlprotokoll Seite 13"; with two pages it becomes
                // "Zaehlprotokoll von Seite 13 bis Seite 14".
                if (doc.Pages[0].PageNo == doc.Pages[doc.Pages.Count - 1].PageNo)
                {
                    name += $"Seite {doc.Pages[0].PageNo}";
                }
                else
                {
                    name += $"von Seite {doc.Pages[0].PageNo} bis Seite {doc.Pages[doc.Pages.Count - 1].PageNo}";
                }

                // Stores the rendered document under that name and links its id to the working
                // copy.
                int dokId = management.CreateKassenDokumentInt(doc, name);
                data.DokumentId = dokId;

                // Advances the period counter to the last page, 14 in the example, and saves it,
                // so the next protocol starts at 15; Convert.ToInt16 throws above 32767.
                management.ZeitraumDaten.Kassenbericht = Convert.ToInt16(doc.Pages[doc.Pages.Count - 1].PageNo);
                management.SaveKasseZeitraumdatenInt();

                //Dokumentenseitennummer kann erst hinterher bekennt sein, wenn man wie hier, zwei Seiten quer am Stück ausdruckt.
                data.Seite = Convert.ToInt16(doc.Pages[0].PageNo);
                Cursor = Cursors.Default;
            }
            else
                {
                // For a non-final print, the cursor is reset before the modal print dialog opens;
                // the dialog is disposed when it closes.
                Cursor = Cursors.Default;
                using (DruckenForm f = new DruckenForm(doc, "Druck Zählprotokoll"))
                {
                    f.ShowDialog(this);
                }
            }
        }

        private void DruckZaehlprotokollHeader(C1PrintDocument doc, RenderTable body)
        {
            // Printable width is the page width minus both margins, truncated to a whole number.
            int nWidth = Convert.ToInt16(
                doc.PageLayout.PageSettings.Width.Value -
                doc.PageLayout.PageSettings.LeftMargin.Value -
                doc.PageLayout.PageSettings.RightMargin.Value);

            // Row 0 repeats as the column header on every page and gets a full border.
            body.RowGroups[0, 1].PageHeader = true;
            body.RowGroups[0, 1].Style.Borders.All = LineDef.Default;

            body.CellStyle.Spacing.All = "1mm";
            //1. Zeile - Kopf 
            body.Cols[0].Width = "70mm";
            management.BodyDocument(body, 0, 0, "Art", AlignHorzEnum.Left, false);
            body.Cols[1].Width = "20mm";
            management.BodyDocument(body, 0, 1, "Anzahl", AlignHorzEnum.Center, false);
            body.Cols[2].Width = "20mm";
            management.BodyDocument(body, 0, 2, " ", AlignHorzEnum.Center, false);
            body.Cols[3].Width = "20mm";
            management.BodyDocument(body, 0, 3, "Summe", AlignHorzEnum.Center, false);
            double d = 0;
            // Sums the widths of the columns present at this point, so the Bemerkung column
            // receives what is left of the printable width.
            for (int i = 0; i < body.Cols.Count; i++)
                {
                    d = d + body.Cols[i].Width.Value;
                }
            // With a printable width of 170 and fixed columns of 70 + 20 + 20 + 20 = 130,
            // Bemerkung gets 40mm.
            body.Cols[4].Width = (nWidth - d).ToString() + "mm";
            management.BodyDocument(body, 0, 4, "Bemerkung", AlignHorzEnum.Left, false);
        }

        private void DruckZaehlprotokollBody(RenderTable body)
        {
            // nRow is incremented before its first use, so the denominations start at row 2 and
            // row 1 stays empty below the header.
            int nRow = 1;
            decimal decSumme;
            decSumme = 0;
            //2. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Scheine 500 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Schein500.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Schein500 * 500).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            // The total is computed here from the counts in the working copy, independently of the
            // sum shown in the user control.
            decSumme += (Decimal)(data.Schein500 * 500);
            //3. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Scheine 200 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Schein200.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Schein200 * 200).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += (Decimal)(data.Schein200 * 200);
            //4. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Scheine 100 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Schein100.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Schein100 * 100).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += (Decimal)(data.Schein100 * 100);
            //5. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Scheine 50 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Schein50.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Schein50 * 50).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += (Decimal)(data.Schein50 * 50);
            //6. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Scheine 20 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Schein20.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Schein20 * 20).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += (Decimal)(data.Schein20 * 20);
            //7. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Scheine 10 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Schein10.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Schein10 * 10).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += (Decimal)(data.Schein10 * 10);
            //8. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Scheine 5 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Schein5.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Schein5 * 5).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += (Decimal)(data.Schein5 * 5);
            //9. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Münzen 2 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Muenze2.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Muenze2 * 2).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += (Decimal)(data.Muenze2 * 2);
            //10. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Münzen 1 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Muenze1.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            // The 1 € coin needs no multiplication, so its count is cast to int and shown as the
            // amount, e.g. 7 coins print as 7.00.
            management.BodyDocument(body, nRow, 3, ((int)data.Muenze1).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += (Decimal)(int)data.Muenze1;
            //11. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Münzen 0,50 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Muenze50.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Muenze50 * 0.5).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            // Fractional coins are multiplied as double and converted to decimal before adding; 3
            // coins of 0.50 € give 1.50.
            decSumme += Convert.ToDecimal(data.Muenze50 * 0.5);
            //12. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Münzen 0,20 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Muenze20.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Muenze20 * 0.2).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += Convert.ToDecimal(data.Muenze20 * 0.2);
            //13. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Münzen 0,10 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Muenze10.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Muenze10 * 0.1).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += Convert.ToDecimal(data.Muenze10 * 0.1);
            //14. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Münzen 0,05 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Muenze05.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Muenze05 * 0.05).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += Convert.ToDecimal(data.Muenze05 * 0.05);
            //15. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Münzen 0,02 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Muenze02.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Muenze02 * 0.02).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += Convert.ToDecimal(data.Muenze02 * 0.02);
            //16. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Anzahl Münzen 0,01 €", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, data.Muenze01.ToString("0"), AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, "Stück =", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, (data.Muenze01 * 0.01).ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            decSumme += Convert.ToDecimal(data.Muenze01 * 0.01);
            //17. Zeile 
            nRow++;
            management.BodyDocument(body, nRow, 0, "Summe Zählprotokoll", AlignHorzEnum.Left, false);
            management.BodyDocument(body, nRow, 1, " ", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 2, " ", AlignHorzEnum.Center, false);
            management.BodyDocument(body, nRow, 3, decSumme.ToString("#,###,##0.00"), AlignHorzEnum.Center, false);
            // The total row is framed with a full border, like the header row.
            body.RowGroups[nRow, 1].Style.Borders.All = LineDef.Default;

            // If label15 carries an error text, three empty rows are added, followed by that text.
            if (!String.IsNullOrEmpty(errorProvider1.GetError(label15)))
                {
                    for (int i = 0; i < 3; i++)
                    {
                        nRow++;
                        management.BodyDocument(body, nRow, 0, " ", AlignHorzEnum.Left, false);
                    }
                    nRow++;
                    management.BodyDocument(body, nRow, 0, errorProvider1.GetError(label15), AlignHorzEnum.Left, true);
                    // The error text row spans every column of the table, so a long message is not
                    // cut off at the first column.
                    body.Cells[nRow, 0].SpanCols = body.Cols.Count;
                }

        }

        /// <summary>
        /// Disposes the container that owns the ErrorProvider together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed dialog layout, connects the three toolbar buttons to their click
        /// handlers and sets KeyPreview for the Escape handling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolStrip1 = new ToolStrip();
            this.speichernToolStripButton = new ToolStripButton();
            this.verwerfenToolStripButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton1 = new ToolStripButton();
            this.label15 = new Label();
            this.bestandTextBox = new TextBox();
            this.label2 = new Label();
            this.perTextBox = new TextBox();
            this.label1 = new Label();
            this.kasseTextBox = new TextBox();
            this.label3 = new Label();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.zaehlprotokollUserControl1 = new ZaehlprotokollUserControl();
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize)this.errorProvider1).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.speichernToolStripButton,
                this.verwerfenToolStripButton,
                this.toolStripSeparator1,
                this.toolStripButton1});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(302, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // speichernToolStripButton
            // 
            this.speichernToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.speichernToolStripButton.Image = Images.doc_save;
            this.speichernToolStripButton.ImageTransparentColor = Color.Magenta;
            this.speichernToolStripButton.Name = "speichernToolStripButton";
            this.speichernToolStripButton.Size = new Size(23, 22);
            this.speichernToolStripButton.Text = "Speichern";
            this.speichernToolStripButton.Click += new EventHandler(this.speicherrnToolStripButton_Click);
            // 
            // verwerfenToolStripButton
            // 
            this.verwerfenToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.verwerfenToolStripButton.Image = Images.doc_delete;
            this.verwerfenToolStripButton.ImageTransparentColor = Color.Magenta;
            this.verwerfenToolStripButton.Name = "verwerfenToolStripButton";
            this.verwerfenToolStripButton.Size = new Size(23, 22);
            this.verwerfenToolStripButton.Text = "Änderungen verwerfen";
            this.verwerfenToolStripButton.Click += new EventHandler(this.verwerfenToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = Images.printer;
            this.toolStripButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new Size(23, 22);
            this.toolStripButton1.Text = "Druck Zählprotokoll";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(170, 83);
            this.label15.Margin = new Padding(0, 0, 3, 0);
            this.label15.Name = "label15";
            this.label15.Size = new Size(13, 13);
            this.label15.TabIndex = 13;
            this.label15.Text = "€";
            // 
            // bestandTextBox
            // 
            this.bestandTextBox.Location = new Point(104, 80);
            this.bestandTextBox.Margin = new Padding(3, 3, 0, 3);
            this.bestandTextBox.Name = "bestandTextBox";
            this.bestandTextBox.ReadOnly = true;
            this.bestandTextBox.Size = new Size(66, 20);
            this.bestandTextBox.TabIndex = 11;
            this.bestandTextBox.TabStop = false;
            this.bestandTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 83);
            this.label2.Name = "label2";
            this.label2.Size = new Size(80, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Kassenbestand";
            // 
            // perTextBox
            // 
            this.perTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.perTextBox.Location = new Point(104, 54);
            this.perTextBox.Name = "perTextBox";
            this.perTextBox.ReadOnly = true;
            this.perTextBox.Size = new Size(186, 20);
            this.perTextBox.TabIndex = 9;
            this.perTextBox.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 57);
            this.label1.Name = "label1";
            this.label1.Size = new Size(86, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Zählprotokoll per";
            // 
            // kasseTextBox
            // 
            this.kasseTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.kasseTextBox.Location = new Point(104, 28);
            this.kasseTextBox.Name = "kasseTextBox";
            this.kasseTextBox.ReadOnly = true;
            this.kasseTextBox.Size = new Size(186, 20);
            this.kasseTextBox.TabIndex = 7;
            this.kasseTextBox.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 31);
            this.label3.Name = "label3";
            this.label3.Size = new Size(69, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Kassenkonto";
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // divider1
            // 
            this.divider1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.divider1.Location = new Point(15, 106);
            this.divider1.Name = "divider1";
            this.divider1.Size = new Size(275, 1);
            this.divider1.TabIndex = 0;
            // 
            // zaehlprotokollUserControl1
            // 
            this.zaehlprotokollUserControl1.Location = new Point(15, 113);
            this.zaehlprotokollUserControl1.Name = "zaehlprotokollUserControl1";
            this.zaehlprotokollUserControl1.Size = new Size(275, 417);
            this.zaehlprotokollUserControl1.TabIndex = 14;
            // 
            // ZaehlprotokollForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(302, 542);
            this.Controls.Add(this.zaehlprotokollUserControl1);
            this.Controls.Add(this.divider1);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.bestandTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.perTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.kasseTextBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "ZaehlprotokollForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Zählprotokoll";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((ISupportInitialize)this.errorProvider1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
