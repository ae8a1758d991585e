using System;
using System.IO;
using Vallalia.Config;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class VallaliaCfgTests
    {
        [Fact]
        public void SettingsAreReadWrittenAndReloadedWhenTheFileChanges()
        {
            var root = Path.Combine(Path.GetTempPath(), "vallalia-cfg-" + Guid.NewGuid());
            var programm = Path.Combine(root, "winhmd", "programm");
            Directory.CreateDirectory(programm);
            var file = Path.Combine(programm, "vallalia.cfg");
            File.WriteAllText(file, "[Einstellungen]\r\n; Kommentar\r\nMatchWjEnde=1\r\n\r\n[DBSERVER]\r\nServer=dbhost\r\n");
            try
            {
                var cfg = new VallaliaCfg(file, true);
                Assert.Equal(root, cfg.WinhmdParentDirectory);
                Assert.True(cfg.MatchWirtschaftsjahrEnde);
                Assert.Equal("dbhost", cfg.DbServerAddress);
                Assert.Equal(5433, cfg.DbServerPort);

                cfg.DbServerPort = 6000;
                Assert.False(cfg.IsOutOfDate);
                cfg.ArchivServerName = "archiv";
                var other = new VallaliaCfg(file, true);
                Assert.Equal(6000, other.DbServerPort);
                Assert.Equal("archiv", other.ArchivServerName);
                Assert.Contains("; Kommentar", File.ReadAllText(file));

                other.DbServerAddress = "neuerhost";
                Assert.True(cfg.IsOutOfDate);
                Assert.Equal("neuerhost", cfg.DbServerAddress);

                cfg.DbServerAddress = null;
                Assert.Null(new VallaliaCfg(file, true).DbServerAddress);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
