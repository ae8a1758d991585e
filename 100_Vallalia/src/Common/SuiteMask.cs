using System;

namespace Vallalia.Common
{
	/// <summary>
	/// Several bits can be set at once, so test members with &amp; rather than ==. There is no
	/// member for 0, and 8, 2048 and 4096 have no member either, so a mask containing them prints
	/// partly as a number. Members are not listed in numeric order.
	/// </summary>
	[Serializable]
	[Flags] 
	public enum SuiteMask
	{
		/// <summary>
		/// Microsoft BackOffice Components are installed.
		/// </summary>
		BACKOFFICE=4,
		/// <summary>
		/// Windows Server 2003, Web Edition ist installiert.
		/// </summary>
		BLADE=1024,
		/// <summary>
		/// Windows Server 2008 R2: Computer Cluster Server.
		/// </summary>
		COMPUTE_SERVER=16384,
		/// <summary>
		/// Windows Server 2008, R2, 2003, or 2000 Datacenter Server is installed.
		/// </summary>
		DATACENTER=128,
		/// <summary>
		/// Windows Server 2008, 2003 or 2000 Server is installed.
		/// </summary>
		ENTERPRISE=2,
		/// <summary>
		/// Windows XP Embedded ist installiert.
		/// </summary>
		EMBEDDEDNT=64,
		/// <summary>
		/// Ab Windows XP : Windows XP Starter Edition ist installiert.
		/// </summary>
		PERSONAL=512,
		/// <summary>
		/// Remote Desktop are supported, but only one interactive session is supported. This value is set unless the system is in application server mode.
		/// </summary>
		SINGLEUSERTS=256,
		/// <summary>
		/// Microsoft Small Business Server was once installed on the system, but may have been upgraded to another version of Windows.
		/// </summary>
		SMALLBUSINESS=1,
		/// <summary>
		/// Microsoft Small Business Server is installed, but has been modified. In this case, the wSuiteMask member does not need to have the VER_SUITE_SMALLBUSINESS bit set.
		/// </summary>
		SMALLBUSINESS_RESTRICTED=32,
		/// <summary>
		/// Windows Server 2003, Storage Edition is installed.
		/// </summary>
		STORAGE_SERVER=8192,
		/// <summary>
		/// Terminal Services is installed.
		/// </summary>
		TERMINAL=16,
		/// <summary>
		/// Windows Server 2008 for Windows Essential Server Solutions
		/// </summary>
		WH_SERVER=32768	}
}
