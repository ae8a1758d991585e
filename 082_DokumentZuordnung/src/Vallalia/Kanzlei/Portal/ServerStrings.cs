namespace Vallalia.Kanzlei.Portal
{
    using Vallalia.Portal.Connection;

    /// <summary>
    /// Portal addresses of the Kanzlei portal managers: the script folders under the portal
    /// server that ServerInformation has loaded, and the script names the managers append.
    /// </summary>
    internal static class ServerStrings
    {
        /// <summary>
        /// Portal server with a closing slash; PortalConnection appends relative script paths.
        /// </summary>
        public static string server => ServerInformation.PortalServer + "/";

        /// <summary>
        /// Folder of the portal.con scripts (clearing balance, DTS download and upload).
        /// </summary>
        public static string Condir() => ServerInformation.PortalConServer;

        /// <summary>
        /// Folder of the DTS scripts of the Fibu document transfer.
        /// </summary>
        public static string CondirDtsFibdk() => ServerInformation.PortalServer + "/dts.fibdk"; // guess: folder name

        public const string getsaldo_script = "getSaldo.php";
        public const string setsaldo_script = "setSaldo.php"; // guess: named like getSaldo.php
        public const string download_script = "getDTSDownload.php";
        public const string upload_script = "upload_dts.php"; // guess: named like ServerInformation.ScriptUploadDts

        // guess: the script names of the Fibu document transfer
        public const string dts_availabledocs_script = "availableDocs.php";
        public const string dts_download_script = "download.php";
        public const string dts_download_status_script = "downloadStatus.php";
        public const string dts_upload_script = "upload.php";
        public const string dts_delete_script = "delete.php";
    }
}
