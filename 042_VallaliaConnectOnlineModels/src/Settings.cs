using System.IO;

namespace Vallalia.ConnectOnline.Models
{
    /// <summary>
    /// Folders of the Connect Online workspace. Written from its caller (DocumentsManager); the
    /// program sets the working directory it is started with (Apps.StartConnectOnline hands it over).
    /// </summary>
    public static class Settings
    {
        /// <summary>The workspace with the folders Rechnungseingang and Rechnungsausgang.</summary>
        public static string TorderelWorkdir { get; set; }

        /// <summary>Root of the accounting receipt categories.</summary>
        public static string TorderelAccountingDocuments
        {
            // guess: folder name
            get { return Path.Combine(TorderelWorkdir, "Belege"); }
        }
    }
}
