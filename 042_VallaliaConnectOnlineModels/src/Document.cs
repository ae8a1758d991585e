using System.IO;

namespace Vallalia.ConnectOnline.Models
{
    /// <summary>
    /// A receipt file in the workspace. Written from its caller (DocumentsManager).
    /// </summary>
    public class Document
    {
        private FileInfo file;

        public Document(FileInfo file)
        {
            this.file = file;
        }

        /// <summary>File name with extension.</summary>
        public string Name
        {
            get { return file.Name; }
        }

        /// <summary>Full path of the file.</summary>
        public string FullName
        {
            get { return file.FullName; }
        }

        /// <summary>
        /// Moves the file to <paramref name="destFileName"/>; the document then stands for the file there.
        /// </summary>
        public void Move(string destFileName)
        {
            file.MoveTo(destFileName);
            file = new FileInfo(destFileName);
        }
    }
}
