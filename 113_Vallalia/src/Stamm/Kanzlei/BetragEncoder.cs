/*
 * Turns an amount with at most two decimal places into an int and back. EncodeBetrag stores the
 * cents in three bytes, in a randomly chosen order, masked with fixed XOR bytes and a random 4-bit
 * key. DecodeBetrag reads the key and the order from the first byte and reverses both steps. The
 * same amount usually encodes to different ints on different calls.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{
	#region BetragEncoder class
	internal static class BetragEncoder
	{
		/// <summary>
		/// 16777215 cents at scale 2 is 167772.15, the largest value the three stored bytes can
		/// hold.
		/// </summary>
		public static readonly decimal MaxBetrag = new decimal(16777215, 0, 0, false, 2);

		public static decimal DecodeBetrag(int encodedBetrag)
		{
			if (encodedBetrag == 0) return 0;

			byte[] data = BitConverter.GetBytes(encodedBetrag);
			byte[] result = new byte[4];
			data[0] = (byte)(data[0] ^ (byte)228);
			// Adding the key times 16 copies it into both nibbles, e.g. 3 becomes 0x33, which is
			// the byte mixed into the other three.
			byte snd = (byte)(data[0] & 15);
			snd += (byte)(snd * 16);
			data[1] = (byte)(data[1] ^ (byte)72 ^ snd);
			data[2] = (byte)(data[2] ^ (byte)8 ^ snd);
			data[3] = (byte)(data[3] ^ (byte)19 ^ snd);

			// Encode sets one of 32, 64 … 192, so the high nibble divided by 32 gives 1 to 6; e.g.
			// a first byte of 0x23 gives 1, the original order. Any other value leaves result at
			// zero, and the method returns 0.
			int index = (int)((data[0] & (byte)240) / 32);
			switch (index)
			{
				case 1:
					result[0] = data[1];
					result[1] = data[2];
					result[2] = data[3];
					break;
				case 2:
					result[0] = data[1];
					result[2] = data[2];
					result[1] = data[3];
					break;
				case 3:
					result[1] = data[1];
					result[0] = data[2];
					result[2] = data[3];
					break;
				case 4:
					result[1] = data[1];
					result[2] = data[2];
					result[0] = data[3];
					break;
				case 5:
					result[2] = data[1];
					result[0] = data[2];
					result[1] = data[3];
					break;
				case 6:
					result[2] = data[1];
					result[1] = data[2];
					result[0] = data[3];
					break;
			}
			return (decimal)BitConverter.ToInt32(result, 0) / 100.0M;
		}

		public static int EncodeBetrag(decimal betrag)
		{
			if (betrag == 0) return 0;
			if (betrag < 0 || betrag > MaxBetrag)
				throw new ArgumentOutOfRangeException("betrag", betrag, string.Format("Es können nur Beträge zwischen 0 und {0:N2} verschlüsselt werden.", MaxBetrag));

			// The int cast drops anything below a cent.
			byte[] input = BitConverter.GetBytes((int)(betrag * 100));
			byte[] data = new byte[4];
			Random random = new Random();

			byte snd = data[0] = (byte)(random.Next(255) & 15);
			snd += (byte)(snd << 4);
			switch (random.Next(6))
			{
				case 0:
					data[0] |= (byte)32;
					data[1] = input[0];
					data[2] = input[1];
					data[3] = input[2];
					break;
				case 1:
					data[0] |= (byte)64;
					data[1] = input[0];
					data[2] = input[2];
					data[3] = input[1];
					break;
				case 2:
					data[0] |= (byte)96;
					data[1] = input[1];
					data[2] = input[0];
					data[3] = input[2];
					break;
				case 3:
					data[0] |= (byte)128;
					data[1] = input[1];
					data[2] = input[2];
					data[3] = input[0];
					break;
				case 4:
					data[0] |= (byte)160;
					data[1] = input[2];
					data[2] = input[0];
					data[3] = input[1];
					break;
				case 5:
					data[0] |= (byte)192;
					data[1] = input[2];
					data[2] = input[1];
					data[3] = input[0];
					break;
			}

			data[0] ^= 228;
			data[1] ^= (byte)((byte)72 ^ snd);
			data[2] ^= (byte)((byte)8 ^ snd);
			data[3] ^= (byte)((byte)19 ^ snd);
			return BitConverter.ToInt32(data, 0);
		}
	}
	#endregion
}
