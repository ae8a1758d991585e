/*
 * Holds the dialog's three password fields and validates them through IDataErrorInfo. It checks
 * the current password against the one in AuthInfo, and the new password for a match and a length
 * of at least 8. Validation stays silent while SuppressErrors is true, which it is from
 * construction until the dialog turns it off.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace Vallalia.Portal.Connection
{
	internal class PasswordChangeViewModel : INotifyPropertyChanged, IDataErrorInfo
	{
		private readonly AuthInfo _authInfo;
		private string _currentPassword;
		private string _newPassword1;
		private string _newPassword2;
		private bool _suppressErrors;

		public PasswordChangeViewModel(AuthInfo authInfo)
		{
			_authInfo = authInfo;
			SuppressErrors = true;
		}

		public AuthInfo Auth => _authInfo;

		public string CurrentPassword
		{
			get { return _currentPassword; }
			set
			{
				// Setting an equal value raises no PropertyChanged.
				if (_currentPassword == value) return;
				_currentPassword = value;
				OnPropertyChanged("CurrentPassword");
			}
		}

		public string NewPassword1
		{
			get { return _newPassword1; }
			set
			{
				if (_newPassword1 == value) return;
				_newPassword1 = value;
				OnPropertyChanged("NewPassword1");
			}
		}

		public string NewPassword2
		{
			get { return _newPassword2; }
			set
			{
				if (_newPassword2 == value) return;
				_newPassword2 = value;
				OnPropertyChanged("NewPassword2");
			}
		}

		public bool SuppressErrors
		{
			get { return _suppressErrors; }
			set
			{
				if (_suppressErrors == value) return;
				_suppressErrors = value;
				// Change notices go to the three fields rather than to SuppressErrors itself, so
				// bound controls re-query their errors when suppression flips.
				OnPropertyChanged("CurrentPassword");
				OnPropertyChanged("NewPassword1");
				OnPropertyChanged("NewPassword2");
			}
		}

		public string this[string propertyName]
		{
			get
			{
				if (SuppressErrors) return string.Empty;

				switch (propertyName)
				{
					case "CurrentPassword":
						if (CurrentPassword != _authInfo.Password) return "Passwort stimmt nicht überein.";
						break;

					case "NewPassword1":
						// The mismatch is checked first. For example, "abc" and "abd" report the
						// mismatch, while "abc" twice reports the length rule, and two nulls count
						// as equal and report the missing password.
						if (NewPassword1 != NewPassword2) return "Das neue Passwort überstimmt nicht ein.";

						if (string.IsNullOrEmpty(NewPassword1)) return "Neues Passwort fehlt.";
						if (!string.IsNullOrEmpty(NewPassword1) && NewPassword1.Length < 8) return "Das Passwort muss mindestens 8 Zeichen lang sein.";
						break;

					case "NewPassword2":
						if (NewPassword1 != NewPassword2) return "Das neue Passwort überstimmt nicht ein.";

						if (string.IsNullOrEmpty(NewPassword2)) return "Neues Vergleichs-Passwort fehlt.";
						if (!string.IsNullOrEmpty(NewPassword2) && NewPassword2.Length < 8) return "Das Passwort muss mindestens 8 Zeichen lang sein.";
						break;
				}

				return string.Empty;
			}
		}

		public string Error
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				// Every non-empty field error is joined, one per line, and Trim drops the last
				// line break. The result is therefore empty when all fields pass or errors are
				// suppressed.
				string[] names = { "CurrentPassword", "NewPassword1", "NewPassword2" };
				foreach (string s in names)
				{
					string e = ((IDataErrorInfo)this)[s];

					if (!string.IsNullOrEmpty(e)) sb.AppendLine(e);
				}

				return sb.ToString().Trim();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
