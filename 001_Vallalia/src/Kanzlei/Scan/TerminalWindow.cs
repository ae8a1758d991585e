/*
 * A form that hosts a remote desktop session. Connect checks Program.testValue and may offer
 * download or registration of the ActiveX control before it builds the window. The constructor
 * sizes the form and starts the yellowpages handler. The handler's callback tsConnect creates and
 * connects the control, then enables the keep-alive timer. Control events report status through
 * the same handler, a disconnect closes the form, and OnClosing tears down the session and the
 * handler before raising Disconnected.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

using AxMSTSCLib;

using Vallalia;
using Vallalia.Common;

using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

using Vallalia.Kanzlei.Scan.Portal.Connection;


namespace Vallalia.Kanzlei.Scan {
	public class TerminalWindow : Form {
		public event EventHandler Disconnected;
		public AxMsRdpClient2 rdp;
		private TerminalServer _server = null;
		private yellowpages _ypHandler = null;
		/// <summary>
		/// Session id delivered by the handler on success. Every later status, keep-alive and
		/// disconnect call uses it.
		/// </summary>
		private string _tsid;
		private AuthInfo _auth;
		/// <summary>
		/// Enabled only after the control's Connect call has been made without an exception.
		/// </summary>
		private Timer _timer;
		private IContainer components = null;
		

		/// <summary>
		/// res picks the size: 0 = 800 x 600, 1 = 1024 x 768, 2 = 1280 x 1024, 3 = 1600 x 1200, 4 =
		/// 1920 x 1200, 5 = primary monitor size. Any other value keeps the values set before the
		/// switch, which also replace the client size from InitializeComponent.
		/// </summary>
		public TerminalWindow(AuthInfo auth, TerminalServer server, int res) {
			InitializeComponent();
			// set default size 800 x 600 as fixed
			this.Width = 800;
			this.Height = 600;
			switch (res) {
				case 0: this.Height = 600; this.Width = 800; break;
				case 1: this.Width = 1024; this.Height = 768; break;
				case 2: this.Width = 1280; this.Height = 1024; break;
				case 3: this.Width = 1600; this.Height = 1200; break;
				case 4: this.Width = 1920; this.Height = 1200; break;
				case 5: this.Width = SystemInformation.PrimaryMonitorSize.Width;
						this.Height = SystemInformation.PrimaryMonitorSize.Height; break;
			}
			this._auth = auth;
			_server = server;
			_ypHandler = new yellowpages(_auth);
			// tsConnect may be called back from another thread, which is why that method marshals
			// itself with Invoke.
			_ypHandler.StartRInetd(_server, new rinetdStatus(tsConnect));
			this.Text = server.Description + " (" + server.TSName + ")";
			// refresh the yellow page server entry each minute
			_timer = new Timer();
			_timer.Interval = 60000;
			_timer.Tick += new EventHandler(_timer_Tick);
		}

		/// <summary>
		/// While connected, it waits for any handler task still running to finish before sending
		/// the keep-alive. If the control was never created, the form closes instead.
		/// </summary>
		void _timer_Tick(object sender, EventArgs e) {
			if (rdp != null) {
				if (rdp.Connected != 0) {
					if (_ypHandler.IsRunning) _ypHandler.Join();
					_ypHandler.KeepAlive(this._tsid);
				}
			} else {
				Close();
			}
		}
		
		/// <summary>
		/// Re-invokes itself on the UI thread when needed. On Ok, mes carries the session id; on
		/// Error, mes is shown to the user; other statuses are ignored.
		/// </summary>
		private void tsConnect(RequestStatus status, TerminalServer ts, string mes) {
			if (this.InvokeRequired) {
				this.Invoke(new rinetdStatus(tsConnect), new object[] { status, ts, mes  });
				return;
			}
			int port;
			switch (status) {
				case RequestStatus.Ok:
					_tsid = mes;
					port = 0;
					// Create the Terminal Services control dynamically and add it to the Form
					try {
						rdp = new AxMsRdpClient2();
						rdp.OnConnected += new EventHandler(rdp_OnConnected);
						rdp.OnConnecting += new EventHandler(rdp_OnConnecting);
						rdp.OnDisconnected += new IMsTscAxEvents_OnDisconnectedEventHandler(rdp_OnDisconnected);
						rdp.OnLoginComplete += new EventHandler(rdp_OnLoginComplete);

						this.Controls.Add(rdp);
						// A port string that does not parse leaves port at 0.
						Int32.TryParse(ts.Port, out port);
						// set the terminal server parameters
						rdp.Server = "www.rdp-gateway.example";
						rdp.AdvancedSettings3.RDPPort = port;
						rdp.AdvancedSettings3.ContainerHandledFullScreen = -1;
						rdp.AdvancedSettings3.DisplayConnectionBar = false;
						rdp.AdvancedSettings3.ConnectToServerConsole = false;
						rdp.AdvancedSettings.PluginDlls =
							"TPClnRDP.dll,WtsFtpClientDll.dll,vallalia.remotescan.client.dll,Vallalia.DirectCopyClient.dll";
						rdp.AdvancedSettings2.RedirectDrives = false;
						rdp.AdvancedSettings2.RedirectPrinters = true;
						rdp.AdvancedSettings2.RedirectPorts = false;
						rdp.AdvancedSettings2.RedirectSmartCards = false;
						
						rdp.ColorDepth = 16;
						rdp.Dock = DockStyle.Fill;
						rdp.Connect();
						rdp.Show();
						_timer.Enabled = true;
					} catch (Exception exc) {
						ExceptionHandler.Show(exc, "Bitte installieren und registrieren Sie den Remote Desktop Client!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						this.Close();
						
					}
					break;
				case RequestStatus.Error: // inform user about failure
					MessageBox.Show(mes);
					break;
			}
		}

		void rdp_OnLoginComplete(object sender, EventArgs e) {
			_ypHandler.ChangeStatus(_tsid, ConStatus.ServerConnected, rdp.UserName);
		}

		/// <summary>
		/// Closes through a 100 ms timer, so Close runs on a later message-loop tick after this
		/// control event has returned.
		/// </summary>
		void rdp_OnDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e) {
			Timer t = new Timer();
			t.Tick += new EventHandler(t_Tick);
			t.Interval = 100;
			t.Start();
		}

		/// <summary>
		/// Stopping the sender makes each of these timers fire only once.
		/// </summary>
		void t_Tick(object sender, EventArgs e) {
			((Timer)sender).Stop();
			this.Close();
		}

		void rdp_OnConnecting(object sender, EventArgs e) {
			_ypHandler.ChangeStatus(_tsid, ConStatus.Connectiing, "");
		}

		void rdp_OnConnected(object sender, EventArgs e) {
			_ypHandler.ChangeStatus(_tsid, ConStatus.Connected, "");
		}

		protected virtual void onDisconnected() {
			if(Disconnected != null) Disconnected(this, new EventArgs());
		}

		/// <summary>
		/// The order matters. The control is disconnected first, with errors ignored. The
		/// keep-alive timer stops next so no tick reaches the handler. The handler is then aborted,
		/// told to disconnect and joined before Disconnected is raised. Setting the handler to null
		/// makes a second close skip that block.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e) {
			base.OnClosing(e);
			try {
				// disconnect if connected
				if (rdp != null && rdp.Connected == 1) {
					rdp.Disconnect();
				}
			} catch { }
			_timer.Stop();
			// disconnect from the yellow pages server
			if (_ypHandler != null) {
				_ypHandler.Abort();
				_ypHandler.Diconnect(_tsid);
				_ypHandler.Join();
				_ypHandler = null;
			}
			onDisconnected();
		}

		#region auschecken

		/// <summary>
		/// Returns null unless the control tested Ok or was registered here. For DllNotFound,
		/// accepting the prompt opens a download page and restarts the application, and errors
		/// there are swallowed. Exceptions thrown while registering are not caught here.
		/// </summary>
		public static TerminalWindow Connect(IWin32Window owner, AuthInfo auth, TerminalServer server, int res) {
			TerminalWindow td = null;
			bool ok = true;
			if (Program.testValue != AxComponente.TestValue.Ok) {
				ok = false;
				switch (Program.testValue) {
					case AxComponente.TestValue.DllNotFound:
						if (DialogResult.Yes == MessageBox.Show(owner, "Bitte Installieren Sie den Terminal Server Client. Wollen Sie zum Download weitergeleitet werden?", "Terminal Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)) {
							try {
								Process.Start(@"http://www.microsoft.com/downloads/details.aspx?displaylang=de&FamilyID=80111F21-D48D-426E-96C2-08AA2BD23A49");
								MessageBox.Show(owner, "Der ASP.Client wird jetzt beendet. Bitte starten Sie den ASP.Client erneuert, wenn die Installation vom Temrinal Server Client beendet ist.", "Terminal Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
								Application.Restart();
							} catch { }						
						}
						break;
					case AxComponente.TestValue.DllNotRegistered:
						if( DialogResult.Yes == MessageBox.Show(owner,"Die Komponente für die Terminal Server Verbindung ist nicht registriert, soll diese registriert werden?", "Terminal Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)) {
							if (AxComponente.Register()) {
								MessageBox.Show(owner, "Die Komponente wurde erfolgreich registiert", "Terminal Server Verbindung");
								ok = true;
							} else {
								MessageBox.Show(owner, "Die Komponente konnte nicht registiert werden. Möglicherweise fehlen Ihnen die Rechte für diesen Vorgang.", "Terminal Server Verbindung");
							}
						}
						break;
				}
			}
			if(ok)
				 td = new TerminalWindow(auth, server, res);
			return td;
		}

		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			// rdp is created at runtime rather than through components, so it is disposed
			// separately.
			if (disposing && rdp != null) {
				rdp.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TerminalWindow));
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(790, 564);
			this.FormBorderStyle = FormBorderStyle.Fixed3D;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "TerminalWindow";
			this.Text = "Terminal Window";
			this.ResumeLayout(false);
		}

	}
}
