using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.C1Preview;
using Vallalia.Bilanz.Auswertung;
using Xunit;

namespace Vallalia.Tests.Reports
{
    /// <summary>
    /// The balance evaluation tree (032 BilanzAuswertung): a balance report takes the positions of the requested
    /// areas, sub-positions included, in outline order; printed (NBilanzManager), a position taller than a page is split
    /// into parts, each closed by the sum of its accounts so far.
    /// </summary>
    public sealed class BilanzAuswertungTests
    {
        [Fact]
        public void RequestedAreasYieldTheirPositionsInOutlineOrder()
        {
            var auswertung = new BilanzAuswertung();
            var anlagen = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Anlagevermögen", BilanzBereich = BilanzBereich.Aktiva };
            var sachanlagen = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Sachanlagen", BilanzBereich = BilanzBereich.Aktiva };
            anlagen.AddPosition(sachanlagen);
            var erloese = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Umsatzerlöse", BilanzBereich = BilanzBereich.Ertrag };
            var kapital = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Eigenkapital", BilanzBereich = BilanzBereich.Passiva };
            auswertung.AddPositionRange(new[] { anlagen, erloese, kapital });

            Assert.Equal(new[] { anlagen, sachanlagen, kapital }, auswertung.GetBilanzBereich(BilanzBereich.Aktiva | BilanzBereich.Passiva));
            Assert.Same(anlagen, sachanlagen.ParentPosition);
            Assert.Null(kapital.ParentPosition);
        }

        [Fact]
        public void APositionThatStartsOnAFullPageSumsOnlyItsOwnAccounts()
        {
            // 300 positions leave no room for even the first of the 100 accounts on the A5 page
            List<string> summen = Drucke(300, 100).Where(z => !z.StartsWith("Übertrag")).ToList();

            Assert.Equal(10000m.ToString("N2"), summen.Last());
            Assert.All(summen, s => Assert.True(decimal.Parse(s) <= 10000m, s));
        }

        [Fact]
        public void TheCarryForwardOfAPositionOverSeveralPagesCountsEachAccountOnce()
        {
            List<string> zeilen = Drucke(0, 100);
            List<string> summen = zeilen.Where(z => !z.StartsWith("Übertrag")).ToList();

            Assert.True(summen.Count > 2);
            Assert.Equal(summen.Take(summen.Count - 1), zeilen.Where(z => z.StartsWith("Übertrag")).Select(z => z.Substring("Übertrag ".Length)));
        }

        /// <summary>Prints the given number of one-line positions of 1.00 and then one of as many accounts of 100.00 on an
        /// A5 landscape page; returns the split position's sums and the carry-forward lines, in print order.</summary>
        private static List<string> Drucke(int positionen, int konten)
        {
            var style = new AuswertungPositionStyle("Arial", 10f, FontStyle.Regular);
            var auswertung = new BilanzAuswertung { Zeitraeume = new List<Vallalia.Stamm.Zeitraum> { new Vallalia.Stamm.Zeitraum(1, new DateTime(2025, 1, 1), new DateTime(2025, 12, 31)) }, DefaultStyle = style };
            for (int i = 0; i < positionen; i++)
            {
                var position = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Position " + i, BilanzBereich = BilanzBereich.Aktiva, TextStyle = style, WertStyle = style };
                position.AddWerte(1, 1m);
                auswertung.AddPosition(position);
            }
            var forderungen = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Forderungen", BilanzBereich = BilanzBereich.Aktiva, TextStyle = style, WertStyle = style, IsLast = true };
            for (int k = 0; k < konten; k++)
            {
                var konto = new BilanzAuswertungPositionKonto(forderungen) { Konto = (ulong)(10000 + k), Bezeichnung = "Kunde " + k };
                konto[1] = 100m;
                forderungen.Konten.Add(konto);
            }
            forderungen.AddWerte(1, 100m * konten);
            auswertung.AddPosition(forderungen);

            var doc = new C1PrintDocument();
            doc.PageLayout.PageSettings.Height = new Unit(148, UnitTypeEnum.Mm);
            NBilanzManager.Render(new AuswertungsEinstellungen { AuswertungsTyp = Auswertung.BilanzGliederung, Verdichtungsform = AuswertungsVerdichtung.MitKontenausweis, Style = style, BilanzBereich = BilanzBereich.Aktiva }, auswertung, doc);

            var zeilen = new List<string>();
            foreach (RenderTable table in doc.Body.Children.OfType<RenderTable>())
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    string zeile = string.Join(" ", Enumerable.Range(0, table.Cols.Count).Select(c => table.Cells[r, c].Text).Where(t => !string.IsNullOrEmpty(t)));
                    if (zeile.StartsWith("Übertrag") || (zeile.Length > 0 && zeile.All(ch => char.IsDigit(ch) || ch == '.' || ch == ',')))
                        zeilen.Add(zeile);
                }
            return zeilen;
        }
    }
}
