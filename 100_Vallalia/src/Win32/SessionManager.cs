/*
 * Static wrappers over native session calls: power off, log off, lock the workstation, and two
 * terminal-services queries. Each action throws a Win32Exception built from the last native error
 * when its call reports failure.
 */
namespace Vallalia.Win32 {
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using Interop;
  public static class SessionManager {
    /// <summary>
    /// The shutdown privilege is enabled in the process token first, because ExitWindowsEx needs it
    /// to power off.
    /// </summary>
    public static void PowerOff() {
      IntPtr hToken;
      if (!NativeMethods.OpenProcessToken(new HandleRef(null, NativeMethods.GetCurrentProcess()),
      TokenAccess.TOKEN_ADJUST_PRIVILEGES | TokenAccess.TOKEN_QUERY, out hToken))
        throw new Win32Exception();
      try {
        var data = new NativeMethods.TOKEN_PRIVILEGES();
        // Resolves the shutdown privilege name into the LUID of the single privilege entry that is
        // then enabled.
        if (!NativeMethods.LookupPrivilegeValue(null, PrivilegeName.SE_SHUTDOWN_NAME, 
        ref data.Privileges[0].Luid)) {
          throw new Win32Exception();
        }
        data.Privileges[0].Attributes = PrivilegeAttributes.ENABLED;
        int returnLength;
        if (!NativeMethods.AdjustTokenPrivileges(hToken, false, data, 0, IntPtr.Zero, out returnLength))
          throw new Win32Exception();
      } finally {
        // The token handle is closed in finally, even when the lookup or the adjustment throws.
        NativeMethods.CloseHandle(hToken);
      }
      if (!NativeMethods.ExitWindowsEx(ExitWindowsFlags.POWEROFF, 
      ShutdownReasonCodes.FLAG_PLANNED)) throw new Win32Exception();
    }
    public static void Logoff() {
      // Logging off needs no privilege change, unlike PowerOff.
      if (!NativeMethods.ExitWindowsEx(ExitWindowsFlags.LOGOFF, 
      ShutdownReasonCodes.FLAG_PLANNED)) throw new Win32Exception();
    }
    public static void LockWorkstation() {
      if (!NativeMethods.LockWorkStation()) throw new Win32Exception();
    }
    /// <summary>
    /// A terminal server in application mode: Terminal Services installed, and more than one
    /// interactive session allowed.
    /// </summary>
    public static bool IsMultiUserTerminalServer { get {
      // For example, a mask with TERMINAL set and SINGLEUSERTS clear gives true, and one with both
      // bits set gives false.
      var mask = MyOSVersion.SuiteMask;
      return (mask & Common.SuiteMask.TERMINAL) != 0 && (mask & Common.SuiteMask.SINGLEUSERTS) == 0;
    } }
    public static bool RunningOnRDS { get {
      int length;
      IntPtr buffer;
      // Queries session id -1 on the current server handle, and the result buffer is allocated
      // natively.
      var flag = NativeMethods.WTSQuerySessionInformation(
        NativeMethods.WTS_CURRENT_SERVER_HANDLE, -1, WTS_INFO_CLASS.WTSClientProtocolType,
        out buffer, out length);
      if (flag) {
        short protocol = Marshal.ReadInt16(buffer);
        // The buffer is freed right after the 16-bit protocol value is read. True is returned only
        // when that value is 2.
        NativeMethods.WTSFreeMemory(buffer);
        return protocol == 2;
      } else {
        // A failed query yields false instead of an exception.
        return false;
      }
    } }
  }
}
