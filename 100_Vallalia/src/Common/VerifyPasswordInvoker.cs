/*
 * Same shape as VerifyPasswordDelegate, but the password arrives as a SecureString.
 */
using System.Security;

namespace Vallalia.Common
{
	public delegate bool VerifyPasswordInvoker(string username, SecureString password);
}
