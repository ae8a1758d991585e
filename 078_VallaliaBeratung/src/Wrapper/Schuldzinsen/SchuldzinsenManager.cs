/*
 * Wraps three entry points of a separately loaded library by reflection. A direct analysis and a
 * selection dialog each yield a PrintSelection object, and CreateRtf turns such an object into RTF
 * text. PrintSelection is only known at run time, so it travels as object, and CreateRtf can only
 * be invoked with an instance of that loaded type. SingleAnalysis and ShowDialogPrintSelection
 * return false when the address has no PgMandant.
 */
using System;

namespace Vallalia.Beratung.Wrapper.Schuldzinsen
{
    using Reflection = System.Reflection;
    using Windows = System.Windows.Forms;

    static class SchuldzinsenManager
    {
        #region Methods (4)

        // Internal Methods (3) 

        internal static bool SingleAnalysis(Baustein baustein, BausteinAdresse adresse, out object printSelection)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");
            if (adresse == null)
                throw new ArgumentNullException("adresse");

            // printSelection must be assigned before any return because it is an out parameter;
            // false with null is the result for an address without PgMandant.
            printSelection = null;
            if (adresse.PgMandant == null)
                return false;

            Reflection.Assembly asm = GetAssembly();
            Type managerType = asm.GetType("Vallalia.SchuldzinsenLib.Models.SchuldzinsenManager");
            Type printSelType = asm.GetType("Vallalia.SchuldzinsenLib.Models.PrintSelection");

            // The fourth parameter is by-reference through MakeByRefType, matching an out or ref
            // PrintSelection in the library method; without it the lookup finds no overload.
            Reflection.MethodInfo singleAnalysisMi = managerType.GetMethod("SingleAnalysis",
                Reflection.BindingFlags.Public | Reflection.BindingFlags.Static,
                null,
                new[] { typeof(ManagerPool), typeof(DrariRia.Mandant), typeof(DateTime), printSelType.MakeByRefType() },
                null);

            object[] args = new object[] { baustein.GetManagerPool(), adresse.PgMandant, baustein.StichTagBilanz, null };

            // Reflection writes by-reference results back into the args array, so the selection is
            // read from args[3] after Invoke. The bool cast expects the library method to return
            // bool.
            bool ok = (bool)singleAnalysisMi.Invoke(null, args);
            if (ok)
            {
                printSelection = args[3];
                return true;
            }

            return false;
        }

        internal static bool ShowDialogPrintSelection(Baustein baustein, BausteinAdresse adresse, out object printSelection)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");
            if (adresse == null)
                throw new ArgumentNullException("adresse");

            // Unlike in SingleAnalysis, the assembly is loaded before the PgMandant check, so a
            // load failure throws even for an address that would otherwise return false.
            Reflection.Assembly asm = GetAssembly();
            Type printSelectionDialogType = asm.GetType("Vallalia.SchuldzinsenLib.Dialogs.PrintSelectionDialog");

            printSelection = null;
            if (adresse.PgMandant == null)
                return false;

            // Arguments are matched to the dialog's constructor by position: client, balance date,
            // then VallaliaLw.
            using (var dlg = Activator.CreateInstance(printSelectionDialogType, adresse.PgMandant, baustein.StichTagBilanz, baustein.VallaliaLw) as Windows.Form)
            {
                // The as cast gives null if the created object is not a Form, and the using block
                // tolerates a null variable.
                if (dlg == null)
                    return false;

                // Any dialog result other than OK, such as cancelling, gives false with
                // printSelection left null.
                bool ok = baustein.ShowDialog(dlg) == Windows.DialogResult.OK;
                if (!ok)
                    return false;

                // Selection is looked up on the dialog's runtime type, and its value is read
                // before the using block disposes the dialog.
                Reflection.PropertyInfo printSelectionInfo = dlg.GetType().GetProperty("Selection");
                printSelection = printSelectionInfo.GetValue(dlg, null);

                // A dialog confirmed with OK but without a selection still yields false.
                return printSelection != null;
            }
        }
        internal static string CreateRtf(Baustein baustein, BausteinAdresse adresse, string fontName, object printSelection)
        {
            if (baustein == null)
                throw new ArgumentNullException("baustein");
            if (adresse == null)
                throw new ArgumentNullException("adresse");
            // Invoke below rejects an object that is not of the loaded PrintSelection type; the
            // instances handed out by SingleAnalysis and ShowDialogPrintSelection are of that
            // type.
            if (printSelection == null)
                throw new ArgumentNullException("printSelection");

            Reflection.Assembly asm = GetAssembly();
            Type printManagerType = asm.GetType("Vallalia.SchuldzinsenLib.Models.SchuldzinsenPrintManager");
            Type printSelType = asm.GetType("Vallalia.SchuldzinsenLib.Models.PrintSelection");
            
            Reflection.MethodInfo createRtfMi = printManagerType.GetMethod("CreateRtf", 
                Reflection.BindingFlags.Public | Reflection.BindingFlags.Static, 
                null,
                new[] { typeof(ManagerPool), typeof(DrariRia.Mandant), typeof(DateTime), typeof(string), printSelType },
                null);

            string rtf = createRtfMi.Invoke(null, new object[] { baustein.GetManagerPool(), adresse.PgMandant, baustein.StichTagBilanz, fontName, printSelection }) as string;

            return rtf;
        }

        // Private Methods (1) 

        private static Reflection.Assembly GetAssembly()
        {
            try
            {
                return Reflection.Assembly.Load(new Reflection.AssemblyName("Vallalia.SchuldzinsenLib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8"));
            }
            catch
            {
                string localpath = string.Empty;
                // Only a StartupPath ending in "debug", in any letter case, tries the binaries
                // folder. Otherwise, or when that file is missing, LocalAssemblyDir is used.
                if (Windows.Application.StartupPath.EndsWith("debug", StringComparison.OrdinalIgnoreCase))
                    localpath = System.IO.Path.Combine(Vallalia.IO.Path.GetVallaliaBinariesFolder(null), "Vallalia.SchuldzinsenLib.dll");
                if (string.IsNullOrEmpty(localpath) || !System.IO.File.Exists(localpath))
                    localpath = System.IO.Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "Vallalia.SchuldzinsenLib.dll");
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
