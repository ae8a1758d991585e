namespace Vallalia.Global
{
    /// <summary>
    /// Commands the bank statement manager sends to the bookkeeping window that hosts it.
    /// </summary>
    public enum FibuCommands
    {
        KAMLoad,

        KAMSave,

        KAMRemove,

        KAMInfo,

        KAMUpdateKommentare,

        KAMUploadValuesChanged,

        InquireKamWindowPos
    }
}
