namespace Vallalia.Security
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Security.Principal;

	/// <summary>
	/// An open LSA policy handle of a computer (the local one when the server name is null), for the account
	/// rights of WindowsUserManager. Dispose closes the handle.
	/// </summary>
	internal sealed class LSAPolicy : IDisposable
	{
		[Flags]
		internal enum ACCESS_MASK
		{
			POLICY_VIEW_LOCAL_INFORMATION = 0x0001,
			POLICY_CREATE_ACCOUNT = 0x0010,
			POLICY_LOOKUP_NAMES = 0x0800
		}

		private const uint STATUS_OBJECT_NAME_NOT_FOUND = 0xC0000034;

		[StructLayout(LayoutKind.Sequential)]
		private struct LSA_OBJECT_ATTRIBUTES
		{
			public int Length;
			public IntPtr RootDirectory;
			public IntPtr ObjectName;
			public int Attributes;
			public IntPtr SecurityDescriptor;
			public IntPtr SecurityQualityOfService;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct LSA_UNICODE_STRING
		{
			public ushort Length;
			public ushort MaximumLength;
			public string Buffer;

			public LSA_UNICODE_STRING(string value)
			{
				Buffer = value;
				Length = value == null ? (ushort)0 : (ushort)(value.Length * 2);
				MaximumLength = value == null ? (ushort)0 : (ushort)(Length + 2);
			}
		}

		private IntPtr handle;

		public LSAPolicy(string serverName, ACCESS_MASK access)
		{
			LSA_OBJECT_ATTRIBUTES attributes = new LSA_OBJECT_ATTRIBUTES();
			attributes.Length = Marshal.SizeOf(typeof(LSA_OBJECT_ATTRIBUTES));
			LSA_UNICODE_STRING[] system = string.IsNullOrEmpty(serverName) ? null : new[] { new LSA_UNICODE_STRING(serverName) };
			Check(LsaOpenPolicy(system, ref attributes, (int)access, out handle));
		}

		/// <summary>Adds each right of the flags to the account (created in the LSA when it has none yet).</summary>
		public void AddAccountRights(SecurityIdentifier sid, LSAAccountRights rights)
		{
			byte[] sidBytes = SidBytes(sid);
			foreach (string right in RightNames(rights))
			{
				LSA_UNICODE_STRING[] names = { new LSA_UNICODE_STRING(right) };
				Check(LsaAddAccountRights(handle, sidBytes, names, 1));
			}
		}

		/// <summary>The names of the rights the account holds; none when the LSA knows no such account.</summary>
		public IEnumerable<string> EnumerateRights(SecurityIdentifier sid)
		{
			IntPtr buffer;
			int count;
			uint status = LsaEnumerateAccountRights(handle, SidBytes(sid), out buffer, out count);
			if (status == STATUS_OBJECT_NAME_NOT_FOUND)
			{
				return new string[0];
			}
			Check(status);
			try
			{
				List<string> list = new List<string>(count);
				int size = Marshal.SizeOf(typeof(OUT_LSA_UNICODE_STRING));
				for (int i = 0; i < count; i++)
				{
					OUT_LSA_UNICODE_STRING name = (OUT_LSA_UNICODE_STRING)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(OUT_LSA_UNICODE_STRING));
					list.Add(Marshal.PtrToStringUni(name.Buffer, name.Length / 2));
				}
				return list;
			}
			finally
			{
				LsaFreeMemory(buffer);
			}
		}

		/// <summary>Removes the rights; false when the LSA knows no such account (it holds no rights).</summary>
		public bool RemoveRights(SecurityIdentifier sid, LSAAccountRights rights)
		{
			byte[] sidBytes = SidBytes(sid);
			foreach (string right in RightNames(rights))
			{
				LSA_UNICODE_STRING[] names = { new LSA_UNICODE_STRING(right) };
				uint status = LsaRemoveAccountRights(handle, sidBytes, false, names, 1);
				if (status == STATUS_OBJECT_NAME_NOT_FOUND)
				{
					return false;
				}
				Check(status);
			}
			return true;
		}

		public void Dispose()
		{
			if (handle != IntPtr.Zero)
			{
				LsaClose(handle);
				handle = IntPtr.Zero;
			}
		}

		/// <summary>Splits combined flags, since SePrivilege maps single rights only.</summary>
		private static IEnumerable<string> RightNames(LSAAccountRights rights)
		{
			foreach (LSAAccountRights right in Enum.GetValues(typeof(LSAAccountRights)))
			{
				if (right != LSAAccountRights.None && (rights & right) == right)
				{
					yield return SePrivilege.FromRight(right);
				}
			}
		}

		private static byte[] SidBytes(SecurityIdentifier sid)
		{
			byte[] bytes = new byte[sid.BinaryLength];
			sid.GetBinaryForm(bytes, 0);
			return bytes;
		}

		private static void Check(uint status)
		{
			if (status != 0)
			{
				throw new Win32Exception(LsaNtStatusToWinError(status));
			}
		}

		[DllImport("advapi32.dll")]
		private static extern uint LsaOpenPolicy(LSA_UNICODE_STRING[] systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, int desiredAccess, out IntPtr policyHandle);

		[DllImport("advapi32.dll")]
		private static extern uint LsaAddAccountRights(IntPtr policyHandle, byte[] accountSid, LSA_UNICODE_STRING[] userRights, int countOfRights);

		[DllImport("advapi32.dll")]
		private static extern uint LsaRemoveAccountRights(IntPtr policyHandle, byte[] accountSid, [MarshalAs(UnmanagedType.U1)] bool allRights, LSA_UNICODE_STRING[] userRights, int countOfRights);

		[DllImport("advapi32.dll")]
		private static extern uint LsaEnumerateAccountRights(IntPtr policyHandle, byte[] accountSid, out IntPtr userRights, out int countOfRights);

		[DllImport("advapi32.dll")]
		private static extern uint LsaFreeMemory(IntPtr buffer);

		[DllImport("advapi32.dll")]
		private static extern uint LsaClose(IntPtr objectHandle);

		[DllImport("advapi32.dll")]
		private static extern int LsaNtStatusToWinError(uint status);
	}
}
