/*
 * IInstallerCallback extends the progress callbacks with a files-in-use query that returns an int
 * and a one-way completion notice. IMsiInstallerService is a session contract derived from
 * IUpdateService. Its initiating call ResumeSession attaches to an existing session by id, then
 * StartInstall runs the install and one-way Bye ends the session.
 */
using System.ServiceModel;

namespace Vallalia.Deployment
{
    #region The installer callback interface
    /// <summary>
    /// Not really a service contract but used by other contracts as CallbackContract
    /// </summary>
    public interface IInstallerCallback : IProgressCallback
    {
        /// <summary>
        /// Not one-way, so the service waits for the client's reply before it goes on.
        /// </summary>
        [OperationContract]
        int ShowFilesInUse(BlockingProcessInfo[] processes);

        [OperationContract(IsOneWay = true)]
        void InstallComplete(bool success, bool cancelled, bool rebootNeeded, string error);
    }
    #endregion

    #region IMsiInstaller interface
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IInstallerCallback))]
    public interface IMsiInstallerService : IUpdateService
    {
        [OperationContract(IsInitiating = true)]
        UpdateSessionInfo ResumeSession(global::System.Guid sessionId, int clientProcessId, out string error);

        [OperationContract]
        bool StartInstall(out string error);

        [OperationContract(IsTerminating = true, IsOneWay = true)]
        void Bye();
    }
    #endregion
}
