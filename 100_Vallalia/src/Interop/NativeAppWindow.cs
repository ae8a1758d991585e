using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Vallalia.Interop {

  /// <summary>
  ///   Stellt ein .NET Win32 Anwendungsfenster dar.
  /// </summary>
  [DebuggerDisplay("{Handle} {Caption}")]
  public class NativeAppWindow : IWin32Window {
    private NativeAppWindow(IntPtr handle) {
      Handle = handle;
    }

    /// <summary>
    ///   Erstellt ein neues <see cref="NativeAppWindow"/>-Objekt für das angegebene Fensterhandle.
    /// </summary>
    /// <param name="handle">Das Fensterhandle.</param>
    /// <returns>Ein <see cref="NativeAppWindow"/>-Objekt für das angegebene Fensterhandle, ansonsten <c>null</c>.</returns>
    public static NativeAppWindow FromHandle(IntPtr handle) {
      // Handles that are zero or no longer name a window yield null instead of an object.
      if (handle != IntPtr.Zero && NativeMethods.IsWindow(handle)) {
        return new NativeAppWindow(handle);
      }
      return null;
    }

    public IntPtr Handle {
      get;
      private set;
    }

    public string Caption {
      get {
        var handleRef = new HandleRef(this, Handle);

        var len = NativeMethods.GetWindowTextLength(handleRef);
        if (len == 0) {
          // Ist der Rückgabewert 0, hat das Fenster entweder keinen Text oder es ist ein Fehler aufgetreten.
          len = Marshal.GetLastWin32Error();
          if (len != 0) {
            // An error occured -> return the error message.
            return new Win32Exception(len).Message;
          }
          // No window text
          return string.Empty;
        } else {
          // One extra character leaves room for the terminating null, so the text is not cut
          // short.
          var sb = new StringBuilder(len + 1);
          if (NativeMethods.GetWindowText(handleRef, sb, sb.Capacity) > 0) {
            return sb.ToString();
          } else {
            return new Win32Exception(Marshal.GetLastWin32Error()).Message;
          }
        }
      }
    }

    public bool Visible {
      get {
        return NativeMethods.IsWindowVisible(Handle);
      }
    }

    public bool IsMinimized {
      get {
        return NativeMethods.IsIconic(Handle);
      }
    }

    public bool Restore() {
      return NativeMethods.ShowWindow(Handle, NativeMethods.ShowWindowCommands.Restore);
    }
  }
}
