/*
 * Moves files between this machine and the other end of a remote desktop session over a virtual
 * channel named "DirCopy", and shows remote file and folder dialogs that browse through that
 * channel. The constructor checks the license and performs a handshake, and it sets Connected only
 * when the other end answers Ok. Public operations do nothing while the manager is not connected.
 * Downloads send one TransferFileMessage per file and write each returned payload to a new temp
 * file. Uploads send a SaveFileMessage per file and stop at the first reply that is not Ok. Each
 * static helper creates a manager, runs one operation and closes the channel in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

using Vallalia.Common;
using Vallalia.DirectCopy.Messages;
using System.Windows.Forms;
using LoadForm = Vallalia.Kanzlei.Scan.LoadForm;

namespace Vallalia.DirectCopy {
    public class DirectCopyManager {
        /// <summary>
        /// Handle from Wts32Api.OpenChannel; IntPtr.Zero means no open channel, and CloseChannel
        /// resets it to that value.
        /// </summary>
        private IntPtr channel;
        /// <summary>
        /// True only after the handshake in Initialize received Commands.Ok; CloseChannel clears
        /// it.
        /// </summary>
        private bool connected = false;
        private string wmdrive;
        /// <summary>
        /// Parent for the dialogs, the progress form and error display; it is null when the
        /// single-argument constructor is used.
        /// </summary>
        private IWin32Window owner;

        public DirectCopyManager(string wmdrive) : this(null, wmdrive) {

        }

        public DirectCopyManager(IWin32Window owner, string wmdrive) {
            this.wmdrive = wmdrive;
            this.owner = owner;
            this.Initialize();
        }

        private void Initialize() {
            // A failed license check only writes a trace line and returns, so no channel is opened
            // and connected stays false; callers see an unavailable service.
            VallaliaLizenzEnum lizenzResult = VallaliaLizenz.CheckLizenz(5300, 110, wmdrive);

            if (lizenzResult != VallaliaLizenzEnum.LizenzInOrdnung) {
                Trace.WriteLine(String.Format("Lizenz '{0}' nicht in Ordnung für Direct.Copy", lizenzResult));
                return;
            }

            Trace.WriteLine("Direct.Copy: Initialize Channel...");
            this.channel = Wts32Api.OpenChannel("DirCopy");

            if (this.channel == IntPtr.Zero) {
                Trace.WriteLine("Direct.Copy: Cannot open Channel!");
                return;
            }

            //Channel auslesen
            Trace.WriteLine("Direct.Copy: Channel Open Clear Channel Buffer...");
            // Empties the channel buffer before the request, so the read below is not answered by
            // data left over from an earlier use.
            Wts32Api.ClearChannel(this.channel);

            Trace.WriteLine("Direct.Copy: ServiceAvailible Message...");
            if (!Wts32Api.WriteToChannel(this.channel, new CommandMessage(Commands.ServiceAvailible))) {
                Trace.WriteLine("Direct.Copy: Cannot send Message to Channel!");
                return;
            }
            // Waits with a timeout of 5000 for the reply; null means nothing usable arrived. After
            // every early return past the open, the handle stays set, so CloseChannel in the
            // static helpers still releases it.
            VirtualChannelMessage message = Wts32Api.ReadFromChannel(this.channel, 5000);
            if (message == null) {
                Trace.WriteLine("Direct.Copy: No or wrong Message Received!");
                return;
            }

            Trace.WriteLine(String.Format("Direct.Copy: Received Message {0}", message.GetType()));

            if (!(message is CommandMessage)) {
                Trace.WriteLine("Direct.Copy: Wrong Message Received!");
                return;
            }

            CommandMessage commandMessage = message as CommandMessage;

            if (commandMessage.Command != Commands.Ok) {
                Trace.WriteLine("Direct.Copy: Service not availible!");
                return;
            }

            this.connected = true;
        }

        public bool Connected {
            get { return this.connected; }
        }

        public IntPtr Channel {
            get { return channel; }
        }

        private void CloseChannel() {
            if (this.channel != IntPtr.Zero) {
                Wts32Api.CloseChannel(this.channel);
                this.channel = IntPtr.Zero;
            }
            this.connected = false;
        }

        public string GetDirectory(string title, string description, string selectedPath) {
            if(!this.connected)
                return null;

            // The dialog browses the remote side through this channel; a cancel or any result
            // other than OK returns null.
            using (RemoteFolderDialog dlg = new RemoteFolderDialog(this.channel, title, description, selectedPath)) {
                if (dlg.ShowDialog(owner) == DialogResult.OK) {
                    return dlg.SelectedPath;
                }
            }
            return null;
        }

        public List<RemoteFile> GetFiles(bool multiselect, string filter) {
            return this.GetFiles(multiselect, filter, string.Empty);
        }

        /// <summary>
        /// If the dialog is cancelled, remoteFiles stays empty, the progress form still appears
        /// briefly, and an empty list is returned.
        /// </summary>
        public List<RemoteFile> GetFiles(bool multiselect, string filter, string selectedPath) {
            if (!this.connected)
                return new List<RemoteFile>();
        
            List<string> remoteFiles = new List<string>();
            using (RemoteFileDialog dlg = new RemoteFileDialog(this.channel, true, selectedPath)) {
                if (!String.IsNullOrEmpty(filter)) {
                    dlg.Filter = filter;
                }
                dlg.Multiselect = multiselect;

                if (dlg.ShowDialog(owner) == DialogResult.OK) {
                    remoteFiles = dlg.Filenames;
                }
            }

            // The progress form stays visible while GetRemoteFiles copies synchronously; the form
            // and the status are both disposed when the method returns.
            using (LoadForm loadForm = new LoadForm()) {
                using (WorkerStatus status = new WorkerStatus(loadForm, loadForm, loadForm.ProgressBar)) {
                    loadForm.Show(owner);
                    return this.GetRemoteFiles(status, remoteFiles);
                }
            }
        }

        /// <summary>
        /// Fetches each remote path in order and returns one RemoteFile per successful transfer,
        /// pairing the bare remote file name with a local temp file that nothing here deletes. A
        /// failed write, an ErrorMessage (shown to the user), or a missing or unexpected reply
        /// skips only that file, so the result can be shorter than the input.
        /// </summary>
        public List<RemoteFile> GetRemoteFiles(WorkerStatus status, List<string> remoteFiles) {
            List<RemoteFile> localTempFiles = new List<RemoteFile>();
            if (remoteFiles.Count == 0)
                return localTempFiles;

            // Each file's share of 100 percent. With 4 files partValue is 25 and the bar shows 25,
            // 50, 75, 100, each set before that file is copied; a failed write skips count++, so
            // the next file shows the same value again.
            float partValue = 100f / remoteFiles.Count;
            int count = 1;
            TransferFileMessage msg;
            VirtualChannelMessage answer;
            foreach (string file in remoteFiles) {
                status.Text = String.Format("Kopiere Datei '{0}'...", System.IO.Path.GetFileName(file));
                status.ProgressValue = (int)(count * partValue);
                msg = new TransferFileMessage(file);

                if (!Wts32Api.WriteToChannel(this.channel, msg)) {
                    Trace.WriteLine("Direct.Copy: Cannot Write TransferFileMessage to Channel!");
                    continue;
                }

                // Replies to downloads get a 10000 timeout, while the handshake and upload replies
                // get 5000.
                answer = Wts32Api.ReadFromChannel(this.channel, 10000);
                if (answer is TransferFileMessage) {
                    msg = answer as TransferFileMessage;

                    // GetTempFileName creates an empty, uniquely named file, and WriteAllBytes
                    // then fills it with the received bytes.
                    string tmpFile = Path.GetTempFileName();
                    File.WriteAllBytes(tmpFile, msg.Binary);

                    localTempFiles.Add(new RemoteFile(Path.GetFileName(msg.Filename), tmpFile));
                }
                else if (answer is ErrorMessage) {
                    ExceptionHandler.Show(owner, (answer as ErrorMessage).Exception);
                }
                else {
                    Trace.WriteLine(String.Format("Direct.Copy: Get Wrong Message {0} from Channel", answer));
                }
                count++;
            }
            return localTempFiles;
        }

        /// <summary>
        /// Returns true only if every file was written and acknowledged with Commands.Ok; the first
        /// failure returns false, and files sent before it are not undone here. With an empty list
        /// partValue becomes infinity, but the loop never runs and the method returns true.
        /// </summary>
        public bool PutRemoteFiles(WorkerStatus status, List<RemoteFile> files) {
            float partValue = 100f / files.Count;

            int count = 1;
            
            foreach (RemoteFile file in files) {
                status.Text = String.Format("Kopiere Datei '{0}'...", System.IO.Path.GetFileName(file.Filename));
                status.ProgressValue = (int)(count * partValue);

                // Reads the whole local file into memory; the message names RemoteFilename as its
                // target on the other side.
                SaveFileMessage msg = new SaveFileMessage(file.RemoteFilename, File.ReadAllBytes(file.Filename));

                Trace.WriteLine(String.Format("Kopiere: {0} -> {1}", file.Filename, file.RemoteFilename));
                if (!Wts32Api.WriteToChannel(this.channel, msg)) {
                    Trace.WriteLine("Direct.Copy: Cannot Write SaveFileMessage to Channel!");
                    return false;
                }
                VirtualChannelMessage answer = Wts32Api.ReadFromChannel(this.channel, 5000);
                // Only an Ok command advances count and moves on; any other command, an
                // ErrorMessage, or a missing or unexpected reply ends the upload with false.
                if (answer is CommandMessage) {
                    if ((answer as CommandMessage).Command == Commands.Ok) {
                        count++;
                        continue;
                    }
                    else
                        return false;
                }
                else if (answer is ErrorMessage) {
                    ExceptionHandler.Show(owner, (answer as ErrorMessage).Exception);
                    return false;
                }
                else {
                    Trace.WriteLine(String.Format("Direct.Copy: Get Wrong Message {0} from Channel", answer));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Lets the user confirm or change the remote target in a dialog preset with
        /// file.RemoteFilename; cancelling returns false before anything is sent.
        /// </summary>
        private bool PutFile(string filter, RemoteFile file) {
            if (!this.connected)
                return false;

            String filename = null;
            using (RemoteFileDialog dlg = new RemoteFileDialog(this.channel, false, string.Empty)) {
                if (!String.IsNullOrEmpty(filter)) {
                    dlg.Filter = filter;
                }
                dlg.Multiselect = false;
                dlg.Filename = file.RemoteFilename;

                if (dlg.ShowDialog(owner) == DialogResult.OK) {
                    filename = dlg.Filename;
                }
                else
                    return false;
            }

            using (LoadForm loadForm = new LoadForm()) {
                using (WorkerStatus status = new WorkerStatus(loadForm, loadForm, loadForm.ProgressBar)) {
                    loadForm.Show(owner);

                    // Pairs the name chosen in the dialog with the original local path in a new
                    // RemoteFile, since RemoteFile offers no setters.
                    file = new RemoteFile(filename, file.Filename);

                    return this.PutRemoteFiles(status, new List<RemoteFile>(new RemoteFile[] { file }));
                }
            }
        }

        public static string GetRemoteDirectory(IWin32Window owner, string wmdrive, string title, string description) {
            return DirectCopyManager.GetRemoteDirectory(owner, wmdrive, title, description, string.Empty);
        }

        /// <summary>
        /// The constructor opens a fresh channel for this single call; the finally block closes it
        /// even if the dialog throws.
        /// </summary>
        public static string GetRemoteDirectory(IWin32Window owner, string wmdrive, string title, string description, string selectedPath) {
            DirectCopyManager man = new DirectCopyManager(owner, wmdrive);
            try {
                return man.GetDirectory(title, description, selectedPath);
            }
            finally {
                man.CloseChannel();
            }
        }

        public static List<RemoteFile> GetRemoteFiles(IWin32Window owner, string wmdrive, string filter) {
            return DirectCopyManager.GetRemoteFiles(owner, wmdrive, filter, string.Empty);
        }

        public static List<RemoteFile> GetRemoteFiles(IWin32Window owner, string wmdrive, string filter, string selectedPath) {
            DirectCopyManager man = new DirectCopyManager(owner, wmdrive);
            try {
                return man.GetFiles(true, filter, selectedPath);
            }
            finally {
                man.CloseChannel();
            }
        }

        public static RemoteFile GetRemoteFile(IWin32Window owner, string wmdrive, string filter) {
            return GetRemoteFile(owner, wmdrive, filter, string.Empty);
        }

        /// <summary>
        /// Uses single selection and returns the first copied file, or null when nothing was chosen
        /// or no transfer succeeded.
        /// </summary>
        public static RemoteFile GetRemoteFile(IWin32Window owner, string wmdrive, string filter, string selectedPath) {
            DirectCopyManager man = new DirectCopyManager(owner, wmdrive);
            List<RemoteFile> list;
            try {
                list = man.GetFiles(false, filter, selectedPath);
            }
            finally {
                man.CloseChannel();
            }
            if (list.Count > 0)
                return list[0];
            return null;
        }

        public static bool PutRemoteFile(IWin32Window owner, string wmdrive, string filter, RemoteFile file) {
            DirectCopyManager man = new DirectCopyManager(owner, wmdrive);
            try {
                return man.PutFile(filter, file);
            }
            finally {
                man.CloseChannel();
            }
        }

        /// <summary>
        /// Reports whether the license check, the channel open and the handshake all succeeded,
        /// then closes the channel at once.
        /// </summary>
        public static bool IsAvailible(IWin32Window owner, string wmdrive) {
            DirectCopyManager man = new DirectCopyManager(owner, wmdrive);
            try {
                return man.Connected;
            }
            finally {
                man.CloseChannel();
            }
        }
    }
}
