using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Vallalia.Interop
{
    /// <summary>
    /// Registration of a COM-visible Windows Forms control as ActiveX control (called from its ComRegisterFunction and
    /// ComUnregisterFunction, after regasm wrote the class keys): the Control, MiscStatus, TypeLib, Version and control
    /// category keys under HKCR\CLSID\{guid}. RegisterControl also sets the web browser mode (FEATURE_BROWSER_EMULATION)
    /// for the programs beside the control's assembly, which host it.
    /// </summary>
    public static class ActiveXRegistration
    {
        private const string CatIdControl = "{40FC6ED4-2438-11CF-A3DB-080036F12502}";
        private const string BrowserEmulationKey = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

        public static void RegisterControl(Type t, WebBrowserVersion browserVersion)
        {
            CheckControl(t);
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + t.GUID.ToString("B")))
            {
                key.CreateSubKey("Control").Close();
                using (RegistryKey miscStatus = key.CreateSubKey("MiscStatus"))
                {
                    miscStatus.SetValue(string.Empty, "0");
                    // OLEMISC_RECOMPOSEONRESIZE | OLEMISC_INSIDEOUT | OLEMISC_ACTIVATEWHENVISIBLE | OLEMISC_SETCLIENTSITEFIRST
                    using (RegistryKey content = miscStatus.CreateSubKey("1"))
                    {
                        content.SetValue(string.Empty, "131457");
                    }
                }
                using (RegistryKey typeLib = key.CreateSubKey("TypeLib"))
                {
                    typeLib.SetValue(string.Empty, Marshal.GetTypeLibGuidForAssembly(t.Assembly).ToString("B"));
                }
                Version version = t.Assembly.GetName().Version;
                using (RegistryKey versionKey = key.CreateSubKey("Version"))
                {
                    versionKey.SetValue(string.Empty, version.Major + "." + version.Minor);
                }
                key.CreateSubKey(@"Implemented Categories\" + CatIdControl).Close();
            }

            string directory = Path.GetDirectoryName(new Uri(t.Assembly.CodeBase).LocalPath);
            using (RegistryKey emulation = Registry.LocalMachine.CreateSubKey(BrowserEmulationKey))
            {
                foreach (string exe in Directory.GetFiles(directory, "*.exe"))
                {
                    emulation.SetValue(Path.GetFileName(exe), (int)browserVersion, RegistryValueKind.DWord);
                }
            }
        }

        public static void UnregisterControl(Type t)
        {
            CheckControl(t);
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B"), true))
            {
                if (key == null)
                {
                    return;
                }
                foreach (string name in new[] { "Control", "MiscStatus", "TypeLib", "Version", @"Implemented Categories\" + CatIdControl })
                {
                    key.DeleteSubKeyTree(name, false);
                }
            }
        }

        private static void CheckControl(Type t)
        {
            if (t == null)
            {
                throw new ArgumentNullException("t");
            }
            if (!typeof(Control).IsAssignableFrom(t))
            {
                throw new ControlNotFoundException(string.Format("{0} ist keine Steuerung.", t.FullName));
            }
        }
    }
}
