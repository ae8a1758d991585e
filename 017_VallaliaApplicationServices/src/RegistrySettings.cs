using Microsoft.Win32;

namespace Vallalia.ApplicationServices
{
    internal static class RegistrySettings
    {
        /// <summary>
        /// Gibt das lokale Programmverzeichnis aus der Registry zurück.
        /// </summary>        
		public static string LocalInstallDir {
			get {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\vallalia")) {

                    if (key != null)
                        return key.GetValue("Programmverzeichnis") as string;
                }

                return null;
            }
		}

        /// <summary>
        /// Gibt das laut Registry zu verwendende zentrale Laufwerk an.
        /// </summary>        
        public static string ZentralesLaufwerk
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\vallalia\Allgemein"))
                {

                    if (key != null)
                        return key.GetValue("ZentralesLaufwerk") as string;
                }

                return null;
            }
        }
    }
}
