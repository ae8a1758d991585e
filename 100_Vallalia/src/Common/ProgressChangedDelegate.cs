/*
 * Callback that reports a status text together with a completion percentage.
 */
namespace Vallalia.Common
{
	public delegate void ProgressChangedDelegate(string statusText, int percentComplete);
}
