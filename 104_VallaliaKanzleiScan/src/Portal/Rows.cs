/*
 * Defines byte-backed enums for file and Stapel transfer progress, and for a Fibu group with range
 * bounds.
 */
using Vallalia.Kanzlei.Scan.Import;
using Vallalia.Kanzlei.Scan.Portal.ScanService;
using Infragistics.Win.UltraWinGrid;
using C1.Win.C1FlexGrid;

namespace Vallalia.Kanzlei.Scan.Portal
{
    internal enum TransferStatusEnum : byte
    {
        FileInQueue = 0,
        FileUploading = 1,
        FileFinished = 2,

        StapelCreated = 10,
        StapelFinished = 11,
        StapelAborted = 12,

        Finished = 50,
        Error = 255

    }

    internal enum FibuGroupEnum : byte
    {
        None = 0,
        Kreditor = 1,
        Debitor = 2,
        Beleg = 3,

        /// <summary>
        /// These alias Kreditor and Beleg, so a range check between MinValue and MaxValue excludes
        /// None.
        /// </summary>
        MinValue = Kreditor,
        MaxValue = Beleg
    }
}
