/*
 * Produces RTF text for a Baustein by creating a print manager type from a separately loaded UI
 * assembly through reflection and calling its CreateAuswertungRtf method. GetAssembly first tries
 * a strong-named load and, if that fails, loads the DLL file from a folder chosen by where the
 * application started.
 */
using System;

namespace Vallalia.Beratung.Wrapper.LatSteuern
{
    using Reflection = System.Reflection;
    using Windows = System.Windows.Forms;

    static class LatenteSteuernManager
    {
        #region Methods (2)

        // Internal Methods (1) 

        internal static string CreateRtf(Baustein baustein, Vallalia.Rechnungswesen.LatenteSteuern ls, Vallalia.Rechnungswesen.GliederungCalculator gc, DateTime stichtag, Vallalia.Rechnungswesen.LatenteSteuernAuswertungen auswertung, string fontName)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");
            if (ls == null)
                throw new ArgumentNullException("ls");
            if (gc == null)
                throw new ArgumentNullException("gc");

            // The assembly is resolved again on every call; nothing here caches it.
            Reflection.Assembly asm = GetAssembly();
            Type printSelectionType = asm.GetType("Vallalia.Rechnungswesen.LatenteSteuernPrintManager");

            // The arguments must match a public constructor of the print manager by position:
            // PgMandant, ls, gc, then stichtag.
            object obj = Activator.CreateInstance(printSelectionType, baustein.BausteinAdresse.PgMandant, ls, gc, stichtag);

            // The lookup needs an exact match on a public instance method. The manager pool and
            // connection pool come from baustein, while auswertung and fontName come from the
            // caller without null checks.
            Reflection.MethodInfo createAuswertungRtf = printSelectionType.GetMethod("CreateAuswertungRtf",
                Reflection.BindingFlags.Public | Reflection.BindingFlags.Instance,
                null,
                new[] {
                    typeof(ManagerPool), 
                    typeof(Vallalia.Data.VallaliaConnectionPool),
                    typeof(Vallalia.Rechnungswesen.LatenteSteuernAuswertungen),
                    typeof(string) },
                null);

            
            // The as cast yields null when the method returns anything other than a string, so
            // callers can receive null.
            string rtf = createAuswertungRtf.Invoke(obj, new object[] { baustein.GetManagerPool(), baustein.GetConnPool(), auswertung, fontName}) as string;

            return rtf;
        }

        // Private Methods (1) 

        private static Reflection.Assembly GetAssembly()
        {
            try
            {
                return Reflection.Assembly.Load(new Reflection.AssemblyName("Vallalia.Rechnungswesen.UI, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8"));
            }
            catch
            {
                // Any failure of Load lands here. Example: a StartupPath ending in bin\Debug tries
                // the binaries folder first, while one ending in bin\Release goes straight to
                // LocalAssemblyDir.
                string localpath = string.Empty;
                if (Windows.Application.StartupPath.EndsWith("debug", StringComparison.OrdinalIgnoreCase))
                    localpath = System.IO.Path.Combine(Vallalia.IO.Path.GetVallaliaBinariesFolder(null), "Vallalia.Rechnungswesen.UI.dll");
                if (string.IsNullOrEmpty(localpath) || !System.IO.File.Exists(localpath))
                    localpath = System.IO.Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "Vallalia.Rechnungswesen.UI.dll");
                // If the file is not at the chosen path either, the exception from LoadFrom
                // reaches the caller of CreateRtf.
                return Reflection.Assembly.LoadFrom(localpath);
            }
            finally
            {
                string cfg = Vallalia.Config.Winmenue.LocalAssemblyDir;
            }
        }

        #endregion Methods
    }
}
