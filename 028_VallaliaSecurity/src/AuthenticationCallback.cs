using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Delegate that gets called when authentication has successfully been done.
	/// </summary>
	/// <param name="laufwerk">requested laufwerk</param>
	/// <param name="mode">authentication mode</param>
	/// <returns>true if access is granted, false otherwise</returns>
	public delegate bool AuthenticationCallback(string laufwerk, AuthenticationMode mode);
}
