namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The ADSI user interface (activeds), as far as WindowsUserManager calls it: SetPassword.
	/// The gap stands for the IADs members (13) and the IADsUser members before SetPassword (89).
	/// </summary>
	[ComImport, Guid("3E37E320-17E2-11CF-ABC4-02608C9E7553"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	internal interface IADsUser
	{
		void _VtblGap1_102();

		void SetPassword(IntPtr newPassword);
	}
}
