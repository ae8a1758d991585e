/*
 * Declares the download status codes and the delegates through which downloads, document lists,
 * Mandant lists and counts report their results. Most of these delegates pass a DownloadStatusEnum
 * along with a message string.
 */
using System.Windows.Forms;
using Vallalia.Portal.Connection.Portal;
using Vallalia.Portal.Connection.Tacho;

namespace Vallalia.Portal.Connection
{
    /// <summary>
    /// Per-file states use 0 to 2, and the overall states use 50, Warning 0x9A (154) and Error 0xFF
    /// (255).
    /// </summary>
    public enum DownloadStatusEnum : byte
    {
        FileInQueue = 0,
        FileDownloading = 1,
        FileFinished = 2,
        Finished = 50,
        Warning = 0x9A,
        Error = 0xFF
    }

    public delegate void DownloadStatusChanged(DownloadStatusEnum Status, DownloadDocument doc, string message);
    public delegate void FileDownloadComplete(DownloadDocument doc);
    public delegate void ListError(string message);
    public delegate void DownloadListComplete(DownloadStatusEnum Status, DownloadDocumentList list, string message);
    /// <summary>
    /// List is fully qualified here because this file has no System.Collections.Generic using.
    /// </summary>
    public delegate void MandantenListComplete(DownloadStatusEnum status, System.Collections.Generic.List<Mandant> mandanten, string message);
    public delegate void CountComplete(DownloadStatusEnum Status, int count, string message);
    public delegate void DownloadsComplete(DownloadStatusEnum Status);
}
