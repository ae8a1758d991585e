/*
 * Callback that takes one status text string and returns nothing.
 */
namespace Vallalia.Common
{
	public delegate void SetStatusTextDelegate(string statusText);
}
