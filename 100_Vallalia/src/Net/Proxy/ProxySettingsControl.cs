/*
 * Edits a ProxySettings object through this control. ShowSettings loads the object's values into
 * the controls and keeps a reference to it. SubmitSettings checks the inputs and, only if they are
 * all valid, writes them back into that same object, so ShowSettings must be called first. The
 * CheckedChanged handlers enable or disable the dependent fields as the check boxes toggle.
 */
using System;
using System.Windows.Forms;

namespace Vallalia.Net.Proxy
{
	public partial class ProxySettingsControl : UserControl
	{
		/// <summary>
		/// Reference kept by ShowSettings; SubmitSettings writes into this same object.
		/// </summary>
		private ProxySettings settings;

		public ProxySettingsControl()
		{
			InitializeComponent();
		}

		public void ShowSettings(ProxySettings settings)
		{
			this.settings = settings;

			// Setting Checked raises the CheckedChanged handlers when the value changes, so the
			// enabled state of the dependent fields matches the loaded values.
			cbUseProxy.Checked = settings.UseProxy;
			cbUseIESettings.Checked = settings.UseIESettings;
			cbUsePassword.Checked = settings.UseCredentials;
			txtPassword.Text = settings.Password;
			// numPort accepts 0 to 65535, so a Port outside that range makes this assignment
			// throw.
			numPort.Value = (decimal)settings.Port;
			txtServer.Text = settings.Server;
			txtUsername.Text = settings.User;
		}

		public bool SubmitSettings()
		{
			// Every check runs before returning, so all error icons show at once.
			bool error = false;
			errorProvider.Clear();
			if (cbUseProxy.Checked)
			{
				if (!cbUseIESettings.Checked)
				{
					// A port of 0 counts as no port, so server "proxy" with port 0 is rejected.
					if (string.IsNullOrEmpty(txtServer.Text) || numPort.Value == 0)
					{
						errorProvider.SetError(lblServer, "Bitte einen gültigen Proxy Server definieren!");
						error = true;
					}
				}
				if (cbUsePassword.Checked)
				{
					if (string.IsNullOrEmpty(txtUsername.Text))
					{
						errorProvider.SetIconAlignment(txtUsername, ErrorIconAlignment.MiddleRight);
						errorProvider.SetError(txtUsername, "Bitte einen gültigen Benutzernamen angeben!");
						error = true;
					}
					if (string.IsNullOrEmpty(txtPassword.Text))
					{
						errorProvider.SetIconAlignment(txtPassword, ErrorIconAlignment.MiddleRight);
						errorProvider.SetError(txtPassword, "Bitte ein Password angeben!"); 
						error = true;
					}
				}
			}

			// Options that are not in use are reset to empty values, so the settings keep no stale
			// server or credentials.
			if (!error)
			{
				if (cbUseProxy.Checked)
				{
					settings.UseProxy = true;

					if (cbUseIESettings.Checked)
					{
						settings.UseIESettings = true;

						settings.Port = 0;
						settings.Server = string.Empty;
					}
					else
					{
						settings.UseIESettings = false;

						settings.Port = (int)numPort.Value;
						settings.Server = txtServer.Text;
					}

					if (cbUsePassword.Checked)
					{
						settings.UseCredentials = true;

						settings.Password = txtPassword.Text;
						settings.User = txtUsername.Text;
					}
					else
					{
						settings.UseCredentials = false;

						settings.Password = string.Empty;
						settings.User = string.Empty;
					}
				}
				else
				{
					settings.UseProxy = false;
					settings.UseIESettings = false;
					settings.Port = 0;
					settings.Server = string.Empty;
					settings.UseCredentials = false;
					settings.Password = string.Empty;
					settings.User = string.Empty;
				}
			}

			return !error;
		}

		private void cbUseProxy_CheckedChanged(object sender, EventArgs e)
		{
			grpProxy.Enabled = cbUseProxy.Checked;
		}

		private void cbUseIESettings_CheckedChanged(object sender, EventArgs e)
		{
			// Server and port can only be edited while the Internet Explorer settings are not
			// used.
			lblServer.Enabled = !cbUseIESettings.Checked;
			lblDelimitter.Enabled = !cbUseIESettings.Checked;
			txtServer.Enabled = !cbUseIESettings.Checked;
			numPort.Enabled = !cbUseIESettings.Checked;
		}

		private void cbUsePassword_CheckedChanged(object sender, EventArgs e)
		{
			lblPasswort.Enabled = cbUsePassword.Checked;
			lblUser.Enabled = cbUsePassword.Checked;
			txtPassword.Enabled = cbUsePassword.Checked;
			txtUsername.Enabled = cbUsePassword.Checked;
		}
	}
}
