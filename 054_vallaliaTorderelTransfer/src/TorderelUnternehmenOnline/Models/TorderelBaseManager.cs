using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    /// <summary>
    /// Fragt Status und Protokolleinträge eines DXSO-Jobs über einen TorderelCommunicator ab und meldet sich dazu
    /// zuerst an, solange noch kein Zugriffstoken da ist. Aus den Aufrufern geschrieben (ProtokollDialog,
    /// 090 TorderelExportDialog): nur die Mitglieder, die sie aufrufen.
    /// </summary>
    public class TorderelBaseManager : IDisposable
    {
        public TorderelBaseManager(TorderelCommunicator communicator)
        {
            Communicator = communicator ?? throw new ArgumentNullException(nameof(communicator));
        }

        public TorderelCommunicator Communicator { get; }

        public Vallalia.DxsoJobStatus GetStatus(IWin32Window owner, string clientId, string jobId)
        {
            EnsureAuthenticated(owner);
            return Communicator.GetDxsoStatus(clientId, jobId).Status;
        }

        public List<DxsoProtocolEntry> GetProtocolEntries(IWin32Window owner, string clientId, string jobId)
        {
            EnsureAuthenticated(owner);
            return Communicator.GetDxsoProtocolEntries(clientId, jobId);
        }

        private void EnsureAuthenticated(IWin32Window owner)
        {
            if (Communicator.Token == null)
            {
                Communicator.Authenticate(owner);
            }
        }

        public virtual void Dispose()
        {
            Communicator.Dispose();
        }
    }
}
