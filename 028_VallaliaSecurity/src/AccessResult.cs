/*
 * Internal access-check outcomes stored as short values, where only Denied is negative.
 */
using Vallalia.Security.Diagnostics;

namespace Vallalia.Security
{
	internal enum AccessResult : short
	{
		None 		= 0,
		Granted 	= 1,
		Denied 		= -1,
		NotLoggedIn	= 3,
		NotActive	= 4
	}
}
