using System;
using System.IO;
using Vallalia.Kanzlei.Scan;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The scan client's import of files (001 DocumentImport): a small image of an allowed resolution is
    /// copied beside an existing file of the same name; other resolutions are refused.
    /// </summary>
    public class DocumentImportTests
    {
        [Fact]
        public void ImportsAllowedResolutionUnderAFreeNameAndRefusesOthers()
        {
            var dir = Path.Combine(Path.GetTempPath(), "docimport-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var good = Save(Path.Combine(dir, "good.tif"), 300);
                var bad = Save(Path.Combine(dir, "bad.tif"), 72);
                var target = Path.Combine(dir, "stapel");
                Directory.CreateDirectory(target);
                File.WriteAllText(Path.Combine(target, "beleg.tif"), "schon da");

                Assert.True(DocumentImport.ImportAndConvertDocument(new FileInfo(good), Path.Combine(target, "beleg.tif"), false));
                Assert.True(File.Exists(Path.Combine(target, "beleg_1.tif")));
                Assert.Equal("schon da", File.ReadAllText(Path.Combine(target, "beleg.tif")));

                Assert.False(DocumentImport.ImportAndConvertDocument(new FileInfo(bad), Path.Combine(target, "other.tif"), false));
                Assert.False(File.Exists(Path.Combine(target, "other.tif")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>A one-pixel bilevel TIFF with the given resolution (libgdiplus writes no resolution).</summary>
        private static string Save(string path, int dpi)
        {
            var entries = new[,] { { 256, 3, 1 }, { 257, 3, 1 }, { 258, 3, 1 }, { 259, 3, 1 }, { 262, 3, 0 }, { 273, 4, 162 },
                                   { 278, 3, 1 }, { 279, 4, 1 }, { 282, 5, 146 }, { 283, 5, 154 }, { 296, 3, 2 } };
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[] { 0x49, 0x49, 42, 0 });
                w.Write(8);
                w.Write((short)11);
                for (var e = 0; e < 11; e++)
                {
                    w.Write((short)entries[e, 0]);
                    w.Write((short)entries[e, 1]);
                    w.Write(1);
                    w.Write(entries[e, 2]);
                }
                w.Write(0);
                w.Write(dpi); w.Write(1); w.Write(dpi); w.Write(1);
                w.Write((byte)0);
            }
            return path;
        }
    }
}
