using System;

namespace Vallalia.DirectCopy {
    public class RemoteFile : IRemoteFile, Vallalia.Net.IRemoteFile {
        private string remoteFileName;
        private string fileName;

        public RemoteFile(String remoteFileName, string fileName) {
            this.remoteFileName = remoteFileName;
            this.fileName = fileName;
        }

        /// <summary>
        /// Dateiname auf dem remoten Server (nur dateiname ohne Path)
        /// </summary>
        public String RemoteFilename {
            get { return this.remoteFileName; }
        }

        /// <summary>
        /// Lokaler Dateiname
        /// </summary>
        public String Filename {
            get { return this.fileName; }
        }
    }
}
