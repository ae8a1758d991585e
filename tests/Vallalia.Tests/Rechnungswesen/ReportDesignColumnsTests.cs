using System.Globalization;
using System.Linq;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// A report design's columns are stored as the report's column settings and built again from them when a report is
    /// loaded; removing a column renumbers the formulas that refer to the others.
    /// </summary>
    public sealed class ReportDesignColumnsTests
    {
        [Fact]
        public void ColumnsAreBuiltFromTheStoredSettings()
        {
            var design = new ReportFibu { FibuType = ReportFibuTypes.Kontenliste };
            design.AddColumn(ReportColumnType.KontoNr);
            var saldo = design.AddColumn(ReportColumnType.Saldo);
            saldo.Title = "Saldo; Vorjahr";
            saldo.TitleLanguages.Add("en-GB", "Balance");
            saldo.Time.Type = ReportTimeTypes.Year;
            saldo.Time.RangeYear = -1;
            saldo.Width = 30;
            var formel = design.AddColumn(ReportColumnType.Calculation);
            formel.Formula.Formula = "{1}*2";
            formel.Hidden = true;
            var text = design.AddColumn(ReportColumnType.FixText);
            text.FixText.Text = "EUR";
            text.FixText.RepeatInSum = true;
            design.CreateColumnSettings();
            design.CreateSeparatSettings();

            var loaded = new ReportFibu { ColumnSettings = design.ColumnSettings, SeparatSettings = design.SeparatSettings };
            loaded.ParseSeparatSettings();
            loaded.ParseColumnSettings();

            Assert.Equal(ReportFibuTypes.Kontenliste, loaded.FibuType);
            Assert.Equal(new[] { ReportColumnType.KontoNr, ReportColumnType.Saldo, ReportColumnType.Calculation, ReportColumnType.FixText },
                         loaded.Columns.Select(c => c.Type).ToArray());
            Assert.Equal("Saldo; Vorjahr", loaded.Columns[1].Title);
            Assert.Equal("Balance", loaded.Columns[1].GetTitle(new CultureInfo("en-GB")));
            Assert.Equal(ReportTimeTypes.Year, loaded.Columns[1].Time.Type);
            Assert.Equal(-1, loaded.Columns[1].Time.RangeYear);
            Assert.Equal(30u, loaded.Columns[1].Width);
            Assert.Equal(ReportAlignmentHorz.Right, loaded.Columns[1].AlignmentHorz);
            Assert.Equal("{1}*2", loaded.Columns[2].Formula.Formula);
            Assert.True(loaded.Columns[2].Hidden);
            Assert.Equal("EUR", loaded.Columns[3].FixText.GetText(null));
            Assert.True(loaded.Columns[3].FixText.RepeatInSum);
        }

        [Fact]
        public void RemovingAColumnRenumbersTheFormulas()
        {
            var design = new ReportBilanz { BilanzType = ReportBilanzTypes.Kontenliste };
            var eb = design.AddColumn(ReportColumnType.Eb);
            var soll = design.AddColumn(ReportColumnType.JvzSoll);
            var haben = design.AddColumn(ReportColumnType.JvzHaben);
            var formel = design.AddColumn(ReportColumnType.Calculation);
            formel.Formula.Formula = "{0}+{1}-{2}";

            Assert.True(design.RemoveColumn(soll));

            Assert.Equal(new[] { eb, haben, formel }, design.Columns.ToArray());
            Assert.Equal("{0}+0-{1}", formel.Formula.Formula);
        }

        [Fact]
        public void AFormulaReadsTheValuesOfTheColumnsItNames()
        {
            var design = new ReportFibu { FibuType = ReportFibuTypes.Kontenliste };
            design.AddColumn(ReportColumnType.KontoNr);
            design.AddColumn(ReportColumnType.Saldo);

            string formel = ReportFormulaParser.ParseFormula(design, "{1}*2+{7}", c => c.Type == ReportColumnType.Saldo ? "21" : "x");

            Assert.Equal("21*2+!Unbekannte Deklaration!", formel);
        }
    }
}
