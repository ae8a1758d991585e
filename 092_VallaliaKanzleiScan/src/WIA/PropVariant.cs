/*
 * Managed mirror of the OLE PROPVARIANT: the type tag sits at offset 0 and all value fields
 * overlap at offset 8. Each setter first clears the old content through PropVariantClear, then
 * writes the tag and value. Strings and GUIDs are copied into CoTaskMem, which the owner must
 * release with Clear. A zero-initialised struct has tag 0, VT_EMPTY, so Clear may be called on a
 * new value.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.WIA
{
	[StructLayout(LayoutKind.Explicit)]
	internal struct PropVariant
	{
		[FieldOffset(0)]
		ushort vt;

		[FieldOffset(8)]
		IntPtr pointerValue;

		[FieldOffset(8)]
		byte byteValue;

		[FieldOffset(8)]
		int intValue;

		[FieldOffset(8)]
		uint uintValue;

		[FieldOffset(8)]
		long longValue;

		[FieldOffset(8)]
		short shortValue;

		[FieldOffset(8)]
		ushort ushortValue;

		[FieldOffset(8)]
		float floatValue;

		[FieldOffset(8)]
		double doubleValue;

		[FieldOffset(8), MarshalAs(UnmanagedType.Struct)]
		CALPWSTR calpwstr;

		[DllImport("ole32.dll")]
		private static extern int PropVariantClear(ref PropVariant pvar);

		public System.Runtime.InteropServices.VarEnum VarType
		{
			get { return (System.Runtime.InteropServices.VarEnum)this.vt; }
		}

		public void SetValue(string val)
		{
			this.Clear();
			this.vt = (ushort)VarEnum.VT_LPWSTR;
			this.pointerValue = Marshal.StringToCoTaskMemUni(val);
		}

		public void SetValue(object value)
		{
			// A boxed enum is unboxed as int, which works only for enums whose underlying type is
			// int. Any other type throws NotSupportedException.
			if (value is int || value is Enum)
			{
				this.SetValue((int)value);
			}
			else if (value is Guid)
			{
				this.SetValue((Guid)value);
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		//nicht in der WIA-Technologie enthalten
		public void SetValue(bool val)
		{
			this.Clear();
			this.vt = (ushort)System.Runtime.InteropServices.VarEnum.VT_BOOL;
			// VT_BOOL uses -1 for true and 0 for false.
			this.shortValue = val ? unchecked((short)-1) : (short)0;
		}

		public void SetValue(int value)
		{
			this.Clear();
			this.vt = (ushort)VarEnum.VT_I4;
			this.intValue = value;
		}

		internal void SetValue(Guid value)
		{
			this.Clear();
			this.vt = (ushort)System.Runtime.InteropServices.VarEnum.VT_CLSID;
			// Sixteen bytes hold the GUID, and Value reads it back the same way.
			this.pointerValue = Marshal.AllocCoTaskMem(16);
			Marshal.Copy(value.ToByteArray(), 0, this.pointerValue, 16);
		}

		public string GetStringValue()
		{
			switch (this.VarType)
			{
				case VarEnum.VT_BSTR:
					return Marshal.PtrToStringBSTR(this.pointerValue);

				case VarEnum.VT_LPSTR:
					return Marshal.PtrToStringAnsi(this.pointerValue);

				case VarEnum.VT_LPWSTR:
					return Marshal.PtrToStringUni(this.pointerValue);

				default:
					throw new InvalidOperationException("Der Variant ist keine Zeichenfolge.");
			}
		}

		public object Value
		{
			get
			{
				// Vector types return the raw pointer to the counted array without copying its
				// elements.
				if ((this.vt & (ushort)VarEnum.VT_VECTOR) == (ushort)VarEnum.VT_VECTOR)
				{
					return this.pointerValue;
				}

				switch ((VarEnum)this.vt)
				{
					case VarEnum.VT_UI1:
						return this.byteValue;

					case VarEnum.VT_UI2:
						return this.ushortValue;

					case VarEnum.VT_UI4:
						return this.uintValue;

					case VarEnum.VT_I2:
						return this.shortValue;

					case VarEnum.VT_I4:
						return this.intValue;

					case VarEnum.VT_R4:
						return this.floatValue;

					case VarEnum.VT_R8:
						return this.doubleValue;

					case VarEnum.VT_CLSID:
						byte[] data = new byte[16];
						Marshal.Copy(this.pointerValue, data, 0, 16);
						return new Guid(data);

					case VarEnum.VT_BSTR:
						return Marshal.PtrToStringBSTR(this.pointerValue);

					default:
						throw new NotSupportedException();
				}
			}
		}

		public void Clear()
		{
			PropVariantClear(ref this);
		}

		public override string ToString()
		{
			// Goes through Value, so it throws for tags Value does not map, such as VT_LPWSTR,
			// which only GetStringValue reads.
			return this.Value.ToString();
		}
	}
}
