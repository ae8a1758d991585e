/*
 * Reads the BelegMaster connection settings from the vallalia.cfg INI file under the given
 * application drive and decides whether BelegMaster can be used. It also checks a program licence
 * through VallaliaLizenz. LoadBMSettings fills all six ref parameters before it decides, so
 * callers get the values that were read even when it returns false.
 */
using System;

using Vallalia.Kanzlei.Portal;

namespace DokumentZuordnung
{
    internal static class BelegMaster
    {
        // BelegMaster-Einstellungen laden
        // Liefert True, wenn BelegMaster aktiviert ist.
        public static bool LoadBMSettings(string AppDrv, ref BMServerSettings Active, ref string Server, ref int Port, ref string Database, ref string UserName, ref string Password)
        {
            bool returnValue = false;
            string cfgFile = null;

            cfgFile = System.IO.Path.Combine(AppDrv, PortalConnection.CfgPath);

            // The stored integer is shifted by one before the cast, so a missing key (default 0)
            // becomes enum value 1 and a stored 1 becomes 2.
            Active = (BMServerSettings)(Tools.GetIntFromIniString(PortalConnection.BMSectionName, "Active", cfgFile, 0) + 1);
            Server = Tools.GetValueFromIniString(PortalConnection.BMSectionName, "Server", cfgFile, string.Empty);
            Port = Tools.GetIntFromIniString(PortalConnection.BMSectionName, "Port", cfgFile, 0);
            Database = Tools.GetValueFromIniString(PortalConnection.BMSectionName, "Database", cfgFile, string.Empty);
            UserName = Tools.GetValueFromIniString(PortalConnection.BMSectionName, "User", cfgFile, string.Empty);
            // The stored entry is passed through Tools.XORDecode with the hex-decoded
            // PortalConnection.BMLocalPassword as key; a missing entry goes in as an empty string.
            Password = Tools.XORDecode(Tools.GetValueFromIniString(PortalConnection.BMSectionName, "Password", cfgFile, string.Empty), Tools.DecodeStringHex(PortalConnection.BMLocalPassword), "", false);

            // bmHmSky counts as enabled without further checks. bmIntern needs server, a port
            // above zero, database, user and password all set. Any other value is reset to
            // bmDeactivated and returns false.
            switch (Active)
            {
                case BMServerSettings.bmHmSky:
                    returnValue = true;
                    break;
                case BMServerSettings.bmIntern:
                    returnValue = (!string.IsNullOrEmpty(Server) & Port > 0 & !string.IsNullOrEmpty(Database) & !string.IsNullOrEmpty(UserName) & !string.IsNullOrEmpty(Password));
                    break;
                default:
                    Active = BMServerSettings.bmDeactivated;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// The error flag on Obsolete makes any reference to this method a compile error.
        /// </summary>
        [Obsolete("wirds gebraucht?", true)]
        public static void SaveSettings(string AppDrv, BMServerSettings Mode, string Server, int Port, string Database, string User, string Password)
        {
        }


        /// <summary>
        /// True only when CheckLizenz reports Vorhanden; every other result counts as no licence.
        /// </summary>
        public static bool LizenzOk(string AppDrv, int progNumber, int uProgNumber)
        {
            return (Vallalia.Common.VallaliaLizenz.CheckLizenz(progNumber, uProgNumber, AppDrv) == Vallalia.Common.VallaliaLizenzEnum.Vorhanden);
        }

    }
}
