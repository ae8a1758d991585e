/*
 * WCF callback object the installer service calls into on this client; progress is handled by the
 * base class. A completion report is passed to a settable hook. A files-in-use query is answered
 * by the supplied dialog function, whose DialogResult is returned to the service as an int.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Callbacks run on WCF threads rather than the UI thread, one at a time, so the dialog
    /// function must marshal to the UI itself.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Single, IncludeExceptionDetailInFaults = true)]
    class InstallerCallback : ProgressCallback, IInstallerCallback
    {
        private readonly Func<BlockingProcessInfo[], DialogResult> showBlockingProcesses;

        internal InstallerCallback(ProgressChangedDelegate onProgress, Func<BlockingProcessInfo[], DialogResult> showBlockingProcesses)
            : base(onProgress)
        {
            this.showBlockingProcesses = showBlockingProcesses;
        }

        internal Action<bool, bool, bool, string> OnInstallComplete { get; set; }

        void IInstallerCallback.InstallComplete(bool success, bool cancelled, bool rebootNeeded, string error)
        {
            // With no hook set, for example after the client cleared it on first completion, the
            // report is dropped.
            OnInstallComplete?.Invoke(success, cancelled, rebootNeeded, error);
        }

        int IInstallerCallback.ShowFilesInUse(BlockingProcessInfo[] processes)
        {
            return (int)showBlockingProcesses(processes);
        }
    }
}
