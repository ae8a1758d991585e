/*
 * Shows a login dialog that collects a Kanzlei number, user name and password and hands them to an
 * AuthManager. The AuthManager reports progress through two callbacks. When a callback arrives off
 * the UI thread, it is re-invoked on the UI thread before any control is touched. Progress
 * statuses update the status label, success closes the dialog with OK, and error statuses
 * re-enable the inputs. Update and maintenance cases open extra forms first. Proxy settings are
 * applied at construction and again after the proxy dialog closes.
 */
using System;
using AuthenticationStatusEnum = Vallalia.Portal.Connection.AuthenticationStatusEnum;
using AuthenticationStautsChanged = Vallalia.Portal.Connection.AuthenticationStautsChanged;
using PasswordResetDialog = Vallalia.Portal.Connection.PasswordResetDialog;
using UnderConstructionForm = Vallalia.Portal.Connection.UnderConstructionForm;
using UpdateForm = Vallalia.Portal.Connection.UpdateForm;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Portal.Connection.Properties;
using Vallalia.Portal.Proxy;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
	public sealed class NewAuthDialog : Form
	{
		private IContainer components;
		private Label welcomeLb;
		private PictureBox logoPB;
		private TextBox kanzleiTxt;
		private Label nameLb;
		private TextBox userTxt;
		private TextBox passwortTxt;
		private Label pwLb;
		private Label lblVersion;
		private Button proxyBn;
		private Button cancelBn;
		private Button loginBn;
		private Label statusLb;
		private LinkLabel pwResetLinkLabel;
		private ToolTip toolTip;

		public NewAuthDialog()
		{
			InitializeComponent();

			Font = SystemFonts.MessageBoxFont;
			BackColor = VallaliaColorTable.StammBackColor;
			LoadProxySettings.SetProxySettings();
			lblVersion.Text = Resources.Version + " " + ServerInformation.CURRENT_ASPCLIENT_VERSION;

			// Created here so that AuthenticationData and the Abort call in cancelBn_Click have an
			// instance before any login; loginBn_Click replaces it on each attempt.
			_auth = new AuthManager();
		}

		
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			CheckLogo();

			// Focus moves on past prefilled fields: with both Kanzlei and Mandant set, the first
			// call focuses userTxt and the next one moves it on to passwortTxt.
			if (kanzleiTxt.Text.Length > 0)  userTxt.Focus();
			if (userTxt.Text.Length > 0)     passwortTxt.Focus();

			CheckOs();
		}


		private void CheckOs()
		{
			if (OsInfo.Xp2003OrLower())
			{
				const string warningMessage = "Sie benutzen auf Ihrem System Windows XP / Server 2003 oder älter.\r\n" + 
					                          "Dies stellt ein Sicherheitsproblem dar.\r\n" + 
											  "Der vallalia.aspclient funktioniert möglicherweise nur noch eingeschränkt.\r\n" + 
											  "Wir möchten Sie bitten Ihr Betriebssystem zeitnah zu aktualisieren.";

				MessageBox.Show(this, warningMessage, "Wichtiger Betriebssystemhinweis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}


		/// <summary>
		/// Draws the caption for kanzleiTxt, which has no label control: "my" in red at x 13 and
		/// the rest in black at x 31, level with the text box at y 147.
		/// </summary>
		private void NewAuthDialog_Paint(object sender, PaintEventArgs e)
		{
			using (var font  = new Font("Tahoma", 8.25F, FontStyle.Bold))
			using (var brush = new SolidBrush(Color.Red))
			using (var black = new SolidBrush(Color.Black))
			{
				e.Graphics.DrawString("my", font, brush, 13, 150);
				e.Graphics.DrawString("Kanzlei Nummer", font, black, 31, 150);
			}
		}


		private void CheckLogo()
		{
			string appData    = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			// A custom logo under the roaming AppData folder takes precedence; without it the
			// embedded default logo is shown.
			string firmenFile = Path.Combine(Path.Combine(appData, @"vallalia\ASP.Client"), "firmlogo.png");

			if (File.Exists(firmenFile))
			{
				logoPB.Load(firmenFile);
			}
			else
			{
				logoPB.Image = Resources.Standardlogo;
			}
		}


		private AuthManager _auth;
		/// <summary>
		/// Reads from the AuthManager of the most recent attempt, so the caller should read it
		/// after the dialog returns OK.
		/// </summary>
		public AuthInfo AuthenticationData               { get { return _auth.AuthenticationData;    } }
		/// <summary>
		/// Write-only prefills, to be set before the dialog is shown so OnShown can choose the
		/// focused field.
		/// </summary>
		public string Kanzlei      { set { kanzleiTxt.Text = value; } }
		public string Mandant      { set { userTxt.Text = value;    } }

		private void proxyBn_Click(object sender, EventArgs e)
		{
			ProxySettings.ShowUserDialog(this);
			// Re-applied so the next login attempt uses whatever the user changed in the dialog.
			LoadProxySettings.SetProxySettings();
		}


		private void cancelBn_Click(object sender, EventArgs e)
		{
			_auth.Abort();
			DialogResult = DialogResult.Cancel;
		}


		private void loginBn_Click(object sender, EventArgs e)
		{
			// Whitespace-only input counts as empty, but the untrimmed text is what gets sent.
			if (kanzleiTxt.Text.Trim().Length <= 0 ||
				passwortTxt.Text.Trim().Length <= 0 ||
				userTxt.Text.Trim().Length <= 0)
			{
				statusLb.ForeColor = Color.Red;
				statusLb.Text = Resources.EnterLogin;
				return;
			}

			// Inputs stay locked until a FinishError or MaintenanceWork status, or a close, ends
			// the attempt.
			SetControls(false);
			_auth = new AuthManager();
			_auth.AuthenticateMandant(kanzleiTxt.Text, userTxt.Text, passwortTxt.Text, AuthenticationStatusChanged, UpdateCallback);
		}


		/// <summary>
		/// cancelBn is left enabled so a running request can still be aborted.
		/// </summary>
		private void SetControls(bool status)
		{
			loginBn.Enabled     = status;
			kanzleiTxt.Enabled  = status;
			passwortTxt.Enabled = status;
			userTxt.Enabled     = status;
			proxyBn.Enabled     = status;

			if (status)
			{
				passwortTxt.Text = "";
				passwortTxt.Focus();
			}
		}


		private void AuthenticationStatusChanged(AuthenticationStatusEnum status, string message)
		{
			// Drops callbacks that arrive after the form has closed.
			if (Disposing || IsDisposed)
				return;

			if (InvokeRequired)                                // Aufruf kommt aus dem Worker-Thread?
			{
				lock (_auth) { Invoke(new AuthenticationStautsChanged(AuthenticationStatusChanged), status, message); }  // Marshalling
				return;
			}

			switch (status)
			{
				case AuthenticationStatusEnum.QueryServer:
				{
					statusLb.ForeColor = Color.Black;
					statusLb.Text = message;
					return;
				}

				case AuthenticationStatusEnum.ReadResponse:

					statusLb.ForeColor = Color.Black;
					statusLb.Text = message;
					return;

				case AuthenticationStatusEnum.FinishLogin:
					
					// On a modal form this closes the dialog; the caller then reads
					// AuthenticationData.
					DialogResult = DialogResult.OK;
					return;

				case AuthenticationStatusEnum.FinishError:

					// Unlike the Error case, this only unlocks the inputs and leaves the status
					// label unchanged.
					SetControls(true);
					return;

				case AuthenticationStatusEnum.MaintenanceWork:

					statusLb.Text = string.Empty;
					using (var underConstruction = new UnderConstructionForm(message)) 
						underConstruction.ShowDialog();
					SetControls(true);
					return;

				case AuthenticationStatusEnum.Error:

					// The message prefix selects the update path. The setup location is fixed
					// here, whereas UpdateCallback receives it from the AuthManager.
					if (message.StartsWith("Ihr Programm ist"))
					{
						using (var updateForm = new UpdateForm("http://www.aspclient.example/beleg.master/setup/ASPClient.msi"))
						{
							if (updateForm.ShowDialog(this) == DialogResult.OK)
							{
								try
								{
									Process.Start(updateForm.SetupPath);
									Application.Exit();
								}
								catch (Exception ex)
								{
									Trace.TraceError(ex.ToString());
								}
							}
						}
					}
					else if (message == Resources.FailedToPortalConnect)
					{
						MessageBox.Show(Resources.FailedToPortalConnect, Resources.LogIn, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

					// Every Error message ends up in red in the status label, including after the
					// update or connection dialogs.
					statusLb.ForeColor = Color.Red;
					statusLb.Text = message;
					return;
			}
		}

		/// <summary>
		/// Runs on the UI thread just like AuthenticationStatusChanged. If the user declines the
		/// update, the method returns and leaves the controls as they are.
		/// </summary>
		private void UpdateCallback(string url)
		{
			if (InvokeRequired)
			{
				lock (_auth) { Invoke(new UpdateCallback(UpdateCallback), url); }  // Marshalling
				return;
			}

			using (var updateForm = new UpdateForm(url))
			{
				if (updateForm.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				try
				{
					// The setup is started before the application exits; if starting fails, the
					// error is only traced and the dialog stays open.
					Process.Start(updateForm.SetupPath);
					Application.Exit();
				}
				catch (Exception ex)
				{
					Trace.TraceError(ex.ToString());
				}
			}
		}
		
		private void pwResetLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			using (var pwr = new PasswordResetDialog(kanzleiTxt.Text, userTxt.Text))
				pwr.ShowDialog(this);
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// Frees the designer container, which owns the tooltip.
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(NewAuthDialog));
			welcomeLb = new Label();
			logoPB = new PictureBox();
			kanzleiTxt = new TextBox();
			nameLb = new Label();
			userTxt = new TextBox();
			passwortTxt = new TextBox();
			pwLb = new Label();
			lblVersion = new Label();
			proxyBn = new Button();
			cancelBn = new Button();
			loginBn = new Button();
			statusLb = new Label();
			pwResetLinkLabel = new LinkLabel();
			toolTip = new ToolTip(components);
			((ISupportInitialize)logoPB).BeginInit();
			SuspendLayout();

			welcomeLb.AutoSize = true;
			welcomeLb.Location = new Point(12, 107);
			welcomeLb.Name = "welcomeLb";
			welcomeLb.Size = new Size(119, 26);
			welcomeLb.TabIndex = 0;
			welcomeLb.Text = "Herzlich Willkommen,\r\nbitte melden Sie sich an";

			logoPB.BackColor = Color.White;
			logoPB.Dock = DockStyle.Top;
			logoPB.Location = new Point(0, 0);
			logoPB.Name = "logoPB";
			logoPB.Size = new Size(350, 100);
			logoPB.TabIndex = 1;
			logoPB.TabStop = false;

			kanzleiTxt.Location = new Point(134, 147);
			kanzleiTxt.MaxLength = 15;
			kanzleiTxt.Name = "kanzleiTxt";
			kanzleiTxt.Size = new Size(100, 21);
			kanzleiTxt.TabIndex = 4;

			nameLb.AutoSize = true;
			nameLb.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			nameLb.Location = new Point(12, 176);
			nameLb.Name = "nameLb";
			nameLb.Size = new Size(39, 13);
			nameLb.TabIndex = 5;
			nameLb.Text = "Name";

			userTxt.Location = new Point(134, 173);
			userTxt.Name = "userTxt";
			userTxt.Size = new Size(204, 21);
			userTxt.TabIndex = 6;

			passwortTxt.Location = new Point(134, 199);
			passwortTxt.Name = "passwortTxt";
			passwortTxt.PasswordChar = '*';
			passwortTxt.Size = new Size(204, 21);
			passwortTxt.TabIndex = 7;
			passwortTxt.UseSystemPasswordChar = true;

			pwLb.AutoSize = true;
			pwLb.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			pwLb.Location = new Point(12, 202);
			pwLb.Name = "pwLb";
			pwLb.Size = new Size(59, 13);
			pwLb.TabIndex = 8;
			pwLb.Text = "Passwort";

			lblVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lblVersion.ImeMode = ImeMode.NoControl;
			lblVersion.Location = new Point(13, 297);
			lblVersion.Name = "lblVersion";
			lblVersion.Size = new Size(92, 17);
			lblVersion.TabIndex = 12;
			lblVersion.Text = "Version";

			proxyBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			proxyBn.Image = Resources.server_connect;
			proxyBn.ImeMode = ImeMode.NoControl;
			proxyBn.Location = new Point(125, 292);
			proxyBn.Name = "proxyBn";
			proxyBn.Size = new Size(31, 23);
			proxyBn.TabIndex = 11;
			proxyBn.TextImageRelation = TextImageRelation.ImageAboveText;
			toolTip.SetToolTip(proxyBn, "Proxy-Einstellungen bearbeiten");
			proxyBn.UseVisualStyleBackColor = true;
			proxyBn.Click += proxyBn_Click;

			cancelBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelBn.DialogResult = DialogResult.Cancel;
			cancelBn.ImeMode = ImeMode.NoControl;
			cancelBn.Location = new Point(253, 292);
			cancelBn.Name = "cancelBn";
			cancelBn.Size = new Size(85, 23);
			cancelBn.TabIndex = 10;
			cancelBn.Text = "Abbrechen";
			cancelBn.UseVisualStyleBackColor = true;
			cancelBn.Click += cancelBn_Click;

			loginBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			loginBn.ImeMode = ImeMode.NoControl;
			loginBn.Location = new Point(162, 292);
			loginBn.Name = "loginBn";
			loginBn.Size = new Size(85, 23);
			loginBn.TabIndex = 9;
			loginBn.Text = "Anmelden";
			loginBn.UseVisualStyleBackColor = true;
			loginBn.Click += loginBn_Click;

			statusLb.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			statusLb.ForeColor = Color.Red;
			statusLb.ImeMode = ImeMode.NoControl;
			statusLb.Location = new Point(134, 239);
			statusLb.Name = "statusLb";
			statusLb.Size = new Size(204, 50);
			statusLb.TabIndex = 13;

			pwResetLinkLabel.AutoSize = true;
			pwResetLinkLabel.Location = new Point(234, 223);
			pwResetLinkLabel.Name = "pwResetLinkLabel";
			pwResetLinkLabel.Size = new Size(104, 13);
			pwResetLinkLabel.TabIndex = 14;
			pwResetLinkLabel.TabStop = true;
			pwResetLinkLabel.Text = "Passwort vergessen";
			pwResetLinkLabel.LinkClicked += pwResetLinkLabel_LinkClicked;

			AcceptButton = loginBn;
			AutoScaleMode = AutoScaleMode.Inherit;
			CancelButton = cancelBn;
			ClientSize = new Size(350, 326);
			Controls.Add(pwResetLinkLabel);
			Controls.Add(statusLb);
			Controls.Add(lblVersion);
			Controls.Add(proxyBn);
			Controls.Add(cancelBn);
			Controls.Add(loginBn);
			Controls.Add(pwLb);
			Controls.Add(passwortTxt);
			Controls.Add(userTxt);
			Controls.Add(nameLb);
			Controls.Add(kanzleiTxt);
			Controls.Add(logoPB);
			Controls.Add(welcomeLb);
			Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "NewAuthDialog";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Serveranmeldung";
			Paint += NewAuthDialog_Paint;
			((ISupportInitialize)logoPB).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
