/*
 * Describes a file to transfer: its path, its size read once at construction, a display name that
 * defaults to the file name, and an error list.
 */
using System.Collections.Generic;
using System.IO;

namespace Vallalia.Portal.Connection
{
    public class TransferDocumentBase
    {
        private readonly string filename;
        private string name;

        public TransferDocumentBase(string filename)
        {
            this.filename = filename;
            var fileInfo = new FileInfo(this.filename);
            // FileInfo.Length throws if the file is missing, and the size is not refreshed if the
            // file changes later.
            FileSize = fileInfo.Length;
            Error = new List<string>();
        }

        public string Filename
        {
            get
            {
                return filename;
            }
        }
        public long FileSize { get; }
        public string Name
        {
            get
            {
                // A name set to null or empty falls back to the file part of the path, e.g.
                // C:\in\a.pdf gives a.pdf.
                if(string.IsNullOrEmpty(name))
                {
                    name = Path.GetFileName(filename);
                }
                    
                return name;
            }
            set
            {
                name = value;
            }
        }
        public List<string> Error { get; }
    }


}
