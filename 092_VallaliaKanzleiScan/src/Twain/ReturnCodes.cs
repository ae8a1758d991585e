namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// TWAIN return codes (TWRC_*), the TW_UINT16 that DSM_Entry returns.
    /// </summary>
    internal enum ReturnCodes : ushort
    {
        Success = 0,
        Failure = 1,
        CheckStatus = 2,
        Cancel = 3,
        DSEvent = 4,
        NotDSEvent = 5,
        XferDone = 6,
        EndOfList = 7,
        InfoNotSupported = 8,
        DataNotAvailable = 9,
    }
}
