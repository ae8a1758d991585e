using System.Runtime.InteropServices;

namespace Vallalia.Win32.Windows7API
{
	/// <summary>
	/// Die Eigenschaften eines Fensters (propsys.h), z.B. seine AppUserModelID.
	/// </summary>
	[ComImport]
	[Guid("886D8EEB-8CF2-4446-8D02-CDBA1DBDCF99")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IPropertyStore
	{
		[PreserveSig]
		int GetCount(out uint propertyCount);
		[PreserveSig]
		int GetAt(uint propertyIndex, out PropertyKey key);
		[PreserveSig]
		int GetValue(ref PropertyKey key, out PropVariant pv);
		[PreserveSig]
		int SetValue(ref PropertyKey key, ref PropVariant pv);
		[PreserveSig]
		int Commit();
	}
}
