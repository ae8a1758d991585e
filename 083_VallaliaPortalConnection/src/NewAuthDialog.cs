/*
 * Shows a login dialog that collects a firm number, a user name and a password, passes them to an
 * AuthManager and shows its progress messages in a status label. AuthManager reports progress
 * through two callbacks. These may run on another thread, so they re-enter themselves on the UI
 * thread with Invoke before touching any controls. The result of the dialog tells the caller what
 * happened: OK for a successful login, No when an update URL is known and a setup must be run, and
 * Cancel when the user aborts. Proxy settings are applied at construction and again after the
 * proxy dialog closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Portal.Connection.Properties;
using Vallalia.Portal.Proxy;

namespace Vallalia.Portal.Connection
{
    /// <summary>
    /// The application authentication dialog.
    /// </summary>
    public sealed class NewAuthDialog : Form
	{
		/// <summary>
		/// Replaced on each login attempt, aborted by Cancel, and also used as the lock object when
		/// callbacks are marshalled to the UI thread.
		/// </summary>
		private AuthManager _auth;
		/// <summary>
		/// The url to download the application setup when an update is available.
		/// </summary>
		public string DownloadUrl { get; private set; }
        private Font boldFont;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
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
        private RichTextBox myKanzleiBox;

		/// <summary>
		/// Creates an instance
		/// </summary>
		public NewAuthDialog()
		{
			InitializeComponent();
			// Assigning Font raises OnFontChanged when the value differs, and that handler builds
			// the bold font used by the two field labels.
			Font = SystemFonts.MessageBoxFont;
			BackColor = VallaliaColorTable.StammBackColor;
			Icon = Properties.Resources.vallaliaIcon;
            myKanzleiBox.Rtf = Connection.Properties.Resources.mykanzlei;
			// Applies the stored proxy settings before any server request can be made.
			LoadProxySettings.SetProxySettings();
			lblVersion.Text = $"{Connection.Properties.Resources.Version} {ServerInformation.CurrentAspclientVersion}";
			_auth = new AuthManager();
		}

		#region Windows Form Designer generated code

		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.welcomeLb = new System.Windows.Forms.Label();
			this.logoPB = new System.Windows.Forms.PictureBox();
			this.kanzleiTxt = new System.Windows.Forms.TextBox();
			this.nameLb = new System.Windows.Forms.Label();
			this.userTxt = new System.Windows.Forms.TextBox();
			this.passwortTxt = new System.Windows.Forms.TextBox();
			this.pwLb = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.proxyBn = new System.Windows.Forms.Button();
			this.cancelBn = new System.Windows.Forms.Button();
			this.loginBn = new System.Windows.Forms.Button();
			this.statusLb = new System.Windows.Forms.Label();
			this.pwResetLinkLabel = new System.Windows.Forms.LinkLabel();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.myKanzleiBox = new System.Windows.Forms.RichTextBox();
			((System.ComponentModel.ISupportInitialize)(this.logoPB)).BeginInit();
			this.SuspendLayout();
			// 
			// welcomeLb
			// 
			this.welcomeLb.AutoSize = true;
			this.welcomeLb.Location = new System.Drawing.Point(9, 107);
			this.welcomeLb.Margin = new System.Windows.Forms.Padding(0, 0, 3, 6);
			this.welcomeLb.Name = "welcomeLb";
			this.welcomeLb.Size = new System.Drawing.Size(224, 13);
			this.welcomeLb.TabIndex = 0;
			this.welcomeLb.Text = "Herzlich willkommen! Bitte melden Sie sich an.";
			// 
			// logoPB
			// 
			this.logoPB.BackColor = System.Drawing.Color.White;
			this.logoPB.Dock = System.Windows.Forms.DockStyle.Top;
			this.logoPB.Location = new System.Drawing.Point(0, 0);
			this.logoPB.Name = "logoPB";
			this.logoPB.Size = new System.Drawing.Size(350, 100);
			this.logoPB.TabIndex = 1;
			this.logoPB.TabStop = false;
			// 
			// kanzleiTxt
			// 
			this.kanzleiTxt.Location = new System.Drawing.Point(132, 129);
			this.kanzleiTxt.MaxLength = 15;
			this.kanzleiTxt.Name = "kanzleiTxt";
			this.kanzleiTxt.Size = new System.Drawing.Size(111, 20);
			this.kanzleiTxt.TabIndex = 2;
			// 
			// nameLb
			// 
			this.nameLb.AutoSize = true;
			this.nameLb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nameLb.Location = new System.Drawing.Point(9, 158);
			this.nameLb.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.nameLb.Name = "nameLb";
			this.nameLb.Size = new System.Drawing.Size(39, 13);
			this.nameLb.TabIndex = 3;
			this.nameLb.Text = "Name";
			// 
			// userTxt
			// 
			this.userTxt.Location = new System.Drawing.Point(132, 155);
			this.userTxt.Name = "userTxt";
			this.userTxt.Size = new System.Drawing.Size(206, 20);
			this.userTxt.TabIndex = 4;
			// 
			// passwortTxt
			// 
			this.passwortTxt.Location = new System.Drawing.Point(132, 181);
			this.passwortTxt.Name = "passwortTxt";
			this.passwortTxt.PasswordChar = '*';
			this.passwortTxt.Size = new System.Drawing.Size(206, 20);
			this.passwortTxt.TabIndex = 6;
			this.passwortTxt.UseSystemPasswordChar = true;
			// 
			// pwLb
			// 
			this.pwLb.AutoSize = true;
			this.pwLb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pwLb.Location = new System.Drawing.Point(9, 184);
			this.pwLb.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.pwLb.Name = "pwLb";
			this.pwLb.Size = new System.Drawing.Size(59, 13);
			this.pwLb.TabIndex = 5;
			this.pwLb.Text = "Passwort";
			// 
			// lblVersion
			// 
			this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblVersion.Location = new System.Drawing.Point(9, 282);
			this.lblVersion.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(92, 17);
			this.lblVersion.TabIndex = 9;
			this.lblVersion.Text = "Version";
			// 
			// proxyBn
			// 
			this.proxyBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.proxyBn.Image = Properties.Resources.server_connect;
			this.proxyBn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.proxyBn.Location = new System.Drawing.Point(132, 277);
			this.proxyBn.Name = "proxyBn";
			this.proxyBn.Size = new System.Drawing.Size(24, 23);
			this.proxyBn.TabIndex = 10;
			this.proxyBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.toolTip.SetToolTip(this.proxyBn, "Proxy-Einstellungen bearbeiten");
			this.proxyBn.UseVisualStyleBackColor = true;
			this.proxyBn.Click += new System.EventHandler(this.proxyBn_Click);
			// 
			// cancelBn
			// 
			this.cancelBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelBn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.cancelBn.Location = new System.Drawing.Point(253, 277);
			this.cancelBn.Name = "cancelBn";
			this.cancelBn.Size = new System.Drawing.Size(85, 23);
			this.cancelBn.TabIndex = 12;
			this.cancelBn.Text = "Abbrechen";
			this.cancelBn.UseVisualStyleBackColor = true;
			this.cancelBn.Click += new System.EventHandler(this.cancelBn_Click);
			// 
			// loginBn
			// 
			this.loginBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.loginBn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.loginBn.Location = new System.Drawing.Point(162, 277);
			this.loginBn.Name = "loginBn";
			this.loginBn.Size = new System.Drawing.Size(85, 23);
			this.loginBn.TabIndex = 11;
			this.loginBn.Text = "Anmelden";
			this.loginBn.UseVisualStyleBackColor = true;
			this.loginBn.Click += new System.EventHandler(this.loginBn_Click);
			// 
			// statusLb
			// 
			this.statusLb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.statusLb.ForeColor = System.Drawing.Color.Red;
			this.statusLb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.statusLb.Location = new System.Drawing.Point(134, 221);
			this.statusLb.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.statusLb.Name = "statusLb";
			this.statusLb.Size = new System.Drawing.Size(204, 53);
			this.statusLb.TabIndex = 8;
			// 
			// pwResetLinkLabel
			// 
			this.pwResetLinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pwResetLinkLabel.AutoSize = true;
			this.pwResetLinkLabel.Location = new System.Drawing.Point(236, 205);
			this.pwResetLinkLabel.Name = "pwResetLinkLabel";
			this.pwResetLinkLabel.Size = new System.Drawing.Size(102, 13);
			this.pwResetLinkLabel.TabIndex = 7;
			this.pwResetLinkLabel.TabStop = true;
			this.pwResetLinkLabel.Text = "Passwort vergessen";
			this.pwResetLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.pwResetLinkLabel_LinkClicked);
			// 
			// myKanzleiBox
			// 
			this.myKanzleiBox.BackColor = System.Drawing.SystemColors.Control;
			this.myKanzleiBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.myKanzleiBox.Enabled = false;
			this.myKanzleiBox.Location = new System.Drawing.Point(12, 132);
			this.myKanzleiBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.myKanzleiBox.Multiline = false;
			this.myKanzleiBox.Name = "myKanzleiBox";
			this.myKanzleiBox.ReadOnly = true;
			this.myKanzleiBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.myKanzleiBox.ShortcutsEnabled = false;
			this.myKanzleiBox.Size = new System.Drawing.Size(117, 23);
			this.myKanzleiBox.TabIndex = 1;
			this.myKanzleiBox.TabStop = false;
            this.myKanzleiBox.Text = "myKanzlei Nummer";
			this.myKanzleiBox.Rtf = Connection.Properties.Resources.mykanzlei;
			this.myKanzleiBox.WordWrap = false;
			// 
			// NewAuthDialog
			// 
			this.AcceptButton = this.loginBn;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.cancelBn;
			this.ClientSize = new System.Drawing.Size(350, 311);
			this.Controls.Add(this.myKanzleiBox);
			this.Controls.Add(this.pwResetLinkLabel);
			this.Controls.Add(this.statusLb);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.proxyBn);
			this.Controls.Add(this.cancelBn);
			this.Controls.Add(this.loginBn);
			this.Controls.Add(this.pwLb);
			this.Controls.Add(this.passwortTxt);
			this.Controls.Add(this.userTxt);
			this.Controls.Add(this.nameLb);
			this.Controls.Add(this.kanzleiTxt);
			this.Controls.Add(this.logoPB);
			this.Controls.Add(this.welcomeLb);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewAuthDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Serveranmeldung";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.NewAuthDialog_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.logoPB)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Gets the <see cref="AuthInfo"/> object containing the authentication details.
		/// </summary>
		public AuthInfo AuthenticationData => _auth.AuthenticationData;

	    /// <summary>
		/// Sets the firm for authentication.
		/// </summary>
		public string Kanzlei
		{
			set { kanzleiTxt.Text = value; }
		}

		/// <summary>
		/// Sets the user for authentication.
		/// </summary>
		public string Mandant
		{
			set { userTxt.Text = value; }
		}

		/// <inheritDoc />
		protected override void OnShown( EventArgs e )
		{
			base.OnShown( e );
			CheckLogo();
			// Focus moves to the first empty field; when firm and user are both prefilled, the
			// second check runs last, so the password box gets focus.
			if (kanzleiTxt.Text.Length > 0)
			{
				userTxt.Focus();
			}
			if (userTxt.Text.Length > 0)
			{
				passwortTxt.Focus();
			}
		}

		private void CheckLogo()
		{
			// Looks for a custom logo under the roaming AppData folder, for example
			// ...\AppData\Roaming\vallalia\ASP.Client\firmlogo.png, and falls back to the built-in
			// logo.
			string mandantPath = Path.Combine(@"vallalia\ASP.Client", "firmlogo.png");
			string mandantLogo = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), mandantPath);
			if (File.Exists(mandantLogo))
			{
				logoPB.Load(mandantLogo);
			}
			else
			{
				logoPB.Image = Resources.Standardlogo;
			}
		}

		#region Event handlers

		private void proxyBn_Click( object sender, EventArgs e )
		{
			ProxySettings.ShowUserDialog(this);
			// Reapplies the settings so the next login uses whatever the user changed in the
			// dialog.
			LoadProxySettings.SetProxySettings();
		}

		private void cancelBn_Click( object sender, EventArgs e )
		{
			_auth.Abort();
			DialogResult = DialogResult.Cancel;
		}

		private void loginBn_Click( object sender, EventArgs e )
		{
			// All three fields must be non-blank after trimming, but only the firm value is passed
			// on trimmed.
			if (kanzleiTxt.Text.Trim().Length > 0 && passwortTxt.Text.Trim().Length > 0 && userTxt.Text.Trim().Length > 0)
			{
				SetControls( false );
				// A fresh manager per attempt means AuthenticationData always reflects the latest
				// attempt.
				_auth = new AuthManager();
				_auth.AuthenticateMandant( kanzleiTxt.Text?.Trim(), userTxt.Text, passwortTxt.Text, AuthenticationStatusChanged, UpdateCallback);
			}
			else
			{
				statusLb.ForeColor = Color.Red;
				statusLb.Text = Resources.EnterLogin;
			}
		}

		/// <summary>
		/// Passing false locks the inputs while a request runs; passing true unlocks them, clears
		/// the password and focuses it for a retry.
		/// </summary>
		private void SetControls( bool status )
		{
			loginBn.Enabled = status;
			kanzleiTxt.Enabled = status;
			passwortTxt.Enabled = status;
			userTxt.Enabled = status;
			proxyBn.Enabled = status;

			if (!status)
			{
				return;
			}
			passwortTxt.Text = "";
			passwortTxt.Focus();
		}
		
		private void AuthenticationStatusChanged( AuthenticationStatusEnum status, string message )
		{
			// Callbacks can still arrive after the form has been closed.
			if (Disposing || IsDisposed)
			{
				return;
			}
			// Invoke blocks until the UI thread has run the same method with the same arguments.
			if (InvokeRequired)
			{
				lock (_auth)
				{
					Invoke( new AuthenticationStautsChanged( AuthenticationStatusChanged ), status, message );
				}
				return;
			}
			switch (status)
			{
				case AuthenticationStatusEnum.QueryServer:
					statusLb.ForeColor = Color.Black;
					statusLb.Text = message;
					break;
				case AuthenticationStatusEnum.ReadResponse:
					statusLb.ForeColor = Color.Black;
					statusLb.Text = message;
					break;
				case AuthenticationStatusEnum.FinishError:
					// Once an update URL is known, the dialog closes with No so the caller can
					// start the setup instead of re-enabling the form.
					if (!string.IsNullOrEmpty( DownloadUrl ))
					{
						// some kind of error but a installation is necessary
						DialogResult = DialogResult.No;
					}
					else
					{
						SetControls( true );
					}
					break;
				case AuthenticationStatusEnum.FinishLogin:
					// only executing an update?
					DialogResult = string.IsNullOrEmpty( DownloadUrl ) ? DialogResult.OK : DialogResult.No; 
					break;
				case AuthenticationStatusEnum.MaintenanceWork:
					statusLb.Text = string.Empty;
					using (var underCon = new UnderConstructionForm(message))
					{
						underCon.ShowDialog();
					}
					SetControls( true );
					break;
				case AuthenticationStatusEnum.Error:
					// A message with this prefix marks an outdated client, so the setup URL is
					// stored and a later FinishError or FinishLogin closes the dialog with No.
					if (message.StartsWith( "Ihr Programm ist" ))
					{
						DownloadUrl = ServerInformation.SetupBinary;
					}
					else if(message == Resources.FailedToPortalConnect)
					{
						MessageBox.Show(Resources.FailedToPortalConnect, Resources.LogIn, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
					statusLb.ForeColor = Color.Red;
					statusLb.Text = message;
					break;
			}
		}

		/// <summary>
		/// Stores the setup URL that AuthManager reports; a non-empty value turns the finish
		/// statuses into DialogResult.No.
		/// </summary>
		private void UpdateCallback(string url)
		{
			if (InvokeRequired)
			{
				lock (_auth)
				{
					Invoke( new UpdateCallback( UpdateCallback ), url );
				}
			}
			DownloadUrl = url;
		}
		
		#endregion

		private void pwResetLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The reset dialog is prefilled with the firm and user text as currently typed.
			using (var resetPw = new PasswordResetDialog(kanzleiTxt.Text, userTxt.Text))
			{
				resetPw.ShowDialog(this);
			}
		}

		private void NewAuthDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Pressing F1 opens a fixed topic ID in the help file linked to this form.
			Help.ShowHelp(this, HelpNavigator.TopicId, "1019");
		}

		/// <inheritdoc />
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// Each font change creates a new bold Font, so the previous one is disposed first.
			boldFont?.Dispose();
            nameLb.Font = pwLb.Font = boldFont = new Font(Font,FontStyle.Bold);
		}

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
               components.Dispose();
            }
            base.Dispose(disposing);
            // The bold font is released only on explicit disposal, after the controls have been
            // torn down by the base class.
            if (disposing)
            {
                boldFont?.Dispose();
            }
        }
    }
}
