using System.Diagnostics;
using Vallalia.Common;

namespace Vallalia.Deployment
{
    /// <summary>
    /// The update client's side of <see cref="IProgressCallback"/>: progress goes to the given
    /// handler, the service's log lines to the client's trace.
    /// </summary>
    class ProgressCallback : IProgressCallback
    {
        private readonly ProgressChangedDelegate onProgress;

        internal ProgressCallback(ProgressChangedDelegate onProgress)
        {
            this.onProgress = onProgress;
        }

        public void OnProgressChanged(string statusText, int progressPercent) =>
            onProgress?.Invoke(statusText, progressPercent);

        public void LogInfo(string message) => Trace.TraceInformation(message);

        public void LogWarning(string message) => Trace.TraceWarning(message);

        public void LogError(string message) => Trace.TraceError(message);
    }
}
