/*
 * Turns the last Win32 error code into a Win32Exception with the given message; call it right
 * after the failing native call.
 */
namespace Vallalia.ApplicationServices {
    using System.Runtime.InteropServices;
    using System.ComponentModel;

    internal static class ExceptionUtils {
        internal static Win32Exception GetWin32Exception(string message) {
            int winErrNr = Marshal.GetLastWin32Error();
            return new Win32Exception(winErrNr, message);
        }
    }
}
