namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// Condition code of a TWAIN status record (TWCC_ of the TWAIN specification, TW_UINT16).
    /// Written from its callers (TW_STATUS, Status, GetConditionCode): only the member they read.
    /// </summary>
    internal enum ConditionCodes : ushort
    {
        /// <summary>TWCC_SUCCESS</summary>
        Success = 0
    }
}
