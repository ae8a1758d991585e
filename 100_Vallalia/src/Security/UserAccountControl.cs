namespace Vallalia.Security
{
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.Win32;

	/// <summary>
	/// Angaben zur Benutzerkontensteuerung (UAC) von Windows und zur Erhöhung des laufenden Prozesses.
	/// </summary>
	public static class UserAccountControl
	{
		private const int TokenElevationTypeClass = 18;
		private const int TOKEN_QUERY = 0x0008;

		/// <summary>Die UAC gibt es ab Windows Vista.</summary>
		public static bool IsAvailable
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6; }
		}

		/// <summary>Die UAC ist eingeschaltet (Richtlinie EnableLUA).</summary>
		public static bool IsUACEnabled
		{
			get
			{
				if (!IsAvailable) return false;
				using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System", false))
				{
					var value = key == null ? null : key.GetValue("EnableLUA");
					return value is int && (int)value != 0;
				}
			}
		}

		/// <summary>Der laufende Prozess hat das erhöhte (volle) Token.</summary>
		public static bool IsCurrentProcessElevated
		{
			get { return IsAvailable && GetElevationType() == TokenElevationType.Full; }
		}

		internal static TokenElevationType GetElevationType()
		{
			IntPtr token;
			if (!OpenProcessToken(GetCurrentProcess(), TOKEN_QUERY, out token))
			{
				throw new System.ComponentModel.Win32Exception();
			}
			try
			{
				int value, length;
				if (!GetTokenInformation(token, TokenElevationTypeClass, out value, sizeof(int), out length))
				{
					throw new System.ComponentModel.Win32Exception();
				}
				return (TokenElevationType)value;
			}
			finally
			{
				CloseHandle(token);
			}
		}

		[DllImport("kernel32.dll")]
		private static extern IntPtr GetCurrentProcess();

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr handle);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool OpenProcessToken(IntPtr processHandle, int desiredAccess, out IntPtr tokenHandle);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool GetTokenInformation(IntPtr tokenHandle, int tokenInformationClass, out int tokenInformation, int tokenInformationLength, out int returnLength);
	}
}
