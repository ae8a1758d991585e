using Vallalia.Portal.Connection.Api;
using Vallalia.Portal.Connection.Portal;
using Vallalia.Portal.Connection.Tacho;
using Vallalia.Portal.Connection.Uploader;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;


namespace Vallalia.Portal.Connection
{
    /// <summary>
    /// Per-file codes are 0 to 2, stack codes are 0x0A to 0x0D, Finished is 0x32 (50) and Error is
    /// 0xFF (255).
    /// </summary>
    public enum TransferStatusEnum : byte
    {
        /// <summary>
        /// Datei im übertragungsstapel
        /// </summary>
        FileInQueue = 0x00,
        /// <summary>
        /// Datei im Übertragungszustand
        /// </summary>
        FileUploading = 0x01,
        /// <summary>
        /// Status wird wenn die Datei vollständig übertragen wurde
        /// </summary>
        FileFinished = 0x02,
        /// <summary>
        /// Vallalia.System.UploadSystem.JobProcessor.Job 'So' wurde hinzugefügt
        /// </summary>
        StapelCreated = 0x0A,
        /// <summary>
        /// Vallalia.System.UploadSystem.JobProcessor.Job 'Sc' wurde hinzugefügt
        /// </summary>
        StapelFinished = 0x0B,
        /// <summary>
        /// Vallalia.System.UploadSystem.JobProcessor.Job 'Sa' wurde hinzugefügt
        /// </summary>
        StapelAborted = 0x0C,
        /// <summary>
        /// Sits after StapelAborted (0x0C), so its number does not reflect where it falls in the
        /// run.
        /// </summary>
        StapelFinishing = 0x0D,
        /// <summary>
        /// Status wird immer gesendet, wenn alle jobs (Sc,So,F) eines Stapels auf dem Server verarbeitet wurden
        /// </summary>
        Finished = 0x32,
        /// <summary>
        /// Fehler beim Übertragen einer Datei, dient als Antwort
        /// </summary>
        Error = 0xFF
    }

   

    /// <summary>
    /// Delegat für das Event-Handling der Connection
    /// </summary>
    /// <param name="doc">betroffenes Dokument</param>
    /// <param name="status">aktueller Übertragungsstatus</param>
    /// <param name="message">aktuelle Statusmeldung</param>
    public delegate void TransferStatusChanged(TransferDocumentBase doc, TransferStatusEnum status, string message);
    /// <summary>
    /// Raised once per run with only a final status, with no document and no message.
    /// </summary>
    public delegate void TransferComplete(TransferStatusEnum status);
}
