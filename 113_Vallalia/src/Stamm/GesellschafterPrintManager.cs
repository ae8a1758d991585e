/*
 * Builds a printable C1 document listing, for each key date in a period, every selected partner's
 * share as numerator, denominator, percent and capital, followed by a summed row per date.
 * CreatePrintDocumentBeteiligungsliste first has CreateRenderTableBeteiligungsliste build the
 * table. Only when that table holds data does it create the document, set its margins and its
 * header from CreateHeaderBeteiligungsliste, and generate it. The class keeps no state between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.C1Preview;
using Vallalia.Common;

namespace Vallalia.Stamm
{
    [CLSCompliant(false)]
    public static class GesellschafterPrintManager
    {
        /// <returns>true, wenn ein Dokument erzeugt wurde, ansonsten false.</returns>
        public static bool CreatePrintDocumentBeteiligungsliste(uint mandNr, string mandName,
            GesellschafterCollection gesellschafter, DateTime beginn, DateTime ende,
            IEnumerable<int> printableGesellschafter, out C1PrintDocument doc)
        {
            // doc stays null whenever false is returned, so callers must check the result before
            // using doc.
            doc = null;
            RenderTable rt;
            // The table builder reports false when no selected partner has a share on any date in
            // the period; in that case no document is created at all.
            if (CreateRenderTableBeteiligungsliste(gesellschafter, beginn, ende, printableGesellschafter, out rt))
            {
                doc = new C1PrintDocument();
                doc.DocumentInfo.Title = "Gesellschafter-Beteiligungen";
                doc.DocumentInfo.Company = "vallalia-software ag";
                doc.DocumentInfo.Creator = "vallalia-software ag";
                doc.DocumentInfo.Producer = "vallalia-software ag";
                doc.DocumentInfo.Author = "vallalia-software ag";
                doc.PageLayout.PageSettings.LeftMargin = new Unit(15, UnitTypeEnum.Millimeter);
                doc.PageLayout.PageSettings.TopMargin = new Unit(10, UnitTypeEnum.Millimeter);
                doc.PageLayout.PageSettings.RightMargin = new Unit(10, UnitTypeEnum.Millimeter);
                doc.PageLayout.PageSettings.BottomMargin = new Unit(10, UnitTypeEnum.Millimeter);

                // The header text repeats the period and notes whether only selected partners are
                // printed.
                doc.PageLayout.PageHeader = CreateHeaderBeteiligungsliste(mandNr, mandName, beginn, ende, printableGesellschafter);

                doc.Body.Children.Add(rt);
                // Generate lays out the pages before returning, so the caller receives a finished
                // document.
                doc.Generate();

                return true;
            }

            return false;
        }

        static bool CreateRenderTableBeteiligungsliste(GesellschafterCollection gesellschafter, DateTime beginn, DateTime ende, 
            IEnumerable<int> printableGesellschafter, out RenderTable rt)
        {
            rt = null;
            List<int> printable = null;
            // These are the key dates the collection reports for the selected partners; each date
            // in the period becomes one block of rows.
            var dates = gesellschafter.GetBeteiligungDates(printableGesellschafter);
            bool hasData = false;
            bool first = false;
            int row = 0;

            // A null selection means every partner is printed; a given selection is copied into a
            // list so that Contains can be called once per partner and date.
            if (printableGesellschafter != null)
                printable = new List<int>(printableGesellschafter);

            //Wenn der Beginn außerhalb der letzten Daten liegt, dann wird das Entsprechende Datum eingefügt
            if ((beginn > DateTime.MinValue) && (!dates.Contains(beginn)))
            {
                // When a start date is set and is not itself a key date, it is placed at the front
                // of the list so that the table opens with the state on that day.
                if (dates.Count == 0)
                    dates.Add(beginn);
                else
                    dates.Insert(0, beginn);
            }

            for (int t = 0; t < dates.Count; t++)
            {
                // Only dates between beginn and ende, both inclusive, produce a block; the sums
                // are reset for each such date.
                if ((dates[t] >= beginn) && (dates[t] <= ende))
                {
                    long zaehlerSumme = 0;
                    long nennerSumme = 0;
                    decimal kapitalSumme = 0;
                    first = true;

                    foreach (var x in gesellschafter)
                    {
                        if ((printable == null) || (printable.Contains(x.Nummer)))
                        {
                            long zaehler;
                            long nenner;

                            // A partner for whom the collection reports no share on this date gets
                            // no row, and it adds nothing to the sums.
                            if (gesellschafter.GetBeteiligungByDate(x.Nummer, dates[t], out zaehler, out nenner))
                            {
                                hasData = true;

                                // The table is created lazily, at the first data row, so that it
                                // stays null when there is nothing to print. Row 0 holds the
                                // column titles, row 1 is a spacer, and data starts at row 2.
                                if (rt == null)
                                {
                                    System.Drawing.Font f = new System.Drawing.Font("Arial", 8);
                                    rt = new RenderTable();
                                    rt.Style.Font = f;
                                    rt.Width = Unit.Auto;
                                    rt.Height = Unit.Auto;
                                    rt.SplitHorzBehavior = SplitBehaviorEnum.Split;
                                    rt.SplitVertBehavior = SplitBehaviorEnum.Split;
                                    // The first two rows, the titles and the spacer, are repeated
                                    // at the top of every page the table spans.
                                    rt.RowGroups[0, 2].PageHeader = true;

                                    rt.Cells[row, 0].Text = "Datum";
                                    rt.Cols[0].Width = "20mm";
                                    rt.Cells[row, 1].Text = "Gesellschafter";
                                    rt.Cols[1].Width = "70mm";
                                    rt.Cells[row, 2].Text = "Zähler";
                                    rt.Cols[2].Width = "20mm";
                                    rt.Cols[2].Style.TextAlignHorz = AlignHorzEnum.Right;
                                    rt.Cells[row, 3].Text = "Nenner";
                                    rt.Cols[3].Width = "20mm";
                                    rt.Cols[3].Style.TextAlignHorz = AlignHorzEnum.Right;
                                    rt.Cells[row, 4].Text = "Prozent";
                                    rt.Cols[4].Width = "20mm";
                                    rt.Cols[4].Style.TextAlignHorz = AlignHorzEnum.Right;
                                    rt.Cells[row, 5].Text = "Kapital";
                                    rt.Cols[5].Width = "20mm";
                                    rt.Cols[5].Style.TextAlignHorz = AlignHorzEnum.Right;
                                    row++;

                                    rt.Cells[row, 0].Text = " ";
                                    row++;
                                }

                                // The date is written only in the first row of each block.
                                if (first)
                                {
                                    rt.Cells[row, 0].Text = dates[t].ToString("dd.MM.yyyy");
                                    first = false;
                                }

                                // Falls back to the partner number when both name parts are empty;
                                // a first name "Anna" with an empty surname prints as "Anna" after
                                // the trim.
                                if (!string.IsNullOrEmpty(x.Vorname) || !string.IsNullOrEmpty(x.Name))
                                    rt.Cells[row, 1].Text = (x.Vorname + " " + x.Name).Trim();
                                else
                                    rt.Cells[row, 1].Text = x.Nummer.ToString();

                                rt.Cells[row, 2].Text = zaehler.ToString("0");
                                rt.Cells[row, 3].Text = nenner.ToString("0");
                                // The percent cell stays empty when either part is zero. For
                                // example, 1/3 gives 100 / 3 and prints as 33.33333.
                                if ((zaehler != 0) && (nenner != 0))
                                    rt.Cells[row, 4].Text = ((double)(zaehler * 100) / nenner).ToString("##0.00000");
                                // Capital comes from the partner's own share entry for the date;
                                // if there is none, the cell stays empty and nothing is added to
                                // the capital sum.
                                var bet = x.GetBeteiligungByDate(dates[t]);
                                if (bet != null)
                                {
                                    rt.Cells[row, 5].Text = bet.Kapital.ToString("N0");
                                    kapitalSumme += bet.Kapital;
                                }

                                //Zählersumme, Nennersumme berechnen...
                                if (nennerSumme == 0)
                                {
                                    // The first fraction with a non-zero denominator seeds the
                                    // running sum as it stands.
                                    nennerSumme = nenner;
                                    zaehlerSumme = zaehler;
                                }
                                else if ((zaehler != 0) && (nenner != 0))
                                {
                                    // Both fractions are brought onto the value GetSCM returns for
                                    // the two denominators. With a running sum of 1/2 and a new
                                    // 1/3, and GetSCM returning 6, the factors are 3 and 2, giving
                                    // 3/6 + 2/6 = 5/6. The row's cells were already written, so
                                    // this scaling changes only the sum.
                                    long sumScm = VallaliaMath.GetSCM(nennerSumme, nenner);
                                    long faktor = sumScm / nennerSumme;
                                    nennerSumme = nennerSumme * faktor;
                                    zaehlerSumme = zaehlerSumme * faktor;
                                    faktor = sumScm / nenner;
                                    nenner = nenner * faktor;
                                    zaehler = zaehler * faktor;
                                    zaehlerSumme = zaehlerSumme + zaehler;
                                }

                                // Data rows may be split across a page break.
                                rt.Rows[row].CanSplit = true;
                                row++;
                            }
                        }
                    }

                    if ((zaehlerSumme != 0) && (nennerSumme != 0))
                    {
                        // The sum is reduced by GetGCD before printing. A total that does not
                        // reduce to equal numerator and denominator, such as 5/6, is not 100
                        // percent and has its percent shown in red; 6/6 reduces to 1/1 and stays
                        // black.
                        long ggt = VallaliaMath.GetGCD(zaehlerSumme, nennerSumme);
                        zaehlerSumme = zaehlerSumme / ggt;
                        nennerSumme = nennerSumme / ggt;
                        rt.Cells[row, 1].Text = "Summe";
                        rt.Cells[row, 2].Text = zaehlerSumme.ToString("0");
                        rt.Cells[row, 3].Text = nennerSumme.ToString("0");
                        rt.Cells[row, 4].Text = ((double)(zaehlerSumme * 100) / nennerSumme).ToString("##0.00000");
                        if ((zaehlerSumme - nennerSumme) != 0)
                            rt.Cells[row, 4].CellStyle.TextColor = Color.Red;
                        rt.Cells[row, 5].Text = kapitalSumme.ToString("N0");
                        rt.Rows[row].CanSplit = true;
                        row++;

                        // A blank spacer row separates each date block from the next one.
                        rt.Cells[row, 0].Text = " ";
                        rt.Rows[row].CanSplit = true;
                        row++;
                    }
                }
            }

            // hasData is true exactly when at least one data row was written, which is also when
            // rt is not null.
            return hasData;
        }

        static RenderObject CreateHeaderBeteiligungsliste(uint mandNr, string mandName,
            DateTime beginn, DateTime ende, IEnumerable<int> printableGesellschafter)
        {
            string str = string.Empty;
            // Any non-null selection, even an empty one, adds the suffix for selected partners.
            if (printableGesellschafter != null)
                str = " für ausgewählte Gesellschafter";

            // Two bold lines, the client and then the period, each followed by a blank line in the
            // default font.
            RenderArea ra = new RenderArea();
            Font f = new System.Drawing.Font("Arial", 8, FontStyle.Bold);
            ra.Children.Add(new RenderText(string.Format("Mandant: {0} {1}", mandNr, mandName), f));
            ra.Children.Add(new RenderText(" "));
            ra.Children.Add(new RenderText(string.Format("Übersicht der Gewinnverteilung vom {0:dd.MM.yyyy} bis zum {1:dd.MM.yyyy}", beginn, ende) +
                str, f));
            ra.Children.Add(new RenderText(" "));
            return ra;
        }
    }
}
