/*
 * Modal WinForms login dialog that lets the user pick a Sachbearbeiter and enter a password for
 * the UserAgent. On show it loads the active Sachbearbeiter numbered 1 to 9999 into a combo box
 * through a BindingSource and preselects the number saved in the current user's registry. OK
 * validates the combo text, calls LogInUser, and closes with OK on success or shows a message and
 * stays open on failure. The dialog also closes with OK when the agent reports a login made
 * elsewhere; that handler is detached while this dialog logs in and whenever it is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Security
{
	internal class OldSbLoginDialog : Form
	{
		private UserAgent agent;
		private List<MySachbearbeiter> sachbearbeiter;

		internal OldSbLoginDialog(UserAgent agent, IWin32Window parent)
		{
			InitializeComponent();

			this.agent = agent;
			// If the agent reports a login while the dialog is open, the handler closes it with
			// OK.
			agent.LoggedInUserChanged += OnLoggedInUserChanged;

			bool owned;
			FormStartPosition startPosition;
			NativeMethods.CheckOwner(parent, out owned, out startPosition);
			this.StartPosition = startPosition;
			ShowInTaskbar = owned;		
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			LoadSachbearbeiter();
			Activate();
		}

		/// <summary>
		/// The UserManager is only held while the accounts are copied. When the saved number is
		/// found, focus jumps to the password box; otherwise the combo text is selected for typing
		/// over.
		/// </summary>
		private void LoadSachbearbeiter()
		{
			List<Sachbearbeiter> list;
			using (UserManager manager = new UserManager(agent.Laufwerk))
			{
				list = new List<Sachbearbeiter>(manager.GetAccounts().Sachbearbeiter);
			}

			list.Sort(AccountComparer<Sachbearbeiter>.ById);
			sachbearbeiter = new List<MySachbearbeiter>();
			foreach (Sachbearbeiter sb in list)
			{
				if (sb.Id > 0 && sb.Id <= 9999 && !sb.Ausgetreten)
				{
					sachbearbeiter.Add(new MySachbearbeiter(sb));
				}
			}

			sachbearbeiterBindingSource.DataSource = sachbearbeiter;
			int nummer = RegSbNummer;
			if (nummer > 0 && SelectSb(nummer))
			{
				passwordTextBox.Focus();
			}
			else
			{
				sbComboBox.SelectAll();
			}
		}

		/// <summary>
		/// Sets the binding position even on a miss, where -1 moves a non-empty list to its first entry;
		/// callers rely on that as well as on the return value.
		/// </summary>
		private bool SelectSb(int nr)
		{
			int index = sachbearbeiter.FindIndex(
				delegate (MySachbearbeiter a)
				{
					return a.Nummer == nr;
				});
			sachbearbeiterBindingSource.Position = index;
			return index > -1;
		}

		private void OnLoggedInUserChanged(object sender, EventArgs e)
		{
			UserAgent x = (UserAgent) sender;
			if (x.LoggedInSbNummer > 0)
			{
				DialogResult = DialogResult.OK;
			}
		}

		MySachbearbeiter CurrentSachbearbeiter
		{
			get
			{
				// Position is -1 only while the list is empty, since -1 is moved to the first entry
				// otherwise; Current must not be read then.
				if (sachbearbeiterBindingSource.Position <= -1)
				{
					return null;
				}

				return sachbearbeiterBindingSource.Current as MySachbearbeiter;
			}
		}

		/// <summary>
		/// Returns 0 when the key or value is missing, is not a string, is empty or does not parse
		/// as an integer.
		/// </summary>
		int RegSbNummer
		{
			get
			{
				using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\vallalia\\Allgemein"))
				{
					if (regKey != null)
					{
						string sbNummer = regKey.GetValue("Sachbearbeiter") as String;
						if (String.IsNullOrEmpty(sbNummer))
						{
							return 0;
						}
						int resultNummer;
						if (Int32.TryParse(sbNummer, out resultNummer))
						{
							return resultNummer;
						}
					}
				}
				return 0;
			}
		}

		private void loginButton_Click(object sender, EventArgs e)
		{
			// Enter reaches here through AcceptButton without leaving the box, so the box is validated
			// first; a number that is not in the list or an empty box keeps the dialog open.
			if (!Validate())
			{
				return;
			}
			MySachbearbeiter entry = CurrentSachbearbeiter;
			if (entry == null)
			{
				MessageBox.Show(this, "Bitte Sachbearbeiter auswählen!", "Sachbearbeiter Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			
			// The handler is detached during LogInUser so that the dialog's own login does not
			// also close it through the event; finally reattaches it unless the dialog already
			// succeeded.
			try
			{
				Cursor = Cursors.WaitCursor;

				agent.LoggedInUserChanged -= OnLoggedInUserChanged;
				agent.LogInUser(entry.Sachbearbeiter.Id, passwordTextBox.Text);
				DialogResult = DialogResult.OK;
				
				return;
			}
			catch (AccessDeniedException)
			{
				MessageBox.Show(
					this, "Falsches Passwort", "Sachbearbeiter Login",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, "Anmeldung kann nicht durchgeführt werden.",
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			finally
			{
				if (DialogResult != DialogResult.OK)
				{
					agent.LoggedInUserChanged += OnLoggedInUserChanged;
				}
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Text equal to the current entry's DisplayText passes. Other text must parse as a number
		/// found in the list, so typing 42 selects entry 42, while a number not in the list, or
		/// text that is not a number, keeps focus in the box.
		/// </summary>
		private void sbComboBox_Validating(object sender, CancelEventArgs e)
		{
			MySachbearbeiter result = CurrentSachbearbeiter;
			string displayText = sbComboBox.Text;
			if (!String.IsNullOrEmpty(displayText))
			{
				if (result == null)
				{
					e.Cancel = true; 
					return;
				}

				if (!String.Equals(result.DisplayText, displayText))
				{
					int nummer;
					if (Int32.TryParse(displayText, out nummer))
					{
						if (!SelectSb(nummer))
						{
							e.Cancel = true;
						}
					}
					else
					{
						e.Cancel = true;
					}
				}
			}
			else // kein text drinnen
			{
				// Emptying the box keeps focus here, so an entry
				// has to be chosen before leaving.
				sachbearbeiterBindingSource.Position = -1;
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Detaching from the agent stops a later login event from reaching a disposed form and
		/// frees the agent's hold on it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing && agent != null)
			{
				agent.LoggedInUserChanged -= OnLoggedInUserChanged;
				agent = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Enter triggers loginButton through AcceptButton; Escape triggers cancelButton, which
		/// closes the dialog with Cancel without logging in.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OldSbLoginDialog));
			this.loginButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.sbComboBox = new System.Windows.Forms.ComboBox();
			this.sachbearbeiterBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sachbearbeiterBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// loginButton
			// 
			this.loginButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.loginButton.Location = new System.Drawing.Point(82, 212);
			this.loginButton.Name = "loginButton";
			this.loginButton.Size = new System.Drawing.Size(75, 23);
			this.loginButton.TabIndex = 4;
			this.loginButton.Text = "OK";
			this.loginButton.UseVisualStyleBackColor = true;
			this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(221, 212);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Sachbearbeiter:";
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.passwordTextBox.Location = new System.Drawing.Point(104, 52);
			this.passwordTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 16, 3);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.Size = new System.Drawing.Size(237, 21);
			this.passwordTextBox.TabIndex = 3;
			this.passwordTextBox.UseSystemPasswordChar = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(41, 55);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(55, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Passwort:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(195, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Hinweise zum Sachbearbeiterpasswort:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 28);
			this.label4.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(350, 57);
			this.label4.TabIndex = 1;
			this.label4.Text = resources.GetString("label4.Text");
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(12, 91);
			this.label5.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(350, 28);
			this.label5.TabIndex = 2;
			this.label5.Text = "Sie können auch ohne Hinterlegung eines Passwortes arbeiten. Hierzu bestätigen Si" +
				"e immer die Sachbearbeiter-Anmeldung mit OK.";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.sbComboBox);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.passwordTextBox);
			this.groupBox1.Location = new System.Drawing.Point(9, 119);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(360, 88);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			// 
			// sbComboBox
			// 
			this.sbComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sbComboBox.DataSource = this.sachbearbeiterBindingSource;
			this.sbComboBox.DisplayMember = "DisplayText";
			this.sbComboBox.FormattingEnabled = true;
			this.sbComboBox.Location = new System.Drawing.Point(104, 25);
			this.sbComboBox.Name = "sbComboBox";
			this.sbComboBox.Size = new System.Drawing.Size(237, 21);
			this.sbComboBox.TabIndex = 1;
			this.sbComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.sbComboBox_Validating);
			this.sachbearbeiterBindingSource.DataSource = typeof(MySachbearbeiter);
			// 
			// OldSbLoginDialog
			// 
			this.AcceptButton = this.loginButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(378, 247);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.loginButton);
			this.Controls.Add(this.cancelButton);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OldSbLoginDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Sachbearbeiter Anmeldung";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sachbearbeiterBindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private Button loginButton;
		private Button cancelButton;
		private Label label1;
		private TextBox passwordTextBox;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private GroupBox groupBox1;
		private ComboBox sbComboBox;
		private IContainer components;
		private BindingSource sachbearbeiterBindingSource;

		/// <summary>
		/// Wrapper bound to the combo box: DisplayText is the Id, a space and the Name, so Id 7
		/// shows as "7 " followed by the name, and Nummer is used to find entries by number.
		/// </summary>
		private class MySachbearbeiter
		{
			private readonly Sachbearbeiter sachbearbeiter;
			private readonly string displayText;

			internal MySachbearbeiter(Sachbearbeiter sachbearbeiter)
			{
				this.sachbearbeiter = sachbearbeiter;
				this.displayText = sachbearbeiter.Id + " " + sachbearbeiter.Name;
			}

			public string DisplayText
			{
				get { return displayText; }
			}

			public int Nummer
			{
				get { return sachbearbeiter.Id; }
			}
	
			internal Sachbearbeiter Sachbearbeiter
			{
				get { return sachbearbeiter; }
			}
		}
	}
}
