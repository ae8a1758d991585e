/*
 * Reports whether the BelegMaster connection settings for an application drive can be loaded and a
 * license check passes, and exposes this to COM under a fixed class id. IsConfiguredAndActive
 * wraps LoadBMSettings, which reads the settings through BelegMaster and then overrides that
 * result with BMLizenzOk.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Vallalia.Common;

namespace DokumentZuordnung
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("DA4751C4-7604-43C5-A2B6-6C308FC1852E")]
    [ProgId("VallaliaPortal.BelegMasterSettings")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BelegMasterSettings : IComBelegMasterSettings
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BelegMasterSettings()
        {
        }

        /// <summary>
        /// The loaded values are thrown away; only the combined success of loading and the license
        /// check is returned.
        /// </summary>
        public bool IsConfiguredAndActive(string AppDrv)
        {
            var activeServer = BMServerSettings.bmDeactivated;
            var server = string.Empty;
            var port = 0;
            var database = string.Empty;
            var username = string.Empty;
            var password = string.Empty;

            return LoadBMSettings(AppDrv, ref activeServer, ref server, ref port, ref database, ref username, ref password);
        }

        [Obsolete("nicht mehr verwenden!")]
        public bool ShowBMSettings(string AppDrv, int OwnerForm)
        {
            return false;
        }

        public bool LoadBMSettings(string AppDrv, ref BMServerSettings Active, ref string Server, ref int Port,
            ref string Database, ref string UserName, ref string Password)
        {
            bool ret = false;

            // Loading runs before the license check, so the ref arguments are filled even when the
            // result is then forced to false.
            ret = BelegMaster.LoadBMSettings(AppDrv, ref Active, ref Server, ref Port, ref Database, ref UserName, ref Password);

            if (!BMLizenzOk(AppDrv))
                ret = false;

            return ret;
        }

        public bool BMLizenzOk(string AppDrv)
            => VallaliaLizenz.CheckLizenz(5300, 102, AppDrv) == VallaliaLizenzEnum.gueltig;
    }
}
