/*
 * Callbacks the service invokes on the client to report status text with a percentage and log
 * messages at three levels. Each is one-way, so the service does not wait for the client to handle
 * them.
 */
using System.ServiceModel;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Progress callback interface
    /// </summary>
    public interface IProgressCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnProgressChanged(string statusText, int progressPercent);

        [OperationContract(IsOneWay = true)]
        void LogInfo(string message);

        [OperationContract(IsOneWay = true)]
        void LogWarning(string message);

        [OperationContract(IsOneWay = true)]
        void LogError(string message);
    }
}
