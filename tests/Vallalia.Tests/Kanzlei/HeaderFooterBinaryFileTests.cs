using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using DrariRia;
using Vallalia.Kanzlei;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The header/footer file of 077's editor (HeaderFooterBinaryFile): a header/footer saved to a file is read back
    /// with its language texts; a file that holds a type of no header/footer is refused.
    /// </summary>
    public sealed class HeaderFooterBinaryFileTests
    {
        [Fact]
        public void AHeaderFooterIsReadBackAndAFileHoldingAnotherTypeIsRefused()
        {
            var hf = new HeaderFooter { Bezeichnung = "Briefkopf", Kenner = Guid.NewGuid(), ArchivKz = ArchivKennzeichnen.Kanzlei };
            hf.GetLanguage(new CultureInfo("de-DE"), true).BoxLeft = "links";
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".hbf");
            try
            {
                HeaderFooterBinaryFile.WriteFile(file, hf);
                HeaderFooter read = HeaderFooterBinaryFile.ReadFile(file);
                Assert.Equal("Briefkopf", read.Bezeichnung);
                Assert.Equal(hf.Kenner, read.Kenner);
                Assert.Equal("links", read.GetLanguage(new CultureInfo("de-DE"), false).BoxLeft);

                ForeignContentFile.Write(file, "HfBinFile", new Uri("http://example.invalid/"));
                Assert.Throws<SerializationException>(() => HeaderFooterBinaryFile.ReadFile(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
