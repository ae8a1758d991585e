/*
 * Exposes the Direct.Copy file transfer as a COM object, so a host that has only a window handle
 * can pick files on the far side of a remote session and receive local copies, or send a local
 * file back. Initialize must run first. It stores the handle and drive, checks the license, and
 * asks DirectCopyManager whether the service answers. The result of that check is the only thing
 * that unlocks the Get methods. Every call after that goes through a static DirectCopyManager
 * helper.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using Vallalia.Common;

namespace Vallalia.DirectCopy {
    /// <summary>
    /// COM Adapter für Direct.ServicesClient.dll
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ProgId("Vallalia.DirectCopy")]
    [Guid("FDEF6E9D-380E-429e-833C-5B80F9C0661B")]
    public class ComDirectCopy : IComDirectCopy{
        private WinHandle winHandle;
        private String wmdrive;
        /// <summary>
        /// Set only by Initialize; the GetFiles, GetFile, GetFilesEx and GetFileEx methods throw
        /// InvalidOperationException while it is false.
        /// </summary>
        bool initialized = false;

        public ComDirectCopy() {
            EnableVisualStyles();
        }

        /// <summary>
        /// SetCompatibleTextRenderingDefault throws InvalidOperationException once the process has
        /// created a window, as a COM host may already have done; swallowing it lets construction
        /// succeed.
        /// </summary>
        private void EnableVisualStyles() {
            try {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
            }
            catch (InvalidOperationException) { }
        }

        IRemoteFile[] IComDirectCopy.GetFiles() {
            if (!this.initialized)
                throw new InvalidOperationException("Direct.Copy konnte nicht erfolgreich initialisiert werden!");

            List<RemoteFile> files = DirectCopyManager.GetRemoteFiles(winHandle, wmdrive, string.Empty);
            return files.ToArray();
        }

        IRemoteFile IComDirectCopy.GetFile() {
            if (!this.initialized)
                throw new InvalidOperationException("Direct.Copy konnte nicht erfolgreich initialisiert werden!");

            return DirectCopyManager.GetRemoteFile(winHandle, wmdrive, String.Empty);
        }

        bool IComDirectCopy.Initialize(int HWnd, string wmdrive) {
            this.winHandle = new WinHandle(HWnd);
            this.wmdrive = wmdrive;

            VallaliaLizenzEnum lizenzResult = VallaliaLizenz.CheckLizenz(5300, 110, wmdrive);
            if (lizenzResult != VallaliaLizenzEnum.LizenzInOrdnung) {
                MessageBox.Show(winHandle, "Direct.Services Lizenz nicht vorhanden.", "Lizenzprüfung");
                return false;
            }

            // IsAvailible opens a channel, runs the handshake and closes the channel again, so
            // each later call connects afresh.
            this.initialized = DirectCopyManager.IsAvailible(winHandle, wmdrive);
            return this.initialized;
        }

        public IRemoteFile[] GetFilesEx(string filter) {
            if (!this.initialized)
                throw new InvalidOperationException("Direct.Copy konnte nicht erfolgreich initialisiert werden!");

            List<RemoteFile> files = DirectCopyManager.GetRemoteFiles(winHandle, wmdrive, filter);
            return files.ToArray();
        }

        public IRemoteFile GetFileEx(string filter) {
            if (!this.initialized)
                throw new InvalidOperationException("Direct.Copy konnte nicht erfolgreich initialisiert werden!");

            return DirectCopyManager.GetRemoteFile(winHandle, wmdrive, filter);
        }

        /// <summary>
        /// No initialized check here; the manager's PutFile returns false on its own when its new
        /// channel cannot connect. filename becomes the suggested remote name and fullpath the
        /// local file that is uploaded.
        /// </summary>
        public bool PutFile(string filter, string fullpath, string filename) {
            RemoteFile file = new RemoteFile(filename, fullpath);

            return DirectCopyManager.PutRemoteFile(winHandle, wmdrive, filter, file);
        }
    }
}
