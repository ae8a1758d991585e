using System;
using System.IO;
using Vallalia.ApplicationServices;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>Temporary copies of attachments: a copy is handed out again while the attachment is unchanged;
    /// once the attachment has a newer date the copy is dropped and its file deleted.</summary>
    public class TempAttachmentCollectionTests
    {
        [Fact]
        public void OutdatedCopyIsDroppedAndDeleted()
        {
            var anhang = new VorgangAttachment { Id = 7, Name = "brief.pdf", ErstelltAm = new DateTime(2026, 3, 1) };
            string file = Path.GetTempFileName();
            using (var copies = new TempAttachmentCollection())
            {
                copies.Add(new TempAttachment(anhang, file));

                var sameKey = new VorgangAttachment { Id = 7, Name = "brief.pdf", ErstelltAm = new DateTime(2026, 3, 1) };
                Assert.True(copies.TryGetAttachment(sameKey, out TempAttachment copy));
                Assert.Equal("brief.pdf", copy.Name);

                var newer = new VorgangAttachment { Id = 7, Name = "brief.pdf", ErstelltAm = new DateTime(2026, 3, 2) };
                Assert.False(copies.TryGetAttachment(newer, out copy));
                Assert.Null(copy);
                Assert.False(File.Exists(file));
            }
        }

        [Fact]
        public void DisposedCopyIsDroppedInsteadOfThrowing()
        {
            var anhang = new VorgangAttachment { Id = 8, Name = "bescheid.pdf", ErstelltAm = new DateTime(2026, 3, 1) };
            string file = Path.GetTempFileName();
            using (var copies = new TempAttachmentCollection())
            {
                var copy = new TempAttachment(anhang, file);
                copies.Add(copy);
                copy.Dispose();

                Assert.False(copies.TryGetAttachment(anhang, out TempAttachment _));
                GC.KeepAlive(copy);
            }
        }
    }
}
