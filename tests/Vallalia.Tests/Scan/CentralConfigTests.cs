using System;
using System.IO;
using Vallalia.Kanzlei.Scan;
using Xunit;

namespace Vallalia.Tests.Scan
{
    public class CentralConfigTests
    {
        [Fact]
        public void CompanySectionWinsAndAnEmptyOneFallsBackToTheCentralScanDefaults()
        {
            var drive = Path.Combine(Path.GetTempPath(), "vallalia-scancfg-" + Guid.NewGuid());
            var ini = CentralConfig.GetIniName(drive);
            Directory.CreateDirectory(Path.GetDirectoryName(ini));
            try
            {
                File.WriteAllText(ini,
                    "[Central]\r\nResolution=300\r\nColorFormat=1\r\n\r\n" +
                    "[Firma7]\r\nColorFormat=2\r\n\r\n" +
                    "[Firma42]\r\nFileFormat=9\r\nResolution=abc\r\n");

                var firma = CentralConfig.Load(drive, 7);
                Assert.Equal(7, firma.FirmaId);
                Assert.Equal(ColorFormat.Farbig, firma.ColorFormat);
                Assert.Equal(CommonResolution.None, firma.Resolution);

                // Only invalid values for company 42: the central section is used and FirmaId goes back to 0.
                var central = CentralConfig.Load(drive, 42);
                Assert.Equal(0, central.FirmaId);
                Assert.Equal(CommonResolution.Dpi300, central.Resolution);
                Assert.Equal(ColorFormat.SchwarzWeiss, central.ColorFormat);
                Assert.Equal(FileFormat.None, central.FileFormat);

                Assert.Throws<ArgumentException>(() => CentralConfig.Load(null));
            }
            finally
            {
                Directory.Delete(drive, true);
            }
        }
    }
}
