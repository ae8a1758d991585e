/*
 * WCF session contract whose service reports back through IProgressCallback. A client opens a
 * session with StartUpdateSession, optionally resuming one by GUID, then calls PrepareUpdate with
 * a size, then StartInstaller. It ends with one-way Bye, which may keep the session. Failures come
 * back as out error strings.
 */
using System;
using System.ServiceModel;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Service contract for client update and installation
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IProgressCallback))]
    public interface IAspUpdateService
    {
        [OperationContract(IsInitiating = true)]
        UpdateSessionInfo StartUpdateSession(int clientProcessId, Guid resumeSession, out string error);

        [OperationContract]
        bool PrepareUpdate(ref UpdateSessionInfo session, long size, out string error);

        [OperationContract]
        bool StartInstaller(Guid sessionId, out string error);

        [OperationContract(IsTerminating = true, IsOneWay = true)]
        void Bye(bool keepSession);
    }
}
