using System.Security;

namespace Vallalia.Security {
  /// <summary>
  /// internal interface to have access into the account object, so for the password checking
  /// </summary>
  internal interface IInternalAccount {
    /// <summary>
    /// Internal so that credential data stays inside the library and is only read for password
    /// checking.
    /// </summary>
    string PasswordHash { get; }
    string DbUserName { get; }
    SecureString DbPassword { get; }
  }
}
