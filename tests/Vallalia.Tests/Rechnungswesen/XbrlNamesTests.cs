using System;
using System.IO;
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
    }
}
