using System.Collections.Generic;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace Vallalia.Drawing.TiffLib
{
    /// <summary>
    /// The pages of a TIFF file, read with LibTiff; a file that LibTiff cannot open has no pages.
    /// </summary>
    internal sealed class TiffImageFile
    {
        public TiffImageFile(string fileName)
        {
            FileName = fileName;
            var pages = new List<TiffImagePage>();
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
            using (var tiff = Tiff.ClientOpen("source", "r", stream, new TiffStream()))
            {
                int count = tiff == null ? 0 : tiff.NumberOfDirectories();
                for (short i = 0; i < count; i++)
                    pages.Add(new TiffImagePage(this, i, count == 1));
            }
            Pages = pages;
        }

        public string FileName { get; }

        public IReadOnlyList<TiffImagePage> Pages { get; }
    }
}
