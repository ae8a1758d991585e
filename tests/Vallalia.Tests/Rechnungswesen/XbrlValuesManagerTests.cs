using System;
using System.IO;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Xbrl;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The balance calculator asks the E-Bilanz values whether the report is an opening balance: a liquidation
    /// opening balance chosen as the statement type counts as one, an annual statement does not.
    /// </summary>
    public sealed class XbrlValuesManagerTests
    {
        private const string Taxonomie =
            "<XBRL><TAXO Category=\"gcd\">" +
            "<genInfo.report.id.statementType Level=\"1\">Bilanzart</genInfo.report.id.statementType>" +
            "<genInfo.report.id.statementType.statementType.E Level=\"2\">Jahresabschluss</genInfo.report.id.statementType.statementType.E>" +
            "<genInfo.report.id.statementType.statementType.EB Level=\"2\">Eröffnungsbilanz</genInfo.report.id.statementType.statementType.EB>" +
            "<genInfo.report.id.statementType.statementType.LAB Level=\"2\">Liquidationsanfangsbilanz</genInfo.report.id.statementType.statementType.LAB>" +
            "</TAXO></XBRL>";

        [Fact]
        public void LiquidationOpeningBalanceCountsAsOpeningBalance()
        {
            string laufwerk = Path.Combine(Path.GetTempPath(), "vallalia_xbrlvalues_" + Guid.NewGuid().ToString("N"));
            string dir = Path.Combine(laufwerk, "WINHMD", "DATEN", "xbrl");
            Directory.CreateDirectory(dir);
            try
            {
                string xml = Path.Combine(laufwerk, "taxo.xml");
                File.WriteAllText(xml, Taxonomie);
                using (var file = new XbrlFile(Path.Combine(dir, "de_xbrl_62.hbf"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                    file.Save(xml);
                XBRLNames names = XBRLNames.GetXbrlNames(laufwerk, EBilanzVersionen.E509R16);
                XBRLName bilanzart = names.GetXbrlKeyGcd(XbrlKeyGcd.Bilanzart);

                var values = new XbrlValues(names, XbrlPrograms.EBilanz, new DateTime(2024, 12, 31));
                var wert = new XbrlValues.XbrlValue(bilanzart, "genInfo.report.id.statementType.statementType.E");
                values.Values.Add(wert);
                Assert.False(XbrlValuesManager.IsEroeffnungsbilanzOrLiquiAnfangOrLiquiEroeffnung(values));

                wert.Wert = "genInfo.report.id.statementType.statementType.LAB";
                Assert.True(XbrlValuesManager.IsEroeffnungsbilanzOrLiquiAnfangOrLiquiEroeffnung(values));
            }
            finally
            {
                Directory.Delete(laufwerk, true);
            }
        }
    }
}
