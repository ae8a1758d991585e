using System.IO.Compression;
using System.Reflection;

namespace Vallalia.IO.Compression
{
	/// <summary>
	/// Extensions for the entries of a <see cref="ZipArchive"/>.
	/// </summary>
	public static class ZipExtensions
	{
		private static readonly FieldInfo crc32Field =
			typeof(ZipArchiveEntry).GetField("_crc32", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>
		/// The CRC32 checksum the archive stores for the entry, or -1 when the runtime does not expose it.
		/// (The framework keeps it in a private field; <see cref="ZipArchiveEntry"/> has no property for it.)
		/// </summary>
		public static int GetCRC32(ZipArchiveEntry entry)
		{
			object value = crc32Field?.GetValue(entry);
			return value is uint crc ? unchecked((int)crc) : -1;
		}
	}
}
