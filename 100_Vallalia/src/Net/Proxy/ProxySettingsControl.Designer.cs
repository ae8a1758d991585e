namespace Vallalia.Net.Proxy
{
	partial class ProxySettingsControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cbUseProxy = new System.Windows.Forms.CheckBox();
			this.grpProxy = new System.Windows.Forms.GroupBox();
			this.numPort = new System.Windows.Forms.NumericUpDown();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.lblPasswort = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.cbUsePassword = new System.Windows.Forms.CheckBox();
			this.lblDelimitter = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.lblServer = new System.Windows.Forms.Label();
			this.cbUseIESettings = new System.Windows.Forms.CheckBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.grpProxy.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// cbUseProxy
			// 
			this.cbUseProxy.AutoSize = true;
			this.cbUseProxy.Location = new System.Drawing.Point(3, 3);
			this.cbUseProxy.Name = "cbUseProxy";
			this.cbUseProxy.Size = new System.Drawing.Size(108, 17);
			this.cbUseProxy.TabIndex = 0;
			this.cbUseProxy.Text = "Proxy verwenden";
			this.cbUseProxy.UseVisualStyleBackColor = true;
			this.cbUseProxy.CheckedChanged += new System.EventHandler(this.cbUseProxy_CheckedChanged);
			// 
			// grpProxy
			// 
			this.grpProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grpProxy.Controls.Add(this.numPort);
			this.grpProxy.Controls.Add(this.txtPassword);
			this.grpProxy.Controls.Add(this.txtUsername);
			this.grpProxy.Controls.Add(this.lblPasswort);
			this.grpProxy.Controls.Add(this.lblUser);
			this.grpProxy.Controls.Add(this.cbUsePassword);
			this.grpProxy.Controls.Add(this.lblDelimitter);
			this.grpProxy.Controls.Add(this.txtServer);
			this.grpProxy.Controls.Add(this.lblServer);
			this.grpProxy.Controls.Add(this.cbUseIESettings);
			this.grpProxy.Enabled = false;
			this.grpProxy.Location = new System.Drawing.Point(3, 26);
			this.grpProxy.Name = "grpProxy";
			this.grpProxy.Size = new System.Drawing.Size(427, 179);
			this.grpProxy.TabIndex = 1;
			this.grpProxy.TabStop = false;
			this.grpProxy.Text = "Proxy Einstellungen";
			// 
			// numPort
			// 
			this.numPort.Location = new System.Drawing.Point(348, 47);
			this.numPort.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.numPort.Name = "numPort";
			this.numPort.Size = new System.Drawing.Size(73, 20);
			this.numPort.TabIndex = 4;
			this.numPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtPassword
			// 
			this.txtPassword.Enabled = false;
			this.txtPassword.Location = new System.Drawing.Point(117, 140);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(136, 20);
			this.txtPassword.TabIndex = 9;
			// 
			// txtUsername
			// 
			this.txtUsername.Enabled = false;
			this.txtUsername.Location = new System.Drawing.Point(117, 113);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(136, 20);
			this.txtUsername.TabIndex = 7;
			// 
			// lblPasswort
			// 
			this.lblPasswort.Enabled = false;
			this.lblPasswort.Location = new System.Drawing.Point(20, 143);
			this.lblPasswort.Name = "lblPasswort";
			this.lblPasswort.Size = new System.Drawing.Size(70, 18);
			this.lblPasswort.TabIndex = 8;
			this.lblPasswort.Text = "Passwort";
			// 
			// lblUser
			// 
			this.lblUser.Enabled = false;
			this.lblUser.Location = new System.Drawing.Point(20, 116);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(80, 18);
			this.lblUser.TabIndex = 6;
			this.lblUser.Text = "Benutzername";
			// 
			// cbUsePassword
			// 
			this.cbUsePassword.AutoSize = true;
			this.cbUsePassword.Location = new System.Drawing.Point(23, 86);
			this.cbUsePassword.Name = "cbUsePassword";
			this.cbUsePassword.Size = new System.Drawing.Size(234, 17);
			this.cbUsePassword.TabIndex = 5;
			this.cbUsePassword.Text = "Verwende folgende Zugangsdaten für Proxy";
			this.cbUsePassword.UseVisualStyleBackColor = true;
			this.cbUsePassword.CheckedChanged += new System.EventHandler(this.cbUsePassword_CheckedChanged);
			// 
			// lblDelimitter
			// 
			this.lblDelimitter.Location = new System.Drawing.Point(334, 50);
			this.lblDelimitter.Name = "lblDelimitter";
			this.lblDelimitter.Size = new System.Drawing.Size(8, 18);
			this.lblDelimitter.TabIndex = 3;
			this.lblDelimitter.Text = ":";
			// 
			// txtServer
			// 
			this.txtServer.Location = new System.Drawing.Point(117, 47);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size(214, 20);
			this.txtServer.TabIndex = 2;
			// 
			// lblServer
			// 
			this.lblServer.Location = new System.Drawing.Point(20, 50);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(70, 18);
			this.lblServer.TabIndex = 1;
			this.lblServer.Text = "Server : Port";
			// 
			// cbUseIESettings
			// 
			this.cbUseIESettings.AutoSize = true;
			this.cbUseIESettings.Location = new System.Drawing.Point(23, 21);
			this.cbUseIESettings.Name = "cbUseIESettings";
			this.cbUseIESettings.Size = new System.Drawing.Size(272, 17);
			this.cbUseIESettings.TabIndex = 0;
			this.cbUseIESettings.Text = "Verwende Proxy Einstellungen vom Internet Explorer";
			this.cbUseIESettings.UseVisualStyleBackColor = true;
			this.cbUseIESettings.CheckedChanged += new System.EventHandler(this.cbUseIESettings_CheckedChanged);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// ProxySettingsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbUseProxy);
			this.Controls.Add(this.grpProxy);
			this.Name = "ProxySettingsControl";
			this.Size = new System.Drawing.Size(433, 205);
			this.grpProxy.ResumeLayout(false);
			this.grpProxy.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.CheckBox cbUseProxy;
		private System.Windows.Forms.GroupBox grpProxy;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.Label lblPasswort;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.CheckBox cbUsePassword;
		private System.Windows.Forms.Label lblDelimitter;
		private System.Windows.Forms.TextBox txtServer;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.CheckBox cbUseIESettings;
		private System.Windows.Forms.NumericUpDown numPort;
		private System.Windows.Forms.ErrorProvider errorProvider;
	}
}
