using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Vallalia.Security
{
	public static class MandantSecurity
	{
		// Die gespeicherte Form: ein Kennbyte, das Salz und der PBKDF2-Wert (HMAC-SHA512) aus Mandanten-ID und Kennwort.
		// Die ältere Form, der 64 Byte lange SHA-512-Wert aus beiden, wird weiter geprüft.
		private const byte SaltedHashMarker = 1;
		private const int SaltLength = 16;
		private const int HashLength = 64;
		private const int Iterations = 210000;

		/// <summary>
		/// Berechnet den Hash des Administratorkennworts eines Mandanten: ohne <paramref name="storedHash"/> einen neuen
		/// mit zufälligem Salz, sonst in der Form und mit dem Salz von <paramref name="storedHash"/>, so dass er ihm
		/// gleicht, wenn das Kennwort stimmt.
		/// </summary>
		public static byte[] ComputeAdminPassHash(long mandantId, SecureString password, byte[] storedHash = null)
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

			if ((storedHash != null) && (storedHash.Length == HashLength))
			{
				using (SHA512 sha = new SHA512Managed())
				{
					return sha.ComputeHash(hashBytes);
				}
			}

			byte[] salt = new byte[SaltLength];
			if ((storedHash != null) && (storedHash.Length == 1 + SaltLength + HashLength) && (storedHash[0] == SaltedHashMarker))
			{
				Array.Copy(storedHash, 1, salt, 0, SaltLength);
			}
			else
			{
				using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				{
					rng.GetBytes(salt);
				}
			}

			using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(hashBytes, salt, Iterations, HashAlgorithmName.SHA512))
			{
				byte[] result = new byte[1 + SaltLength + HashLength];
				result[0] = SaltedHashMarker;
				salt.CopyTo(result, 1);
				pbkdf2.GetBytes(HashLength).CopyTo(result, 1 + SaltLength);
				return result;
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
