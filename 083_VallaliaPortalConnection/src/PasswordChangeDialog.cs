/*
 * Runs a form where the user enters the current and new password. The view model validates the
 * input, and PasswordChange sends it; the form is closed with OK only when the portal accepts the
 * change.
 */
using System;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Portal.Connection
{
	public sealed partial class PasswordChangeDialog : Form
	{
		private readonly PasswordChangeViewModel _viewModel;
		private readonly PasswordChange _passwordChange;

		public PasswordChangeDialog(AuthInfo auth)
		{
			InitializeComponent();

			Font = System.Drawing.SystemFonts.MessageBoxFont;
			BackColor = VallaliaColorTable.StammBackColor;

			if (auth == null) throw new ArgumentNullException("auth");

			_viewModel = new PasswordChangeViewModel(auth);
			// Replacing the design-time type with this instance makes the text boxes and the
			// ErrorProvider bind to the live view model.
			bindingSource.DataSource = _viewModel;

			_passwordChange = new PasswordChange();
			_passwordChange.StatusChanged += _passwordChange_StatusChanged;
			_passwordChange.TaskCompleted += _passwordChange_TaskCompleted;
		}

		private void _passwordChange_StatusChanged(object sender, StatusChangedEventArgs e)
		{
		}

		private void _passwordChange_TaskCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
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

			// The portal's message arrives as UserState and may be null. After an error the method
			// returns early, so the form stays open for another try.
			string message = (string)e.UserState;
			MessageBox.Show(this, message, "Passwort", MessageBoxButtons.OK, MessageBoxIcon.Information);
			DialogResult = DialogResult.OK;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Lifting suppression makes the ErrorProvider show the validation messages; if any
			// remain, nothing is sent.
			_viewModel.SuppressErrors = false;

			if (!string.IsNullOrEmpty(_viewModel.Error)) return;

			// A click while a request is running is ignored instead of letting ChangeAsync throw.
			if (!_passwordChange.IsBusy)
			{
				_passwordChange.ChangeAsync(_viewModel.CurrentPassword, _viewModel.NewPassword1, _viewModel.Auth.Kanzlei, _viewModel.Auth.User, _viewModel.Auth.SessionId);
			}
		}
	}
}
