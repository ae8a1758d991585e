using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Vallalia.Common.Reporting;
using Xunit;

namespace Vallalia.Tests.UiLibs
{
    public class ReportSectionParseTests
    {
        public class Posten
        {
            public string Text { get; set; }
            public decimal Betrag { get; set; }
            public bool Storno { get; set; }
        }

        [Fact]
        public void SectionPlaceholdersRowsAndTotalsAreFilledFromData()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var daten = new List<Posten>
                {
                    new Posten { Text = "Miete & Nebenkosten", Betrag = 1200.5m },
                    new Posten { Text = "Strom", Betrag = 99.5m, Storno = true },
                };
                var kopf = new DataKeyValueParseProvider();
                kopf.SetValue("mandant", "Müller <GmbH>");

                // The same steps as XamlTableReportSection.Render: loop and footer are cut out of the
                // template, the rows are parsed with one model provider each, the totals with the list provider.
                string template = "<Table>%mandant%<!-- %dataloop% --><Row>%Text% %Betrag:N2%" +
                                  "%!IF Storno% (storniert)%!ENDIF%</Row><!-- %endloop% -->" +
                                  "<!-- %startfooter% --><Row>Summe %Betrag:N2:sum% aus %Betrag::count%</Row><!-- %endfooter% --></Table>";
                string row = ValueParser.ParseDataLoop(ref template);
                string footer = ValueParser.ParseTableFooter(ref template);
                var parser = new ValueParser(kopf, new DataListParseProvider<Posten>(daten));

                Assert.Equal("<Table>Müller &lt;GmbH&gt;</Table>", parser.Parse(template));
                Assert.Equal("<Row>Miete &amp; Nebenkosten 1.200,50</Row>",
                    parser.Parse(row, 0, new DataModelParseProvider<Posten>(daten[0])));
                Assert.Equal("<Row>Strom 99,50 (storniert)</Row>",
                    parser.Parse(row, 1, new DataModelParseProvider<Posten>(daten[1])));
                Assert.Equal("<Row>Summe 1.300,00 aus 2</Row>", parser.Parse(footer));
                // Unknown placeholders stay in the text for a later provider.
                Assert.Equal("%unbekannt%", parser.Parse("%unbekannt%"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EachIfBlockTakesItsOwnElsePart()
        {
            var parser = new ValueParser();
            var posten = new DataModelParseProvider<Posten>(new Posten { Text = "Strom", Storno = false });

            Assert.Equal("offen, gebucht",
                parser.Parse("%!IF Storno%storniert%!ELSE%offen%!ENDIF%, %!IF Storno%entfernt%!ELSE%gebucht%!ENDIF%", 0, posten));
        }
    }
}
