using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Vallalia.Rechnungswesen.Xbrl;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The taxonomy names that the factory opens for an E-Bilanz version report that version, so the filing data type
    /// is found for them (each names class used to report a version name of its own).
    /// </summary>
    public sealed class XbrlNamesTests
    {
        [Fact]
        public void NamesOfAVersionReportThatVersion()
        {
            string laufwerk = Path.Combine(Path.GetTempPath(), "vallalia_xbrl_" + Guid.NewGuid().ToString("N"));
            XBRLNames names = XBRLNames.GetXbrlNames(laufwerk, EBilanzVersionen.E509R31);

            Assert.Equal(EBilanzVersionen.E509R31, names.Version);
            Assert.Equal("Bilanz_6.4", XBRLNames.GetElsterDatenart(names.Version));
        }

        /// <summary>
        /// The taxonomy file's creation date is written as its other dates are (dd.MM.yyyy); on a machine with
        /// English regional settings the file is still read and gives that date.
        /// </summary>
        [Fact]
        public void TaxonomyFileIsReadUnderEnglishRegionalSettings()
        {
            string laufwerk = WriteTaxonomy("de_xbrl_64.hbf", "<XBRL creationdate=\"31.12.2019\"><TAXO Category=\"gcd\" /></XBRL>");
            CultureInfo regional = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
                XBRLNames names = XBRLNames.GetXbrlNames(laufwerk, EBilanzVersionen.E509R31);

                Assert.Equal(new DateTime(2019, 12, 31), names.CreationDate);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = regional;
                Directory.Delete(laufwerk, true);
            }
        }

        /// <summary>
        /// Writes the taxonomy as the program's data directory holds it (de_xbrl*.hbf under WINHMD/DATEN/xbrl) and
        /// returns the drive root.
        /// </summary>
        private static string WriteTaxonomy(string fileName, string content)
        {
            string laufwerk = Path.Combine(Path.GetTempPath(), "vallalia_xbrl_" + Guid.NewGuid().ToString("N"));
            string dir = Path.Combine(laufwerk, "WINHMD", "DATEN", "xbrl");
            Directory.CreateDirectory(dir);
            string xml = Path.Combine(laufwerk, "taxonomie.xml");
            File.WriteAllText(xml, content);
            using (var file = new XbrlFile(Path.Combine(dir, fileName), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                file.Save(xml);
            return laufwerk;
        }
    }
}
