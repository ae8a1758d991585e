using System.ComponentModel;
using System.Runtime.InteropServices;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Io
{
    /// <summary>
    /// Maps and unmaps drive letters to UNC shares through the Win32 WNet functions in mpr.dll,
    /// using the current user's credentials.
    /// </summary>
    public static class DriveMapper
    {
        #region DllImports

        [DllImport("mpr.dll", EntryPoint = "WNetAddConnection2")]
        private static extern ErrorCodes WNetAddConnection2(ref Netresource oNetworkResource, string sPassword, string sUserName, int iFlags);

        [DllImport("mpr.dll", EntryPoint = "WNetCancelConnection2")]
        private static extern ErrorCodes WNetCancelConnection2(string sLocalName, uint iFlags, int iForce);

        #endregion

        #region Structures

        /// <summary>
        /// The field order has to match the native NETRESOURCE layout, because the struct is passed
        /// by ref to WNetAddConnection2.
        /// </summary>
        private struct Netresource
        {
            public ResourceScope ResourceScope;
            public ResourceType ResourceType;
            public ResourceDisplayType DisplayType;
            public ResourceUsage ResourceUsage;
            public string LocalName;
            public string RemoteName;
            public string Comments;
            public string Provider;
        }

        #endregion

        #region Enumerated Values

        private enum ResourceScope
        {
            ResourceConnected = 0x00000001,
            ResourceGlobalnet = 0x00000002,
            ResourceRemembered = 0x00000003,
            ResourceRecent = 0x00000004,
            ResourceContext = 0x00000005
        }

        private enum ResourceType
        {
            ResourcetypeAny = 0x00000000,
            ResourcetypeDisk = 0x00000001,
            ResourcetypePrint = 0x00000002,
            ResourcetypeReserved = 0x00000003,
        }

        private enum ResourceUsage
        {
            ResourceusageConnectable = 0x00000001,
            ResourceusageContainer = 0x00000002,
            ResourceusageNolocaldevice = 0x00000004,
            ResourceusageSibling = 0x00000008,
            ResourceusageAttached = 0x00000010,
        }

        private enum ResourceDisplayType
        {
            ResourcedisplaytypeGeneric = 0x00000000,
            ResourcedisplaytypeDomain = 0x00000001,
            ResourcedisplaytypeServer = 0x00000002,
            ResourcedisplaytypeShare = 0x00000003,
            ResourcedisplaytypeFile = 0x00000004,
            ResourcedisplaytypeGroup = 0x00000005,
            ResourcedisplaytypeNetwork = 0x00000006,
            ResourcedisplaytypeRoot = 0x00000007,
            ResourcedisplaytypeShareadmin = 0x00000008,
            ResourcedisplaytypeDirectory = 0x00000009,
            ResourcedisplaytypeTree = 0x0000000a,
            ResourcedisplaytypeNdscontainer = 0x0000000b,
        }

        /// <summary>
        ///   Win32 error codes that can be returned by WNetUseConnection</summary>
        public enum ErrorCodes
        {
            /// <summary>
            ///   The operation completed successfully.</summary>
            [Description("The operation completed successfully.")]
            Success = 0,

            /// <summary>
            ///   Access is denied.</summary>
            [Description("Access is denied.")]
            AccessDenied = 5,

            /// <summary>
            ///   The network resource type is not correct.</summary>
            [Description("The network resource type is not correct.")]
            BadDevType = 66,

            /// <summary>
            ///   The network name cannot be found.</summary>
            [Description("The network name cannot be found.")]
            BadNetName = 67,

            /// <summary>
            ///   The local device name is already in use.</summary>
            [Description("The local device name is already in use.")]
            AlreadyAssigned = 85,

            /// <summary>
            ///   The specified network password is not correct.</summary>
            [Description("The specified network password is not correct.")]
            InvalidPassword = 86,

            /// <summary>
            ///   The parameter is incorrect.</summary>
            [Description("The parameter is incorrect.")]
            InvalidParameter = 87,

            /// <summary>
            ///   The requested resource is in use.</summary>
            [Description("The requested resource is in use.")]
            Busy = 170,

            /// <summary>
            ///   Attempt to access invalid address.</summary>
            [Description("Attempt to access invalid address.")]
            InvalidAddress = 487,

            /// <summary>
            ///   The specified device name is invalid.</summary>
            [Description("The specified device name is invalid.")]
            BadDevice = 1200,

            /// <summary>
            ///   The local device name has a remembered connection to another network resource.</summary>
            [Description("The local device name has a remembered connection to another network resource.")]
            DeviceAlreadyRemembered = 1202,

            /// <summary>
            ///   The network path was either typed incorrectly, does not exist, or the network provider is not currently available. Please try retyping the path or contact your network administrator.</summary>
            [Description("The network path was either typed incorrectly, does not exist, or the network provider is not currently available. Please try retyping the path or contact your network administrator.")]
            NoNetOrBadPath = 1203,

            /// <summary>
            ///   The specified network provider name is invalid.</summary>
            [Description("The specified network provider name is invalid.")]
            BadProvider = 1204,

            /// <summary>
            ///   Unable to open the network connection profile.</summary>
            [Description("Unable to open the network connection profile.")]
            CannotOpenProfile = 1205,

            /// <summary>
            ///   The network connection profile is corrupted.</summary>
            [Description("The network connection profile is corrupted.")]
            BadProfile = 1206,

            /// <summary>
            ///   An extended error has occurred.</summary>
            [Description("An extended error has occurred.")]
            ExtendedError = 1208,

            /// <summary>
            ///   The network is not present or not started.</summary>
            [Description("The network is not present or not started.")]
            NoNetwork = 1222,

            /// <summary>
            ///   The operation was canceled by the user.</summary>
            [Description("The operation was canceled by the user.")]
            Cancelled = 1223,

            /// <summary>
            ///   The user name or password is incorrect.</summary>
            [Description("The user name or password is incorrect.")]
            LogonFailure = 1326,

            /// <summary>
            ///   The specified username is invalid.</summary>
            [Description("The specified username is invalid.")]
            BadUsername = 2202,

            /// <summary>
            ///   This network connection does not exist.</summary>
            [Description("This network connection does not exist.")]
            NotConnected = 2250,

            /// <summary>
            ///   This network connection has files open or requests pending.</summary>
            [Description("This network connection has files open or requests pending.")]
            OpenFiles = 2401,

            /// <summary>
            ///   The device is in use by an active process and cannot be disconnected.</summary>
            [Description("The device is in use by an active process and cannot be disconnected.")]
            DeviceInUse = 2404,
        }

        #endregion

        [PublicAPI]
        public static ErrorCodes MapNetworkDrive(char driveLetter, string networkPath, bool disconnectFirst = false)
        {
            // A trailing backslash is removed because the remote name has to be given without one,
            // for example \\server\share rather than \\server\share\.
            networkPath = networkPath.TrimEnd('\\');

            Netresource n = new Netresource
            {
                ResourceType = ResourceType.ResourcetypeDisk,
                LocalName = driveLetter + ":",
                RemoteName = networkPath
            };

            // Without disconnectFirst, an occupied letter makes the call return an error such as
            // AlreadyAssigned instead of replacing the mapping.
            if (!disconnectFirst)
            {
                return WNetAddConnection2(ref n, null, null, 0);
            }

            // Only network drives are disconnected here. A local drive with the same letter is
            // left alone and the mapping then fails.
            if (IsDriveMapped(driveLetter))
            {
                DisconnectNetworkDrive(driveLetter, forceDisconnect: true);
            }

            // The result of the forced disconnect is not checked, so any failure shows up as the
            // error code of this call.
            return WNetAddConnection2(ref n, null, null, 0);
        }

        [PublicAPI]
        public static string GetDriveMapping(char driveLetter)
        {
            string localpath = driveLetter + ":\\";
            // An empty string means either no mapping or an unresolvable path. LocalToUnc
            // returning the input unchanged is treated as "not mapped".
            string unc = FileUtils.LocalToUnc(localpath, 2000);
            if (unc == null || string.Equals(unc, localpath, System.StringComparison.InvariantCultureIgnoreCase))
            {
                return string.Empty;
            }

            return unc;
        }

        [PublicAPI]
        public static ErrorCodes DisconnectNetworkDrive(char driveLetter, bool forceDisconnect)
        {
            // Flags 0 means a persistent mapping stays remembered for later logons.
            // forceDisconnect also drops the connection when files are open.
            return WNetCancelConnection2(driveLetter + ":", 0, forceDisconnect ? 1 : 0);
        }

        [PublicAPI]
        public static bool IsDriveMapped(char driveLetter)
        {
            var drives = System.Environment.GetLogicalDrives();
            foreach (var drive in drives)
            {
                // Only letters that currently exist as logical drives are checked, so a remembered
                // but disconnected mapping counts as not mapped.
                if (drive.Equals(driveLetter + @":\", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return FileUtils.IsNetworkDrive(driveLetter);
                }
            }

            return false;
        }
    }
}
