/*
 * Checks whether the remote desktop ActiveX control is registered for COM, finds its DLL if it is
 * not, and can register that DLL. Test follows the registry from ProgID to CLSID to DLL path. When
 * that chain fails, the file's presence decides between "not found" and "not registered". Register
 * stores a fresh Test result in Program.testValue, which TerminalWindow.Connect reads.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;


namespace Vallalia.Kanzlei.Scan {
	public class AxComponente {

		public enum TestValue {
			DllNotFound,
			DllNotRegistered,
			Ok
		}
		
		public static TestValue Test() {
			if (ExistMstscAX())
				return TestValue.Ok;
			string fn = GetFileName();
			if (string.IsNullOrEmpty(fn))
				return TestValue.DllNotFound;
			return TestValue.DllNotRegistered;
		}

		/// <summary>
		/// Each step reads a key's default value. A missing key or value gives null and ends with
		/// false, and the final DLL path must also exist on disk.
		/// </summary>
		private static bool ExistMstscAX() {
			string mstscax = (string)Registry.GetValue(@"HKEY_CLASSES_ROOT\MsTscAx.MsTscAx\CurVer", "", null);
			if (mstscax == null)
				return false;
			string clsid = (string)Registry.GetValue(string.Format(@"HKEY_CLASSES_ROOT\{0}\CLSID", mstscax), "", null);
			if (clsid == null)
				return false;
			string dllPath = (string)Registry.GetValue(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{0}\InprocServer32\", clsid), "", null);
			if(!File.Exists(dllPath))
				return false;
			return true;
		}

		public static string GetFileName() {
			string rdpFile = (string)Registry.GetValue(@"HKEY_CLASSES_ROOT\RDP.File\DefaultIcon", "", null);
			if (rdpFile == null)
				return null;
			// Each '?' becomes ':' before the directory is taken, and mstscax.dll is then looked
			// for in that same directory.
			rdpFile = rdpFile.Replace('?', ':');
			rdpFile = Path.GetDirectoryName(rdpFile);
			rdpFile = Path.Combine(rdpFile, "mstscax.dll");
			if (!File.Exists(rdpFile))
				return null;
			return rdpFile;
		}

		public static bool Register() {
			string rdpFile = GetFileName();
			if (rdpFile == null)
				return false;
			// COMRegistrationServices.Register returns true or throws, so a registration failure
			// reaches the caller as an exception, and Program.testValue changes only after
			// success.
			if(COMRegistrationServices.Register(rdpFile))
				Program.testValue = Test();
			return Program.testValue == TestValue.Ok;
		}

	}
}
