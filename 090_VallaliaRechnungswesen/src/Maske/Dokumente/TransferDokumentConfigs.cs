/*
 * Reads the document pool's manual-import settings through the management's ReadConfig and lists
 * the files in the configured folder that may be imported. HasManualAutomaticImportableFiles calls
 * GetManualImportConfigs first and then GetImportableFiles, which filters the files by
 * GetImportableExtensions. The key strings are the names under which these settings are read.
 */
using System.IO;
using System.Linq;

namespace Vallalia.Rechnungswesen.Maske.Dokumente
{
    public static class TransferDokumentConfigs
    {
        public static readonly string ConfigProgramm = "vallalia.fibu";

        public static readonly string ConfigSection = "Dokumentenpool";

        internal static string ConfigKeyMainShowThumb = "showThumb";

        internal static string ConfigKeyMainShowListDesc = "showListDesc";

        internal static string ConfigKeyMainIsActiveOrderByDatum = "showListOrderDatSkyZug";

        internal static string ConfigKeyMainShowRotated = "showRotated";

        internal static string ConfigKeyMainDokumenteThumbFaktor = "dokThumbFaktor";

        internal static readonly string ConfigKeyManualImportFolder = "OFDManPath";

        internal static readonly string ConfigKeyManualImportFolderDeleteFiles = "OFDManPathDeleteFiles";

        internal static readonly string ConfigKeyManualImportFolderImportOnPoolStart = "OFDManPathImpOnPoolStart";

        #region Manual Import

        internal static void GetManualImportConfigs(ITransferDokumentManagement management, out string importFolder, out bool importFolderDeleteFiles, out bool importFolderImportOnPoolStart)
        {
            importFolder = management?.ReadConfig(ConfigKeyManualImportFolder);

            var x = management?.ReadConfig(ConfigKeyManualImportFolderDeleteFiles);
            // A missing or empty value counts as enabled, so a null management gives true here.
            // Otherwise only "1" enables it, and "0" gives false.
            importFolderDeleteFiles = string.IsNullOrEmpty(x) || x == "1";

            var y = management?.ReadConfig(ConfigKeyManualImportFolderImportOnPoolStart);
            // Unlike the delete flag, this one is enabled only by exactly "1", so null or empty
            // gives false.
            importFolderImportOnPoolStart = y == "1";
        }

        public static bool HasManualAutomaticImportableFiles(ITransferDokumentManagement management, out string[] files)
        {
            GetManualImportConfigs(management, out var importFolder, out var importFolderDeleteFiles, out var importFolderImportOnPoolStart);

            // Automatic import needs both flags on and an existing folder. Otherwise files is null
            // and the result is false.
            if (importFolderDeleteFiles && importFolderImportOnPoolStart && !string.IsNullOrEmpty(importFolder) && Directory.Exists(importFolder))
                return GetImportableFiles(importFolder, out files);

            files = null;

            return false;
        }

        internal static bool GetImportableFiles(string importFolder, out string[] files)
        {
            if (!string.IsNullOrEmpty(importFolder) && Directory.Exists(importFolder))
            {
                var allowedExts = GetImportableExtensions();
                // Only files directly in the folder are listed, and the extension compare ignores
                // case, so "Scan.PDF" matches ".pdf".
                files = Directory.GetFiles(importFolder)
                    .Where(x => !string.IsNullOrEmpty(x) && allowedExts.Any(y => string.Equals(Path.GetExtension(x), y, System.StringComparison.OrdinalIgnoreCase))).ToArray();

                // An existing folder with no matching files returns false with an empty array, not
                // null.
                return files?.Any() == true;
            }

            files = null;

            return false;
        }

        internal static string[] GetImportableExtensions()
        {
            return new string[] {".tif", ".tiff", ".jpg", ".png", ".pdf"};
        }

        #endregion Manual Import
    }
}
