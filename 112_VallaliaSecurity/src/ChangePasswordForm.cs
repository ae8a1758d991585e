using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Security
{
	/// <summary>
	/// Ändert das Kennwort eines Programmteils (aus dem Aufrufer <c>AuthAgent.ChangePassword</c>
	/// geschrieben) oder eines Benutzerkontos über den AuthServer (Aufrufer <c>UserAgent.ShowChangePasswordDialog</c>).
	/// Die Prüfung des alten Kennworts liegt bei der Kennwortprüfung bzw. beim AuthServer; ein Administrator setzt
	/// das Kennwort ohne das alte (<see cref="AuthServerClient.SetUserPassword"/>).
	/// </summary>
	internal sealed class ChangePasswordForm : Form
	{
		private readonly string wmDrive;
		private readonly int bereichNr;
		private readonly ProgAuthKey key;
		private readonly AuthServerClient client;
		private readonly IEntity account;
		private readonly bool isAdmin;
		private readonly TextBox oldBox;
		private readonly TextBox newBox;
		private readonly TextBox repeatBox;
		private readonly Label errorLabel;

		internal ChangePasswordForm(string wmDrive, int bereichNr, ProgAuthKey key)
			: this("Kennwort ändern: " + key.ProgramName)
		{
			this.wmDrive = wmDrive;
			this.bereichNr = bereichNr;
			this.key = key;
		}

		internal ChangePasswordForm(AuthServerClient client, IEntity account, bool isAdmin)
			: this("Kennwort ändern: " + account.Name)
		{
			this.client = client;
			this.account = account;
			this.isAdmin = isAdmin;
			oldBox.Enabled = !isAdmin;
		}

		private ChangePasswordForm(string title)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(340, 190);

			oldBox = AddField("Altes Kennwort:", 12);
			newBox = AddField("Neues Kennwort:", 50);
			repeatBox = AddField("Wiederholung:", 88);
			errorLabel = new Label { ForeColor = Color.Red, Location = new Point(12, 126), Size = new Size(316, 18) };
			var okButton = new Button { Text = "OK", Location = new Point(172, 157), Width = 75 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(253, 157), Width = 75 };
			okButton.Click += delegate { Aendern(); };
			Controls.AddRange(new Control[] { errorLabel, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		private TextBox AddField(string caption, int top)
		{
			Controls.Add(new Label { Text = caption, Location = new Point(12, top + 3), Size = new Size(110, 18) });
			var box = new TextBox { UseSystemPasswordChar = true, Location = new Point(128, top), Width = 200 };
			Controls.Add(box);
			return box;
		}

		private void Aendern()
		{
			if (newBox.Text != repeatBox.Text)
			{
				errorLabel.Text = "Die Wiederholung stimmt nicht überein.";
				return;
			}
			try
			{
				if (client != null)
				{
					if (isAdmin)
						client.SetUserPassword(account, newBox.Text);
					else
						client.ChangeUserPassword(account, oldBox.Text, newBox.Text);
					DialogResult = DialogResult.OK;
					return;
				}
				if (new InternalAuth(wmDrive).ChangePassword(wmDrive, (int)key.Key, bereichNr, oldBox.Text, newBox.Text))
				{
					DialogResult = DialogResult.OK;
					return;
				}
				errorLabel.Text = "Das alte Kennwort ist falsch.";
			}
			catch (Exception x)
			{
				errorLabel.Text = x.Message;
			}
		}
	}
}
