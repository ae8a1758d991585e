// Stand-in for the remote-desktop client ActiveX control (AxMSTSCLib.AxMsRdpClient2, the wrapper of the
// MSTSCLib client). There is no remote-desktop host or client here: the control keeps the settings the caller
// makes, and Connect reports the attempt (OnConnecting) and then the end of it (OnDisconnected), since no
// session can be opened. Nothing is drawn and no connection is made.
using System;
using System.Windows.Forms;

namespace AxMSTSCLib
{
    public class AxMsRdpClient2 : Control
    {
        /// <summary>The reason OnDisconnected reports when Connect could not open a session.</summary>
        public const int NoSessionReason = -1;
        /// <summary>The reason OnDisconnected reports after Disconnect.</summary>
        public const int LocalDisconnectReason = 0;

        private readonly MsRdpClientAdvancedSettings settings = new MsRdpClientAdvancedSettings();

        public event EventHandler OnConnecting;
        // No session is opened here, so these two are never raised.
        public event EventHandler OnConnected;
        public event EventHandler OnLoginComplete;
        public event IMsTscAxEvents_OnDisconnectedEventHandler OnDisconnected;

        public string Server { get; set; }
        public string UserName { get; set; }
        public int ColorDepth { get; set; }

        /// <summary>1 while connected, 0 otherwise.</summary>
        public short Connected { get; private set; }

        public MsRdpClientAdvancedSettings AdvancedSettings { get { return settings; } }
        public MsRdpClientAdvancedSettings AdvancedSettings2 { get { return settings; } }
        public MsRdpClientAdvancedSettings AdvancedSettings3 { get { return settings; } }

        public void Connect()
        {
            if (string.IsNullOrEmpty(Server))
                throw new InvalidOperationException("No server set.");
            OnConnecting?.Invoke(this, EventArgs.Empty);
            Connected = 0;
            OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(NoSessionReason));
        }

        public void Disconnect()
        {
            if (Connected == 0)
                return;
            Connected = 0;
            OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(LocalDisconnectReason));
        }

    }
}
