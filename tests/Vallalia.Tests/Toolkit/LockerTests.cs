using System;
using System.IO;
using Vallalia.Common.OsTools.Io;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class LockerTests
    {
        [Fact]
        public void SecondHolderIsRefusedUntilTheFirstLetsGo()
        {
            var file = Path.Combine(Path.GetTempPath(), "vallalia-lock-" + Guid.NewGuid() + ".dat");
            var product = Guid.NewGuid();

            using (var first = new Locker(file, product, "Fibu", 5, "Maier"))
            {
                Assert.True(first.IsLocked);
                Assert.True(File.Exists(file + Locker.LockFileExtension));

                using (var second = new Locker(file, product, "Kanzlei", 6, "Schulze"))
                {
                    Assert.False(second.IsLocked);
                    Assert.Equal(5, second.SachbearbeiterNummer);
                    Assert.Equal("Maier", second.Sachbearbeiter);
                    Assert.Equal("Fibu", second.ProgramName);
                    Assert.Contains("von \"Maier\" (5)", second.LockedText);
                    Assert.Contains("mit \"Fibu\"", second.LockedText);
                }
            }

            Assert.False(File.Exists(file + Locker.LockFileExtension));
            using (var third = new Locker(file, product, "Kanzlei", 6, "Schulze"))
                Assert.True(third.IsLocked);
        }
    }
}
