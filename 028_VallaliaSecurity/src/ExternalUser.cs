using System;
using Vallalia.Security.Diagnostics;
using System.Security.Principal;
using System.Security;
using System.Security.Cryptography;

namespace Vallalia.Security
{
	/// <summary>
	/// User management.
	/// </summary>
	[Serializable]
	public enum AccountType
	{
		/// <summary>
		/// Unknown/inactive/deleted
		/// </summary>
		None,
		/// <summary>
		/// A disabled user of type sachbearbeiter
		/// </summary>
		DisabledSachbearbeiter,
		/// <summary>
		///  An enabled user of type sachbearbeiter
		/// </summary>
		Sachbearbeiter,
		/// <summary>
		///  An enabled user of type builtingroup
		/// </summary>
		BuiltInGroup,
		/// <summary>
		///  An enabled user of type customgroup
		/// </summary>
		CustomGroup,
		/// <summary>
		///  An enabled user of type aspuser
		/// </summary>
		AspUser,
		/// <summary>
		///  An enabled user of type webuser
		/// </summary>
		WebUser,
		/// <summary>
		/// Another version's names (workflow users)
		/// </summary>
		Unknown = None,
		Desktop = Sachbearbeiter,
		WebFrontend = WebUser
	}

	/// <summary>
	/// Members take implicit values from 0 upward in declaration order, so inserting or reordering
	/// members changes the numbers of all later ones.
	/// </summary>
	public enum BuiltInGroupId
	{
		/// <summary>
		/// None is 0, the default value of an uninitialised field.
		/// </summary>
		None,
		Administratoren,
		Jeder,
		ASPMandanten,
		WebUser,
		Benutzer,
		PowerUsers,
		SharedMailboxes
	}
}
