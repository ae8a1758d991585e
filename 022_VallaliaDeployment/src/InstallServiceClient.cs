/*
 * Client that talks to an installer service over a local named pipe, resuming a session, starting
 * an install and then waiting for the service to report completion through a callback. The
 * constructor points the callback's completion hook at a private handler, which records the
 * outcome in the properties below and signals a manual-reset event. WaitForInstallCompletedAsync
 * polls that event on a pool thread until it is set, cancellation is requested or the client is
 * disposed. The outcome properties are assigned before the event is signalled, so they can be read
 * once the wait returns true.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Deployment
{
    class InstallServiceClient : ServiceClient<IMsiInstallerService, InstallerCallback>
    {
        private ManualResetEvent installReady;

        internal InstallServiceClient(ProgressChangedDelegate onProgress, Func<BlockingProcessInfo[], DialogResult> showBlockingProcesses)
            : base(new InstallerCallback(onProgress, showBlockingProcesses), "net.pipe://localhost/264246E5-7E4F-467E-BE81-47094EDB50D7")
        {
            installReady = new ManualResetEvent(false);
            CallbackInstance.OnInstallComplete = OnInstallComplete;
        }

        internal UpdateSessionInfo ResumeSession(Guid sessionId, out string error)
        {
            // Sends this client's process id along with the session id.
            return EnsureChannel().ResumeSession(sessionId, ProcessId, out error);
        }

        internal bool StartInstall(out string error)
        {
            return EnsureChannel().StartInstall(out error);
        }

        internal void Bye()
        {
            // A CommunicationException is swallowed, so Bye can be called even when the channel
            // has faulted or the service has gone.
            try
            {
                EnsureChannel().Bye();
            }
            catch (CommunicationException)
            { }
        }

        internal bool InstallCompleted { get; private set; }
        internal bool InstallSucceeded { get; private set; }
        internal bool RebootNeeded { get; private set; }
        internal bool Cancelled { get; private set; }
        internal string InstallError { get; private set; }

        private void OnInstallComplete(bool success, bool cancelled, bool rebootNeeded, string error)
        {
            // Clearing the hook makes any later completion callback a no-op, so the outcome is
            // recorded once.
            CallbackInstance.OnInstallComplete = null;
            InstallSucceeded = success;
            RebootNeeded = rebootNeeded;
            Cancelled = cancelled;
            InstallCompleted = true;
            InstallError = error;
            // Signalled last so a waiter never sees the properties before they are set.
            installReady.Set();
        }

        internal async Task<bool> WaitForInstallCompletedAsync(CancellationToken cancellationToken)
        {
            return await Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        // The field is copied because Dispose can null it at any time; null means
                        // disposed, and a dispose after the copy surfaces as
                        // ObjectDisposedException, both returning false.
                        var _ = installReady;
                        if (_ == null)
                            return false;
                        // Waiting 500 ms per pass means a cancellation is noticed within about
                        // half a second.
                        if (_.WaitOne(500))
                            return true;
                        if (cancellationToken.IsCancellationRequested)
                            return false;
                    }
                }
                catch (ObjectDisposedException)
                {
                    return false;
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (installReady != null)
            {
                installReady.Dispose();
                installReady = null;
            }
        }
    }
}
