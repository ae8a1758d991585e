/*
 * Shows a modal credential dialog on the form's own UI thread. It displays the contact's name,
 * bank code and user ID, and asks for an input value, a secret value or both, as the credential's
 * option flags request. GetCredential and AuthenticateSecure store their arguments in fields, run
 * a delegate directly or through Invoke when called from another thread, and then clear those
 * fields. The delegate fills the controls, shows the dialog and, on OK only, copies the entries
 * back into the credential. An optional TAN beamer form opens next to the dialog while it is
 * shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Galvira.FinTS.Online;
using System.Runtime;

namespace Galvira.FinTS.Forms
{
	public class FinCredentialForm : Form, IFinCredentialForm
	{
		public FinCredentialForm()
		  : this("HBCI/FinTS Sicherheit")
		{
		}
		public FinCredentialForm(String sCaption)
		{
			_InitializeComponent(sCaption);
			// Reading Handle creates the window handle now. Without a handle, InvokeRequired
			// returns false on any thread, and later calls would not be marshaled to this form's
			// thread.
			IntPtr ptrForceLoadWindowHandle = this.Handle;
		}
		
		public Boolean GetCredential(Object aOwnerWindow, FinContact aContact, FinCredential aCredential)
		{
			if (aContact == null || aCredential==null)
				throw new ArgumentNullException();

			// Reset so that a result from an earlier call cannot be returned if this call's dialog
			// never sets it.
			m_nResult = DialogResult.None;
			m_aOwnerWindow = aOwnerWindow;
			m_aContact = aContact;
			m_aCredential = aCredential;
			if (this.InvokeRequired)
				base.Invoke(new MethodInvoker(Delegate_GetCredentials));
			else
				Delegate_GetCredentials();
			// Cleared after the dialog returns, so the form keeps no reference to the contact or
			// credential between calls.
			m_aOwnerWindow = null;
			m_aContact = null;
			m_aCredential = null;
			return (m_nResult == DialogResult.OK);
		}
		
		public FinAuthenticateResult AuthenticateSecure(Object aOwnerWindow, FinContact aContact, String sHeading, String sPrompt)
		{
			if (aContact==null || sHeading==null || sPrompt==null)
				throw new ArgumentNullException();

			m_nAuthRes = FinAuthenticateResult.AuthenticateSecureNotSupported;
			m_aOwnerWindow = aOwnerWindow;
			m_aContact = aContact;
			m_sHeading = sHeading;
			m_sPrompt = sPrompt;
			if (this.InvokeRequired)
				base.Invoke(new MethodInvoker(Delegate_AuthenticateSecure));
			else
				Delegate_AuthenticateSecure();
			m_aOwnerWindow = null;
			m_aContact = null;
			m_sHeading = null;
			m_sPrompt = null;
			return m_nAuthRes;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The beamer form exists only while Delegate_GetCredentials has a challenge. It is
			// placed at the dialog's right edge (for example, X 100 plus width 520 gives 620) and
			// owned by the dialog.
			if (m_aTanBeamerForm != null)
			{
				Point aBeamerPoint = this.DesktopLocation;
				aBeamerPoint.X += this.Width;
				m_aTanBeamerForm.Location = aBeamerPoint;
				m_aTanBeamerForm.Show(this);
			}
		}

		/// <summary>
		/// Lays the controls out top to bottom with a running Y offset that ends at 392, so the
		/// client size becomes 520 by 448 to fit the 56-pixel button panel below. The OK button's
		/// DialogResult is None, so only OKButton_Click can close the dialog with OK.
		/// </summary>
		private void _InitializeComponent(String sCaption)
		{
			m_aPictureBox = new System.Windows.Forms.PictureBox();
			m_aHeadingLabel = new System.Windows.Forms.Label();
			m_aPromptTextBox = new System.Windows.Forms.TextBox();
			m_aContactNameLabel = new System.Windows.Forms.Label();
			m_aContactNameTextBox = new System.Windows.Forms.TextBox();
			m_aBankCodeLabel = new System.Windows.Forms.Label();
			m_aBankCodeTextBox = new System.Windows.Forms.TextBox();
			m_aUserLabel = new System.Windows.Forms.Label();
			m_aUserTextBox = new System.Windows.Forms.TextBox();
			m_aChallengeLabel = new System.Windows.Forms.Label();
			m_aChallengeTextBox = new System.Windows.Forms.TextBox();
			m_aSecretLabel = new System.Windows.Forms.Label();
			m_aSecretTextBox = new System.Windows.Forms.TextBox();
			m_aSaveCheckBox = new System.Windows.Forms.CheckBox();
			m_aPanel = new System.Windows.Forms.Panel();
			m_aOKButton = new System.Windows.Forms.Button();
			m_aCancelButton = new System.Windows.Forms.Button();
			m_aPanel.SuspendLayout();
			this.SuspendLayout();

			Font = FinUI.FormFont;
			ForeColor = FinUI.FormTextColor;
			BackColor = FinUI.FormFillColor;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			ControlBox = false;
			ShowInTaskbar = false;
			Text = sCaption;
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			ClientSize = new System.Drawing.Size(520, 800);
			MinimumSize = new System.Drawing.Size(320, 400);
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = m_aOKButton;
			CancelButton = m_aCancelButton;

			Int32 nY = 16;
			//
			// m_aPictureBox
			//
			m_aPictureBox.Image = FinUI.CredentialImage;
			m_aPictureBox.Bounds = new Rectangle(16, nY, 64, 64);
			m_aPictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;

			//
			// m_aHeadingLabel
			//
			m_aHeadingLabel.Font = FinUI.HeadingTextFont;
			m_aHeadingLabel.ForeColor = FinUI.HeadingTextColor;
			m_aHeadingLabel.Bounds = new Rectangle(96, nY, 408, 24);
			m_aHeadingLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			nY += 32;
			//
			// m_aPromptTextBox
			//
			m_aPromptTextBox.ReadOnly = true;
			m_aPromptTextBox.Multiline = true;
			m_aPromptTextBox.WordWrap = true;
			m_aPromptTextBox.BorderStyle = BorderStyle.None;
			m_aPromptTextBox.Font = FinUI.FormFont;
			m_aPromptTextBox.ForeColor = FinUI.BodyTextColor;
			m_aPromptTextBox.BackColor = FinUI.FormFillColor;
			m_aPromptTextBox.Bounds = new Rectangle(92, nY, 416, 120);
			m_aPromptTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			nY += 128;
			//
			// m_aContactNameLabel
			//
			m_aContactNameLabel.Font = FinUI.FormFont;
			m_aContactNameLabel.ForeColor = FinUI.LabelColor;
			m_aContactNameLabel.Text = "Bankzugang:";
			m_aContactNameLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aContactNameLabel.Bounds = new Rectangle(16, nY, 128, 21);
			m_aContactNameLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			//
			// m_aContactNameTextBox
			//
			m_aContactNameTextBox.Font = FinUI.FormFont;
			m_aContactNameTextBox.ForeColor = FinUI.ControlForeColor;
			m_aContactNameTextBox.ReadOnly = true;
			m_aContactNameTextBox.Bounds = new Rectangle(160, nY, 344, 21);
			m_aContactNameTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			nY += 32;
			//
			// m_aBankCodeLabel
			//
			m_aBankCodeLabel.Font = FinUI.FormFont;
			m_aBankCodeLabel.ForeColor = FinUI.LabelColor;
			m_aBankCodeLabel.Text = "Bankleitzahl:";
			m_aBankCodeLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aBankCodeLabel.Bounds = new Rectangle(16, nY, 128, 21);
			m_aBankCodeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			//
			// m_aBankCodeTextBox
			//
			m_aBankCodeTextBox.Font = FinUI.FormFont;
			m_aBankCodeTextBox.ForeColor = FinUI.ControlForeColor;
			m_aBankCodeTextBox.ReadOnly = true;
			m_aBankCodeTextBox.Bounds = new Rectangle(160, nY, 344, 21);
			m_aBankCodeTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			nY += 32;
			//
			// m_aUserLabel
			//
			m_aUserLabel.Font = FinUI.FormFont;
			m_aUserLabel.ForeColor = FinUI.LabelColor;
			m_aUserLabel.Text = "Benutzerkennung:";
			m_aUserLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aUserLabel.Bounds = new Rectangle(16, nY, 128, 21);
			m_aUserLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			//
			// m_aUserTextBox
			//
			m_aUserTextBox.Font = FinUI.FormFont;
			m_aUserTextBox.ForeColor = FinUI.ControlForeColor;
			m_aUserTextBox.ReadOnly = true;
			m_aUserTextBox.Bounds = new Rectangle(160, nY, 344, 21);
			m_aUserTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			nY += 40;
			//
			// m_aChallengeLabel
			//
			m_aChallengeLabel.Font = FinUI.FormFont;
			m_aChallengeLabel.ForeColor = FinUI.LabelColor;
			m_aChallengeLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aChallengeLabel.Bounds = new Rectangle(16, nY, 128, 21);
			m_aChallengeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			//
			// m_aChallengeTextBox
			//
			m_aChallengeTextBox.Font = FinUI.FormFont;
			m_aChallengeTextBox.ForeColor = FinUI.ControlForeColor;
			m_aChallengeTextBox.Bounds = new Rectangle(160, nY, 344, 21);
			m_aChallengeTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			nY += 32;
			//
			// m_aSecretLabel
			//
			m_aSecretLabel.Font = FinUI.FormFont;
			m_aSecretLabel.ForeColor = FinUI.LabelColor;
			m_aSecretLabel.TextAlign = ContentAlignment.MiddleRight;
			m_aSecretLabel.Bounds = new Rectangle(16, nY, 128, 21);
			m_aSecretLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			//
			// m_aSecretTextBox
			//
			m_aSecretTextBox.Font = FinUI.FormFont;
			m_aSecretTextBox.ForeColor = FinUI.ControlForeColor;
			m_aSecretTextBox.Bounds = new Rectangle(160, nY, 344, 21);
			m_aSecretTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			nY += 40;
			//
			// m_aSaveCheckBox
			//
			m_aSaveCheckBox.Font = FinUI.FormFont;
			m_aSaveCheckBox.ForeColor = FinUI.ControlForeColor;
			m_aSaveCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			m_aSaveCheckBox.Bounds = new Rectangle(160, nY, 344, 20);
			m_aSaveCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			nY += 40;
			ClientSize = new System.Drawing.Size(520, nY + 56);
			//
			// m_aPanel
			//
			m_aPanel.BackColor = FinUI.CommandPanelColor;
			m_aPanel.Bounds = new Rectangle(0, nY, 520, 56);
			m_aPanel.Dock = DockStyle.Bottom;
			//
			// m_aOKButton
			//
			m_aOKButton.Font = FinUI.FormFont;
			m_aOKButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			m_aOKButton.DialogResult = DialogResult.None;
			m_aOKButton.Text = "OK";
			m_aOKButton.Bounds = new Rectangle(312, 16, 88, 24);
			m_aOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			//
			// m_aCancelButton
			//
			m_aCancelButton.Font = FinUI.FormFont;
			m_aCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			m_aCancelButton.DialogResult = DialogResult.Cancel;
			m_aCancelButton.Text = "Abbrechen";
			m_aCancelButton.Bounds = new Rectangle(416, 16, 88, 24);
			m_aCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			
			m_aPictureBox.Parent = this;
			m_aHeadingLabel.Parent = this;
			m_aPromptTextBox.Parent = this;
			m_aContactNameLabel.Parent = this;
			m_aContactNameTextBox.Parent = this;
			m_aBankCodeLabel.Parent = this;
			m_aBankCodeTextBox.Parent = this;
			m_aUserLabel.Parent = this;
			m_aUserTextBox.Parent = this;
			m_aChallengeLabel.Parent = this;
			m_aChallengeTextBox.Parent = this;
			m_aSecretLabel.Parent = this;
			m_aSecretTextBox.Parent = this;
			m_aSaveCheckBox.Parent = this;
			m_aPanel.Parent = this;
			m_aOKButton.Parent = m_aPanel;
			m_aCancelButton.Parent = m_aPanel;

			m_aPanel.ResumeLayout(false);
			this.ResumeLayout(false);

			m_aChallengeTextBox.TextChanged += new EventHandler(ChallengeTextBox_TextChanged);
			m_aSecretTextBox.TextChanged += new EventHandler(SecretTextBox_TextChanged);
			m_aOKButton.Click += new EventHandler(OKButton_Click);
		}

		private void ChallengeTextBox_TextChanged(Object sender, EventArgs e)
		{
			_AcceptAble();
		}

		private void SecretTextBox_TextChanged(Object sender, EventArgs e)
		{
			_AcceptAble();
		}

		private void OKButton_Click(Object sender, EventArgs e)
		{
			// With RepeatInput, both boxes hold the same value typed twice. On a mismatch, both
			// are cleared, focus returns to the first box and the dialog stays open.
			if ((m_aCredential.Options & FinCredentialFlags.RepeatInput) != 0)
			{
				if (m_aChallengeTextBox.Text != m_aSecretTextBox.Text)
				{
					MessageBox.Show("Die beiden Eingaben stimmen nicht überein! Bitte versuchen Sie es noch einmal und geben Sie in beide Eingabefelder genau das gleiche ein.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					m_aChallengeTextBox.Text = null;
					m_aSecretTextBox.Text = null;
					m_aChallengeTextBox.Select();
					return;
				}
			}
			DialogResult = DialogResult.OK;
		}

		private void _AcceptAble()
		{
			// OK is enabled only when each requested box reaches its minimum length and, for
			// RepeatInput, both lengths are equal. For example, InputMinLength 5 with four
			// characters typed keeps OK disabled.
			Boolean fAble = true;

			if (fAble && (m_aCredential.Options & FinCredentialFlags.Input) != 0)
				fAble = (m_aChallengeTextBox.TextLength >= m_aCredential.InputMinLength);

			if (fAble && (m_aCredential.Options & FinCredentialFlags.Secret) != 0)
				fAble = (m_aSecretTextBox.TextLength >= m_aCredential.SecretMinLength);

			if (fAble && (m_aCredential.Options & FinCredentialFlags.RepeatInput) != 0)
				fAble = (m_aChallengeTextBox.TextLength == m_aSecretTextBox.TextLength);

			m_aOKButton.Enabled = fAble;
		}

		private void Delegate_GetCredentials()
		{
			// Runs on the form's thread. It fills the controls from the credential and contact,
			// shows the dialog modally, and afterwards writes the entered values back only if the
			// result is OK.
			m_aHeadingLabel.Text = m_aCredential.Heading;
			m_aPromptTextBox.Text = m_aCredential.Prompt;
			m_aContactNameTextBox.Text = m_aContact.ContactName;
			m_aBankCodeTextBox.Text = m_aContact.BankCode;
			m_aUserTextBox.Text = m_aContact.UserID;

			m_aChallengeLabel.Text = m_aCredential.InputLabel;
			m_aChallengeTextBox.Text = m_aCredential.InputValue;
			m_aChallengeTextBox.MaxLength = m_aCredential.InputMaxLength;
			if ((m_aCredential.Options & FinCredentialFlags.Input) != 0)
			{
				m_aChallengeLabel.Visible = true;
				m_aChallengeTextBox.Visible = true;
			}
			else
			{
				m_aChallengeLabel.Visible = false;
				m_aChallengeTextBox.Visible = false;
			}
			if ((m_aCredential.Options & FinCredentialFlags.InputMask) != 0)
				m_aChallengeTextBox.PasswordChar = '●';
			else
				m_aChallengeTextBox.PasswordChar = '\0';

			m_aSecretLabel.Text = m_aCredential.SecretLabel;
			m_aSecretTextBox.Text = m_aCredential.SecretValue;
			m_aSecretTextBox.MaxLength = m_aCredential.SecretMaxLength;
			if ((m_aCredential.Options & FinCredentialFlags.Secret) != 0)
			{
				m_aSecretLabel.Visible = true;
				m_aSecretTextBox.Visible = true;
			}
			else
			{
				m_aSecretLabel.Visible = false;
				m_aSecretTextBox.Visible = false;
			}
			if ((m_aCredential.Options & FinCredentialFlags.SecretMask) != 0)
				m_aSecretTextBox.PasswordChar = '●';
			else
				m_aSecretTextBox.PasswordChar = '\0';

			m_aSaveCheckBox.Text = m_aCredential.SaveOption;
			if ((m_aCredential.Options & FinCredentialFlags.SaveOptionChecked) != 0)
				m_aSaveCheckBox.Checked = true;
			else
				m_aSaveCheckBox.Checked = false;
			if ((m_aCredential.Options & FinCredentialFlags.SaveOption) != 0)
				m_aSaveCheckBox.Visible = true;
			else
				m_aSaveCheckBox.Visible = false;

			// Called before showing, so the OK button state matches the prefilled values from the
			// start.
			_AcceptAble();

			if ((m_aCredential.Options & FinCredentialFlags.Input) != 0)
				this.ActiveControl = m_aChallengeTextBox;
			else
				this.ActiveControl = m_aSecretTextBox;

			// A beamer form is created only when the credential carries an HHDUC challenge,
			// decoded with the credential's version.
			if (m_aCredential.ChallengeHHDUC != null)
			{
				m_aTanBeamerForm = new FinTanBeamerForm();
				m_aTanBeamerForm.ChallengeHHDUC = FinChallengeHHDUC.FromString(m_aCredential.ChallengeHHDUC, m_aCredential.VersionHHDUC);
			}

			// With a usable owner window, the dialog is owned and hidden from the taskbar; without
			// one, it gets a taskbar entry so it can still be found.
			if (m_aOwnerWindow is IWin32Window)
			{
				ShowInTaskbar = false;
				m_nResult = ShowDialog((IWin32Window)m_aOwnerWindow);
			}
			else
			{
				ShowInTaskbar = true;
				m_nResult = ShowDialog();
			}

			if (m_aTanBeamerForm != null)
			{
				m_aTanBeamerForm.Dispose();
				m_aTanBeamerForm = null;
			}

			// Reading Handle again ensures a window handle exists for the next call that relies on
			// InvokeRequired.
			IntPtr ptrForceLoadWindowHandle = this.Handle;

			if (m_nResult == DialogResult.OK)
			{
				if ((m_aCredential.Options & FinCredentialFlags.Input) != 0)
				{
					m_aCredential.InputValue = m_aChallengeTextBox.Text;
					// The text boxes are cleared after copying, so the entered values do not stay
					// in the form for the next call.
					m_aChallengeTextBox.Text = null;
				}
				if ((m_aCredential.Options & FinCredentialFlags.Secret) != 0)
				{
					m_aCredential.SecretValue = m_aSecretTextBox.Text;
					m_aSecretTextBox.Text = null;
				}
				// The checkbox state is written back by setting or clearing only the
				// SaveOptionChecked flag and leaving the other options as they were.
				if (m_aSaveCheckBox.Checked)
					m_aCredential.Options |= FinCredentialFlags.SaveOptionChecked;
				else
					m_aCredential.Options &= ~FinCredentialFlags.SaveOptionChecked;
			}
		}

		private void Delegate_AuthenticateSecure()
		{
			// The owner is passed only if it is a Form; any other owner object becomes null.
			m_nAuthRes = m_aContact.AuthenticateSecure(m_aOwnerWindow as Form, m_sHeading, m_sPrompt);
		}

		private System.Windows.Forms.PictureBox m_aPictureBox;
		private System.Windows.Forms.Label m_aHeadingLabel;
		private System.Windows.Forms.TextBox m_aPromptTextBox;
		private System.Windows.Forms.Label m_aContactNameLabel;
		private System.Windows.Forms.TextBox m_aContactNameTextBox;
		private System.Windows.Forms.Label m_aBankCodeLabel;
		private System.Windows.Forms.TextBox m_aBankCodeTextBox;
		private System.Windows.Forms.Label m_aUserLabel;
		private System.Windows.Forms.TextBox m_aUserTextBox;
		private System.Windows.Forms.Label m_aChallengeLabel;
		private System.Windows.Forms.TextBox m_aChallengeTextBox;
		private System.Windows.Forms.Label m_aSecretLabel;
		private System.Windows.Forms.TextBox m_aSecretTextBox;
		private System.Windows.Forms.CheckBox m_aSaveCheckBox;
		
		private System.Windows.Forms.Panel m_aPanel;
		private System.Windows.Forms.Button m_aOKButton;
		private System.Windows.Forms.Button m_aCancelButton;

		/// <summary>
		/// Per-call state set by the public methods before the delegates run and reset to null
		/// afterwards.
		/// </summary>
		private Object m_aOwnerWindow;
		private FinContact m_aContact;
		private FinTanBeamerForm m_aTanBeamerForm;

		private DialogResult m_nResult;
		private FinCredential m_aCredential;
		private FinAuthenticateResult m_nAuthRes;
		private String m_sHeading;
		private String m_sPrompt;
	} // FinCredentialForm
} // Galvira.FinTS.Forms
