using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Vallalia.Security
{
	public static class MandantSecurity
	{
		public static byte[] ComputeAdminPassHash(long mandantId, SecureString password)
		{
			if ((password == null) || (password.Length == 0))
			{
				return null;
			}

			byte[] passwordBytes = Encoding.UTF8.GetBytes(SecureStringToString(password));
			byte[] mpBytes = BitConverter.GetBytes(mandantId);

			byte[] hashBytes = new byte[passwordBytes.Length + mpBytes.Length];
			mpBytes.CopyTo(hashBytes, 0);
			passwordBytes.CopyTo(hashBytes, mpBytes.Length);

			using (SHA512 sha = new SHA512Managed())
			{
				return sha.ComputeHash(hashBytes);
			}
		}

		private static string SecureStringToString(SecureString password)
		{
			if (password == null)
			{
				return null;
			}

			IntPtr ptr = Marshal.SecureStringToBSTR(password);
			try
			{
				return Marshal.PtrToStringBSTR(ptr);
			}
			finally
			{
				Marshal.ZeroFreeBSTR(ptr);
			}
		}
	}
}
