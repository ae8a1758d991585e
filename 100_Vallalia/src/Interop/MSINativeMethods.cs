namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// Windows Installer (msi.dll) queries.
	/// </summary>
	internal static class MSINativeMethods
	{
		private const int ERROR_SUCCESS = 0;
		private const int ERROR_MORE_DATA = 234;

		/// <summary>A property (VersionString, InstalledProductName, ...) of an installed product; null when it has none.</summary>
		internal static string GetProductInfo(string productCode, string property)
		{
			int length = 256;
			StringBuilder value = new StringBuilder(length);
			int result = MsiGetProductInfo(productCode, property, value, ref length);
			if (result == ERROR_MORE_DATA)
			{
				length++;
				value = new StringBuilder(length);
				result = MsiGetProductInfo(productCode, property, value, ref length);
			}
			return result == ERROR_SUCCESS ? value.ToString() : null;
		}

		[DllImport("msi.dll", CharSet = CharSet.Unicode)]
		private static extern int MsiGetProductInfo(string product, string property, StringBuilder valueBuffer, ref int valueLength);
	}
}
