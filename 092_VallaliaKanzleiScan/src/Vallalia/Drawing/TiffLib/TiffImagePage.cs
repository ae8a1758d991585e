using System.IO;
using BitMiracle.LibTiff.Classic;
using Vallalia.Kanzlei.Scan;

namespace Vallalia.Drawing.TiffLib
{
    /// <summary>
    /// One page of a TIFF file. The page of a single-page file is the file itself; a page of a
    /// multi-page file is copied, without recompressing, into a scan temp file when its name is read.
    /// </summary>
    internal sealed class TiffImagePage
    {
        private readonly TiffImageFile file;
        private readonly short index;
        private string fileName;

        internal TiffImagePage(TiffImageFile file, short index, bool isOnlyPage)
        {
            this.file = file;
            this.index = index;
            if (isOnlyPage)
                fileName = file.FileName;
        }

        public string FileName
        {
            get
            {
                if (fileName == null)
                    fileName = ExtractPage();
                return fileName;
            }
        }

        private string ExtractPage()
        {
            string destination = ScanTempFileManager.GetTempFilePath();
            using (var ss = new FileStream(file.FileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
            using (var source = Tiff.ClientOpen("source", "r", ss, new TiffStream()))
            using (var ds = new FileStream(destination, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            using (var dest = Tiff.ClientOpen("result", "w", ds, new TiffStream()))
            using (var errors = TiffExtensions.RegisterErrorHandler(dest))
            {
                if (!source.SetDirectory(index))
                    throw errors.GetLastError("SetDirectory");
                TiffExtensions.CopyTags(source, dest);
                TiffExtensions.CopyStrips(source, dest);
                if (!dest.WriteDirectory())
                    throw errors.GetLastError("WriteDirectory");
            }
            return destination;
        }
    }
}
