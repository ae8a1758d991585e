namespace Vallalia.Security
{
	using System;

	/// <summary>
	/// Account flags (UF_* of lmaccess.h, the same bits as the directory's userAccountControl).
	/// </summary>
	[Flags]
	public enum UserFlag
	{
		SCRIPT = 0x0001,
		ACCOUNTDISABLE = 0x0002,
		PASSWD_NOTREQD = 0x0020,
		PASSWD_CANT_CHANGE = 0x0040,
		NORMAL_ACCOUNT = 0x0200,
		DONT_EXPIRE_PASSWD = 0x10000
	}
}
