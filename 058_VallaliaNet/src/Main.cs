/*
 * Serves as the managed entry point that an RDP client calls to load a virtual channel plugin. The
 * static constructor runs first and hooks assembly resolution to the plugin's own folder.
 * VirtualChannelEntry then reads the client's entry-point structure and publishes four function
 * pointers as AppDomain data. It creates the channel manager and, only if that succeeds, starts a
 * timer that forces garbage collection every ten seconds.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.Versioning;
using System.Runtime;

namespace Vallalia.Net
{
    public static class Main
    {
        private static string currentDir;
        private static Timer gcTimer;
        private static Vallalia.Net.ClientVirtualChannelManager cvcManager;

        static Main()
        {
            currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Dependencies the runtime cannot find are loaded from currentDir, so this hook must
            // be registered before any plugin type is touched.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }
 
        /// <summary>
        /// Einstiegsfunktion, die vom RDP-Client nach dem Laden der Plugins aufgerufen wird.
        /// </summary>
        /// <param name="pEntryPoints">Pointer auf eine ChannelEntryPoints Struktur.</param>
        public static bool VirtualChannelEntry(IntPtr pEntryPoints)
        {
            ChannelEntryPoints entryPoints =
                (ChannelEntryPoints)Marshal.PtrToStructure(pEntryPoints, typeof(ChannelEntryPoints));

            // Die entryPoints an die AppDomain übergeben.
            IntPtr[] ptr = new IntPtr[4];
            // The array order is Init, Open, Write, Close, which differs from the struct order, so
            // readers of this data must use these indexes.
            ptr[0] = entryPoints.VirtualChannelInit;
            ptr[1] = entryPoints.VirtualChannelOpen;
            ptr[2] = entryPoints.VirtualChannelWrite;
            ptr[3] = entryPoints.VirtualChannelClose;
            AppDomain.CurrentDomain.SetData("vallalia.RDS.Client.EntryPoints", ptr);

            bool retVal = false;

            try
            {
                cvcManager = new ClientVirtualChannelManager();
                retVal = true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Error loading {0}: {1}", typeof(DirectCopyPlugin).Name, ex.ToString());
            }

            if (retVal)
            {
                // The first tick comes after 10000 ms and then repeats every 10000 ms, and the
                // static field keeps the timer alive.
                gcTimer = new Timer(new TimerCallback(OnTimerTick), null, 10000, 10000);
            }

            return retVal;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            AssemblyName name = new AssemblyName(args.Name);
            Trace.TraceInformation("Assembly {0} wird aus {1} geladen.", name, currentDir);
            // Only the simple name is used, so the lookup for "Foo, Version=1.0" becomes
            // currentDir\Foo.dll regardless of version.
            return Assembly.LoadFrom(Path.Combine(currentDir, name.Name + ".dll"));
        }

        private static void OnTimerTick(object state)
        {
            GC.Collect();
        }
    }
    #region Structs
    /// <summary>
    /// Die Einstiegspunkte des RDP-Clients.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct ChannelEntryPoints
    {
        /// <summary>
        /// With sequential layout, the field order must match the native structure, because
        /// marshalling maps fields by position.
        /// </summary>
        internal int Size;
        internal int ProtocolVersion;
        internal IntPtr VirtualChannelInit;
        internal IntPtr VirtualChannelOpen;
        internal IntPtr VirtualChannelClose;
        internal IntPtr VirtualChannelWrite;
    }
    #endregion
}
