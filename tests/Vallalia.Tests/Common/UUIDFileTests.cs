using System;
using System.IO;
using Vallalia.IO;
using Xunit;
using Path = System.IO.Path;

namespace Vallalia.Tests.Common
{
    public class UUIDFileTests
    {
        private static string NewParentFile()
        {
            var dir = Path.Combine(Path.GetTempPath(), "vallalia-uuid-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            var parent = Path.Combine(dir, "archiv.db");
            File.WriteAllText(parent, "daten");
            return parent;
        }

        [Fact]
        public void LoadOrCreateWritesANewCodeOnceAndReadsItBackLater()
        {
            var parent = NewParentFile();

            var created = UUIDFile.LoadOrCreate(parent);

            Assert.NotEqual(Guid.Empty, created);
            Assert.Equal(created, UUIDFile.LoadOrCreate(parent));
        }

        [Fact]
        public void CreateOnAFileWithoutCodeSetsTheCodeThatIsWritten()
        {
            var parent = NewParentFile();
            var file = new UUIDFile(parent);
            Assert.False(file.Exists);

            file.Create();

            Assert.True(file.Exists);
            Assert.Equal(new Guid(File.ReadAllText(parent + "." + UUIDFile.Extension)), file.UUID);
        }
    }
}
