/*
 * Takes a username and a password as plain strings and returns a bool.
 */
namespace Vallalia.Common
{
	public delegate bool VerifyPasswordDelegate(string username, string password);
}
