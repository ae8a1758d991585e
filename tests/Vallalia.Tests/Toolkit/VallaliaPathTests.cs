using System.IO;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class VallaliaPathTests
    {
        [Fact]
        public void TempFileNamesDoNotClashAndAreDeleted()
        {
            string dir = Path.Combine(Path.GetTempPath(), "vallalia-path-" + System.Guid.NewGuid());
            try
            {
                string first = Vallalia.IO.Path.CreateTempFileName(dir, "Rechnung:1", "pdf");
                Assert.Equal(Path.Combine(dir, "Rechnung_1.pdf"), first);
                File.WriteAllText(first, "x");
                string second = Vallalia.IO.Path.CreateTempFileName(dir, "Rechnung:1", ".pdf");
                Assert.Equal(Path.Combine(dir, "Rechnung_1_1.pdf"), second);
                Assert.True(Vallalia.IO.Path.CheckReadAccess(first));
                Assert.True(Vallalia.IO.Path.TryDeleteFile(first));
                Assert.False(File.Exists(first));
                Assert.False(Vallalia.IO.Path.CheckReadAccess(first));
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
