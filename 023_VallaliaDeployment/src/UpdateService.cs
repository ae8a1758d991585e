using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Base of the update service and the installer service: logging to the host's log and to
    /// the calling client, progress reports to the client of the current call.
    /// </summary>
    public abstract class UpdateService
    {
        private readonly Action<string> logInfo;
        private readonly Action<string> logWarning;
        private readonly Action<string> logError;

        protected UpdateService(Action<string> logInfo, Action<string> logWarning, Action<string> logError)
        {
            this.logInfo = logInfo;
            this.logWarning = logWarning;
            this.logError = logError;
            ProcessId = Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// The id of the process that hosts the service.
        /// </summary>
        protected int ProcessId { get; }

        /// <summary>
        /// The callback channel of the client of the current call; null outside a call.
        /// </summary>
        protected T GetClient<T>() where T : class, IProgressCallback =>
            OperationContext.Current?.GetCallbackChannel<T>();

        protected void ReportProgress(string statusText, int progress) =>
            GetClient<IProgressCallback>()?.ReportProgress(statusText, progress);

        protected void LogInformation(string message, [CallerMemberName] string methodName = null) =>
            logInfo?.Invoke(Format(message, methodName));

        protected void LogInformation(IProgressCallback client, string message, string methodName)
        {
            LogInformation(message, methodName);
            client?.Log(TraceEventType.Information, message);
        }

        protected void LogWarning(string message, [CallerMemberName] string methodName = null) =>
            logWarning?.Invoke(Format(message, methodName));

        protected void LogWarning(IProgressCallback client, string message, string methodName)
        {
            LogWarning(message, methodName);
            client?.Log(TraceEventType.Warning, message);
        }

        protected void LogError(string message, [CallerMemberName] string methodName = null) =>
            logError?.Invoke(Format(message, methodName));

        protected void LogError(Exception exception, [CallerMemberName] string methodName = null) =>
            LogError(exception?.ToString(), methodName);

        protected void LogError(IProgressCallback client, string message, string methodName)
        {
            LogError(message, methodName);
            client?.Log(TraceEventType.Error, message);
        }

        private static string Format(string message, string methodName) =>
            string.IsNullOrEmpty(methodName) ? message : methodName + ": " + message;
    }
}
