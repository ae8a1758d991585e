using System;
using System.IO;
using Vallalia.Config;
using Xunit;

namespace Vallalia.Tests.Common
{
    public class VallaliaInstallConfigTests
    {
        [Fact]
        public void AMappedDriveGivenWithoutAFolderResolvesToTheRootOfItsShare()
        {
            var root = Path.Combine(Path.GetTempPath(), "vallalia-install-" + Guid.NewGuid());
            var config = new VallaliaInstallConfig(Path.Combine(root, "winhmd", "programm", "vallalia.cfg"));
            var mapping = config.DriveMappings.EnsureMapping('M');
            mapping.UNCPath = @"\\server\daten";
            mapping.ResolvedPath = Path.Combine(root, "daten");

            string unc;
            var resolved = config.ResolvePath("M:", out unc);

            Assert.Equal(Path.Combine(root, "daten"), resolved);
            Assert.Equal(@"\\server\daten", unc);
        }
    }
}
