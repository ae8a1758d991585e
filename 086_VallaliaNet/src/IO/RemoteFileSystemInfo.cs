using System;
using System.IO;

namespace Vallalia.Net.IO
{
    /// <summary>
    /// A file or directory of the remote-desktop client as sent to the session.
    /// </summary>
    [Serializable]
    public class RemoteFileSystemInfo
    {
        public RemoteFileSystemInfo(FileSystemInfo info)
        {
            this.Name = info.Name;
            this.FullName = info.FullName;
            this.Attributes = info.Attributes;
            this.LastWriteTime = info.LastWriteTime;
            FileInfo file = info as FileInfo;
            this.Length = file != null ? file.Length : 0L;
        }

        public String Name { get; private set; }
        public String FullName { get; private set; }
        public FileAttributes Attributes { get; private set; }
        public DateTime LastWriteTime { get; private set; }
        public Int64 Length { get; private set; }

        public Boolean IsDirectory
        {
            get { return (this.Attributes & FileAttributes.Directory) == FileAttributes.Directory; }
        }
    }
}
