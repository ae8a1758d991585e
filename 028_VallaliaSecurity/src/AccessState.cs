namespace Vallalia.Security
{
	/// <summary>
	/// Determines if an object's being managed has general access to
	/// something like a webpage or an API.
	/// </summary>
	public enum AccessState : short
	{
		/// <summary>
		/// Denies general access.
		/// </summary>
		Denied		= -1,
		/// <summary>
		/// Client did not request access.
		/// </summary>
		None		= 0,
		/// <summary>
		/// Allows general access.
		/// </summary>
		Allowed		= 1,
		/// <summary>
		/// Same as <see cref="Allowed"/>; the name the account classes use.
		/// </summary>
		Granted		= Allowed,
		Full		= Allowed,
		/// <summary>
		/// Fixed by the definition of a built-in group; the user cannot change it.
		/// </summary>
		Consecutive	= 2,
		// guess: appended for AspAccount
		Conditional	= 3,
		// guess: appended for Account
		Read		= 4
	}
}
