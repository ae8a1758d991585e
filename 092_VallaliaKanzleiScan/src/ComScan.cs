/*
 * COM-visible entry point that lets a native host drive scanning and document merging. The
 * constructor turns on visual styles and registers a resolver that loads missing dependencies from
 * this assembly's directory. SetDefaults must run before ScanDocument for stored settings to
 * apply. ScanDocument and MergeDocs wrap the host's window handle as the owner of their dialogs.
 * Dispose removes the resolver.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Vallalia.Interop;

namespace Vallalia.Kanzlei.Scan
{
    [ComVisible(true)]
    [Guid("14F0EAF4-AF98-46d4-965F-42B5E41036CF")]
    [ClassInterface(ClassInterfaceType.None)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ComScan : MarshalByRefObject, IComScan
    {
        /// <summary>
        /// Stays null until SetDefaults runs; ScanDocument then passes None for all three settings.
        /// </summary>
        private CentralConfig config;

        public ComScan()
        {
            EnableVisualStyles();

            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            
        }

        /// <summary>
        /// A request for "Foo, Version=…" looks for Foo.dll next to the executing assembly.
        /// Returning null when the file is missing or loading throws lets normal resolution fail as
        /// usual.
        /// </summary>
        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var asmName = new AssemblyName(args.Name);
            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            path = Path.Combine(path, asmName.Name + ".dll");

            try
            {
                System.Diagnostics.Trace.TraceInformation("ComScan -> AssemblyResolve Path: {0}", path);
                if (System.IO.File.Exists(path))
                {
                    return Assembly.LoadFrom(path);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("ComScan -> AssemblyResolve: {0}", ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// SetCompatibleTextRenderingDefault throws InvalidOperationException once a window exists,
        /// so catching it lets the component be created inside a host that already shows windows.
        /// </summary>
        private static void EnableVisualStyles()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
            }
            catch (InvalidOperationException)
            {
                // Ignorieren, falls bereits im Constructor aufgerufen.
            }
        }

        void IComScan.SetDefaults(string laufwerk, decimal firmaId)
        {
            // The decimal is truncated to long, so 0 selects the central section. A later call
            // replaces the stored settings.
            config = CentralConfig.Load(laufwerk, (long)firmaId);
        }

        string IComScan.ScanDocument(int HWnd, out string docName)
        {
            // A false result from the scan dialog becomes null for the host, while docName keeps
            // whatever ScanMultipage wrote.
            if (!VallaliaStapelScan.ScanMultipage(NativeAppWindow.FromHandle(new IntPtr(HWnd)),
                out string file, out docName, config?.ColorFormat ?? ColorFormat.None,
                config?.Resolution ?? CommonResolution.None,
                config?.FileFormat ?? FileFormat.None))
            {
                return null;
            }

            return file;
        }

        bool IComScan.MergeDocs(string PathName, int HWnd, out string OutputFileName, out string[] FilesToDelete)
        {
            return DocumentMergeWindow.MergeDocuments(NativeAppWindow.FromHandle(new IntPtr(HWnd)), PathName, out OutputFileName, out FilesToDelete);
        }

        void IComScan.Dispose()
        {
            // Without this the AppDomain event keeps a reference to this instance and its handler
            // stays active.
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
        }
    }
}
