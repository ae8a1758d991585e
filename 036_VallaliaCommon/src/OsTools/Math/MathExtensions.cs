/*
 * Bitwise rotation for unsigned integers of 8, 16, 32 and 64 bits. Each method ORs a shift by
 * count with an opposite shift by the type's width minus count, so bits pushed out of one end come
 * back in at the other.
 */
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Math
{
	[PublicAPI]
	public static class MathExtensions
	{
		#region UInt32

		public static uint RtL(this uint value, int count)
		{
			// C# masks the shift count to the type's width, so count 0 shifts the second term by
			// 32, which acts as a shift of 0 and returns value unchanged.
			return value << count | value >> (32 - count);
		}

		public static uint RtR(this uint value, int count)
		{
			return value >> count | value << (32 - count);
		}

		#endregion

		#region UInt64

		public static ulong RtL(this ulong value, int count)
		{
			return value << count | value >> (64 - count);
		}

		public static ulong RtR(this ulong value, int count)
		{
			return value >> count | value << (64 - count);
		}

		#endregion

		#region UInt16

		public static ushort RtL(this ushort value, int count)
		{
			// The ushort operand is promoted to int, so the left shift can spill above bit 15; the
			// cast drops those bits. Example for the byte version: 0x81 rotated left by 1 gives
			// 0x102 | 0x01, which is 0x103, and the cast leaves 0x03.
			return (ushort) (value << count | value >> (16 - count));
		}

		public static ushort RtR(this ushort value, int count)
		{
			return (ushort) (value >> count | value << (16 - count));
		}

		#endregion

		#region UInt8

		public static byte RtL(this byte value, int count)
		{
			return (byte) (value << count | value >> (8 - count));
		}

		public static byte RtR(this byte value, int count)
		{
			return (byte) (value >> count | value << (8 - count));
		}

		#endregion
	}
}
