using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Portal.Connection
{
	/// <summary>
	/// Asks for the e-mail address of a portal user and has the portal send a new password
	/// (<see cref="PasswordReset"/>); office and user come from the login dialog.
	/// </summary>
	public sealed class PasswordResetDialog : Form
	{
		private readonly PasswordReset _passwordReset;

		public PasswordResetDialog(string kanzlei, string user)
		{
			InitializeComponent();

			Font = SystemFonts.MessageBoxFont;
			BackColor = VallaliaColorTable.StammBackColor;

			kanzleiTxt.Text = kanzlei;
			userTxt.Text = user;

			_passwordReset = new PasswordReset();
			_passwordReset.StatusChanged += _passwordReset_StatusChanged;
			_passwordReset.TaskCompleted += _passwordReset_TaskCompleted;
		}

		private void _passwordReset_StatusChanged(object sender, StatusChangedEventArgs e)
		{
			statusLb.Text = e.StatusText;
		}

		private void _passwordReset_TaskCompleted(object sender, AsyncCompletedEventArgs e)
		{
			okButton.Enabled = true;
			statusLb.Text = string.Empty;

			if (e.Error != null)
			{
				var pe = e.Error as PortalException;
				if (pe != null)
				{
					MessageBox.Show(this, pe.Message, "Passwort zurücksetzen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					ExceptionHandler.Show(this, e.Error);
				}

				return;
			}

			MessageBox.Show(this, (string)e.UserState, "Passwort zurücksetzen", MessageBoxButtons.OK, MessageBoxIcon.Information);
			DialogResult = DialogResult.OK;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (kanzleiTxt.Text.Trim().Length == 0 || userTxt.Text.Trim().Length == 0 || emailTxt.Text.Trim().Length == 0)
			{
				statusLb.Text = "Bitte Kanzlei, Benutzer und E-Mail-Adresse eingeben.";
				return;
			}

			if (_passwordReset.IsBusy) return;

			okButton.Enabled = false;
			_passwordReset.ResetAsync(kanzleiTxt.Text.Trim(), userTxt.Text.Trim(), emailTxt.Text.Trim());
		}

		private void InitializeComponent()
		{
			kanzleiLb = new Label { Text = "Kanzlei:", Location = new Point(12, 15), AutoSize = true };
			kanzleiTxt = new TextBox { Name = "kanzleiTxt", Location = new Point(110, 12), Size = new Size(220, 20), TabIndex = 0 };
			userLb = new Label { Text = "Benutzer:", Location = new Point(12, 41), AutoSize = true };
			userTxt = new TextBox { Name = "userTxt", Location = new Point(110, 38), Size = new Size(220, 20), TabIndex = 1 };
			emailLb = new Label { Text = "E-Mail:", Location = new Point(12, 67), AutoSize = true };
			emailTxt = new TextBox { Name = "emailTxt", Location = new Point(110, 64), Size = new Size(220, 20), TabIndex = 2 };
			statusLb = new Label { Name = "statusLb", Location = new Point(12, 94), Size = new Size(318, 20) };
			okButton = new Button { Name = "okButton", Text = "OK", Location = new Point(174, 120), Size = new Size(75, 23), TabIndex = 3, UseVisualStyleBackColor = true };
			cancelButton = new Button { Name = "cancelButton", Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(255, 120), Size = new Size(75, 23), TabIndex = 4, UseVisualStyleBackColor = true };
			okButton.Click += okButton_Click;

			SuspendLayout();
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(342, 155);
			Controls.AddRange(new Control[] { kanzleiLb, kanzleiTxt, userLb, userTxt, emailLb, emailTxt, statusLb, okButton, cancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "PasswordResetDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Passwort zurücksetzen";
			ResumeLayout(false);
			PerformLayout();
		}

		private Label kanzleiLb;
		private TextBox kanzleiTxt;
		private Label userLb;
		private TextBox userTxt;
		private Label emailLb;
		private TextBox emailTxt;
		private Label statusLb;
		private Button okButton;
		private Button cancelButton;
	}
}
