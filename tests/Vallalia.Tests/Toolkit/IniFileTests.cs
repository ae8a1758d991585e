using System;
using System.IO;
using System.Linq;
using Vallalia.Common.OsTools.Io;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class IniFileTests
    {
        [Fact]
        public void ValuesAreWrittenReadAndDeleted()
        {
            var file = Path.Combine(Path.GetTempPath(), "vallalia-ini-" + Guid.NewGuid() + ".ini");
            File.WriteAllText(file, "[Pfade]\r\nDaten = \"C:\\Vallalia\\Daten\"\r\n; Kommentar\r\n");
            try
            {
                var ini = new IniFile(file);
                ini.Write("Allgemein", "Anzahl", 3);
                ini.Write("Allgemein", "Stichtag", new DateTime(2024, 12, 31));
                ini.WriteOrDelete("Allgemein", "Debug", true);

                Assert.Equal(3, ini.Read("Allgemein", "Anzahl", 0));
                Assert.Equal(new DateTime(2024, 12, 31), ini.Read("Allgemein", "Stichtag", DateTime.MinValue));
                Assert.Equal(7, ini.Read("Allgemein", "Fehlt", 7));
                Assert.Equal(4, ini.IncrementInt("Allgemein", "Anzahl"));
                Assert.Equal(new[] { "Pfade", "Allgemein" }, ini.ListSections().ToArray());
                Assert.Equal("C:\\Vallalia\\Daten", ini.LoadSection("Pfade")["Daten"]);

                ini.WriteOrDelete("Allgemein", "Debug", false);
                Assert.False(ini.LoadSection("Allgemein").ContainsKey("Debug"));
                Assert.Equal("4", new IniFile(file).LoadSection("Allgemein")["Anzahl"]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
