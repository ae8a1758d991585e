using System;
using System.IO;

namespace Vallalia.Net.IO
{
    /// <summary>
    /// A drive of the remote-desktop client as sent to the session. Reading a drive that is not ready throws,
    /// as DriveInfo does.
    /// </summary>
    [Serializable]
    public class RemoteDriveInfo
    {
        public RemoteDriveInfo(DriveInfo drive)
        {
            this.Name = drive.Name;
            this.DriveType = drive.DriveType;
            this.VolumeLabel = drive.VolumeLabel;
            this.TotalSize = drive.TotalSize;
            this.AvailableFreeSpace = drive.AvailableFreeSpace;
        }

        public String Name { get; private set; }
        public DriveType DriveType { get; private set; }
        public String VolumeLabel { get; private set; }
        public Int64 TotalSize { get; private set; }
        public Int64 AvailableFreeSpace { get; private set; }
    }
}
