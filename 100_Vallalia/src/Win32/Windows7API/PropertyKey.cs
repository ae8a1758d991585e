using System;
using System.Runtime.InteropServices;

namespace Vallalia.Win32.Windows7API
{
	/// <summary>
	/// Schlüssel einer Eigenschaft (PROPERTYKEY): Formatkennung und Nummer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	struct PropertyKey
	{
		static readonly Guid AppUserModel = new Guid("9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3");

		public static readonly PropertyKey PKEY_AppUserModel_RelaunchCommand = new PropertyKey(AppUserModel, 2);
		public static readonly PropertyKey PKEY_AppUserModel_RelaunchIconResource = new PropertyKey(AppUserModel, 3);
		public static readonly PropertyKey PKEY_AppUserModel_RelaunchDisplayNameResource = new PropertyKey(AppUserModel, 4);
		public static readonly PropertyKey PKEY_AppUserModel_ID = new PropertyKey(AppUserModel, 5);
		public static readonly PropertyKey PKEY_AppUserModel_PreventPinning = new PropertyKey(AppUserModel, 9);

		public Guid FormatId;
		public int PropertyId;

		public PropertyKey(Guid formatId, int propertyId)
		{
			FormatId = formatId;
			PropertyId = propertyId;
		}
	}
}
