using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Vallalia.Tests.Deployment;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The scan client's start (001_Vallalia/src/Kanzlei/Scan/Program.cs): it opens the portal sign-in, and a sign-in
    /// closed without signing in ends the program (exit code 0) before any main window. The test closes the
    /// window as a window manager does, through the X server (the tests run under xvfb-run).
    /// </summary>
    public class AspClientStartTests
    {
        [Fact]
        public void TheStartOpensTheSignInAndEndsWhenItIsClosed()
        {
            var exe = BuiltProgram.CopyToTemp(BuiltProgram.Find("001_Vallalia", "ASPClient.exe"));
            var home = Path.Combine(Path.GetDirectoryName(exe), "home");
            Directory.CreateDirectory(home);
            try
            {
                var psi = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(exe) };
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                psi.EnvironmentVariables["HOME"] = home;
                using (var p = Process.Start(psi))
                {
                    try
                    {
                        Assert.True(X11.Close("Serveranmeldung", TimeSpan.FromSeconds(60), () => p.HasExited), "the start opened no sign-in window");
                        Assert.True(p.WaitForExit(30000), "the start did not end after its sign-in was closed");
                        Assert.Equal(0, p.ExitCode);
                    }
                    finally
                    {
                        if (!p.HasExited) p.Kill();
                    }
                }
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(exe), true);
            }
        }

        /// <summary>Finds a top-level window by its title and asks it to close (WM_DELETE_WINDOW).</summary>
        private static class X11
        {
            internal static bool Close(string title, TimeSpan timeout, Func<bool> gone)
            {
                var display = XOpenDisplay(null);
                Assert.NotEqual(IntPtr.Zero, display);
                var ev = Marshal.AllocHGlobal(192);
                try
                {
                    var deadline = DateTime.UtcNow + timeout;
                    var window = IntPtr.Zero;
                    while (DateTime.UtcNow < deadline && !gone() && (window = Find(display, XDefaultRootWindow(display), title)) == IntPtr.Zero)
                        Thread.Sleep(250);
                    if (window == IntPtr.Zero)
                        return false;

                    // The window takes the request once it is shown.
                    Thread.Sleep(2000);
                    // An XClientMessageEvent (64-bit layout): type, serial, send_event, display, window,
                    // message_type, format, data.l[0].
                    for (var i = 0; i < 192; i += 8) Marshal.WriteInt64(ev, i, 0);
                    Marshal.WriteInt32(ev, 0, 33);
                    Marshal.WriteInt32(ev, 16, 1);
                    Marshal.WriteIntPtr(ev, 24, display);
                    Marshal.WriteIntPtr(ev, 32, window);
                    Marshal.WriteIntPtr(ev, 40, XInternAtom(display, "WM_PROTOCOLS", false));
                    Marshal.WriteInt32(ev, 48, 32);
                    Marshal.WriteIntPtr(ev, 56, XInternAtom(display, "WM_DELETE_WINDOW", false));
                    XSendEvent(display, window, false, IntPtr.Zero, ev);
                    XSync(display, false);
                    return true;
                }
                finally
                {
                    Marshal.FreeHGlobal(ev);
                    XCloseDisplay(display);
                }
            }

            private static IntPtr Find(IntPtr display, IntPtr window, string title)
            {
                if (XFetchName(display, window, out var name) != 0 && name != IntPtr.Zero)
                {
                    var found = Marshal.PtrToStringAnsi(name) == title;
                    XFree(name);
                    if (found)
                        return window;
                }
                if (XQueryTree(display, window, out _, out _, out var children, out var count) == 0)
                    return IntPtr.Zero;
                try
                {
                    for (var i = 0; i < count; i++)
                    {
                        var hit = Find(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), title);
                        if (hit != IntPtr.Zero)
                            return hit;
                    }
                }
                finally
                {
                    if (children != IntPtr.Zero) XFree(children);
                }
                return IntPtr.Zero;
            }

            [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(string name);
            [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
            [DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
            [DllImport("libX11.so.6")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
            [DllImport("libX11.so.6")] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
            [DllImport("libX11.so.6")] private static extern int XFree(IntPtr data);
            [DllImport("libX11.so.6")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
            [DllImport("libX11.so.6")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, IntPtr ev);
            [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
        }
    }
}
