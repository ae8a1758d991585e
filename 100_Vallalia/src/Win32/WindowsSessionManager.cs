/*
 * Reads the process id, session id, user SID and elevation state once in the static constructor
 * and exposes them as read-only fields.
 */
namespace Vallalia.Win32 {
  using System.Diagnostics;
  using System.Security.Principal;
  using Vallalia.Security;
  public static class WindowsSessionManager {
    static WindowsSessionManager() {
      using (Process p = Process.GetCurrentProcess()) {
        ProcessId = p.Id;
        SessionId = p.SessionId;
      }
      // True only when UAC is available, enabled, and the current process is elevated.
      RunningElevated = UserAccountControl.IsAvailable && UserAccountControl.IsUACEnabled
        && UserAccountControl.IsCurrentProcessElevated;
      using (WindowsIdentity identity = WindowsIdentity.GetCurrent()) {
        UserSID = identity.User.Value;
      }
    }
    public static readonly bool RunningElevated;
    public static readonly int SessionId;
    public static readonly int ProcessId;
    public static readonly string UserSID;
    public static string AppendSessionInfo(string value) {
      // For example, "Lock" in session 1 for SID S-1-5-21-x while elevated becomes
      // "Lock#1#S-1-5-21-x!", so names differ per session, user and elevation.
      return value + "#" + SessionId + "#" + UserSID + (RunningElevated ? "!" : string.Empty);
    }
  }
}
