using System;
using System.Runtime.InteropServices;

namespace Vallalia.Win32.Windows7API
{
	/// <summary>
	/// Ein Wert für <see cref="IPropertyStore"/> in der Form von PROPVARIANT (Zeichenfolge oder Wahrheitswert).
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	struct PropVariant
	{
		const ushort VT_BOOL = 11;
		const ushort VT_LPWSTR = 31;

		[FieldOffset(0)]
		ushort valueType;
		[FieldOffset(8)]
		IntPtr pointerValue;
		[FieldOffset(8)]
		short boolValue;

		public void SetValue(string value)
		{
			Clear();
			valueType = VT_LPWSTR;
			pointerValue = Marshal.StringToCoTaskMemUni(value);
		}

		public void SetValue(bool value)
		{
			Clear();
			valueType = VT_BOOL;
			boolValue = (short)(value ? -1 : 0);
		}

		/// <summary>
		/// Gibt den gehaltenen Wert frei und leert die Variante.
		/// </summary>
		public void Clear()
		{
			if (valueType == VT_LPWSTR && pointerValue != IntPtr.Zero) {
				Marshal.FreeCoTaskMem(pointerValue);
			}
			valueType = 0;
			pointerValue = IntPtr.Zero;
		}
	}
}
