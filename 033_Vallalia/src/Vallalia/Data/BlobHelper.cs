using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Vallalia.Data
{
	/// <summary>
	/// Helper class to convert BLOB values and enumerable lists of values from bytes to their original values.
	/// </summary>
	public static class BlobHelper
	{
		/// <summary>
		/// Converts a long array value to a byte array, e.g. to write it to the database as a BLOB.
		/// </summary>
		/// <param name="ids">The value to convert.</param>
		/// <returns>The byte representation of the value.</returns>
		public static byte[] LongArrayToBlob(long[] ids)
		{
			// Null stays null so a missing column value round-trips; an empty array gives an empty
			// blob, not null.
			if (ids == null) return null;

			int length = ids.Length;
			// Each long takes exactly 8 bytes, e.g. three ids give a 24-byte blob. BitConverter
			// uses the machine byte order, so reader and writer must share it.
			var blob = new byte[length * 8];
			for (int i = 0; i < length; i++)
			{
				BitConverter.GetBytes(ids[i]).CopyTo(blob, i * 8);
			}
			return blob;
		}

		/// <summary>
		/// Converts a byte array value to a long array, e.g. if it was read from the database as a BLOB.
		/// </summary>
		/// <param name="blob">The value to convert.</param>
		/// <returns>The long array representation of the value.</returns>
		/// <exception cref="System.IO.InvalidDataException">Invalid long array binary length.</exception>
		public static long[] LongArrayFromBlob(byte[] blob)
		{
			if (blob == null) return null;

			int length = blob.Length;
			// Only whole 8-byte groups are valid; a 20-byte blob is rejected instead of dropping
			// its last 4 bytes.
			if (length % 8 != 0) throw new System.IO.InvalidDataException("Binäre Datenlänge passt nicht.");

			int size = length / 8;
			var ids = new long[size];
			for (int i = 0; i < size; i++)
			{
				// Reads back in the same order and byte layout that LongArrayToBlob wrote.
				ids[i] = BitConverter.ToInt64(blob, i * 8);
			}
			return ids;
		}
	}
}
