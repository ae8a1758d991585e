/*
 * Receives a property's name, numeric id and variant type code, in sequential layout.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.WIA
{
	internal struct STATPROPSTG
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string lpwstrName;
		public uint propid;
		public ushort vt;
	}
}
