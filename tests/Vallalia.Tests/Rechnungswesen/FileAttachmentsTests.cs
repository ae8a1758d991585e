using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// Attachments of a document: a zip is unpacked into temporary copies under their original names,
    /// and the recursive check opens each copy in turn (here a PDF without attachments of its own).
    /// </summary>
    public sealed class FileAttachmentsTests
    {
        [Fact]
        public void ZipIsUnpackedAndItsPdfCheckedRecursively()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fileatt_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string pdf = Path.Combine(dir, "a.pdf");
                using (var doc = new PdfSharp.Pdf.PdfDocument())
                {
                    doc.AddPage();
                    doc.Save(pdf);
                }
                string zip = Path.Combine(dir, "belege.zip");
                using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                    archive.CreateEntryFromFile(pdf, "rechnung.pdf");

                var root = new FileAttachments(zip);
                Assert.True(root.HasAttachments());
                Assert.Empty(root.Attachments);

                root.LoadAttachments(true, false);
                try
                {
                    var att = Assert.Single(root.Attachments);
                    Assert.Equal("rechnung.pdf", att.FileNameOriginal);
                    Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(att.File));
                    Assert.True(att.IsLoadedAttachments);
                    Assert.Empty(att.Attachments);
                    Assert.False(att.HasAttachments());
                    Assert.Single(root.GetFlatAttachments());
                    Assert.Throws<InvalidOperationException>(() => root.LoadAttachments(true, false));
                }
                finally
                {
                    root.DeleteLoadedAttachments(true);
                }
                Assert.False(File.Exists(root.Attachments.First().File));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
