using System;

namespace Vallalia.Rechnungswesen.Messaging
{
    /// <summary>
    /// Each action is its own bit, so one message can ask for several, e.g. ReloadBWA | ShowKAM =
    /// 65544. Bit 22 is the highest in use, and the long base leaves room up to bit 62.
    /// </summary>
    [Flags()]
    public enum ReweMessageDataMandantDashboardActions : long
    {
        None = 0L,
        ChangedWjOrStichtag = 1L,
        ChangedStammdaten = 2L,
        ReloadLastFibuChanged = 4L,
        ReloadBWA = 8L,
        ReloadBanken = 16L,
        ReloadDocuments = 32L,
        ReloadImporte = 64L,
        ReloadAbschreibungen = 128L,
        ReloadDauerRAP = 256L,
        ReloadOPOSVerrechnung = 512L,
        ReloadInfoBrief = 1024L,
        ReloadLiquiditaetsgrade = 2048L,
        IsClosedSender = 4096L,
        ShowDokumentenpool = 8192L,
        ShowImportdateien = 16384L,
        ShowAfaAbschreibungen = 32768L,
        ShowKAM = 65536L,
        ShowAktivierungDauerbuchungen = 131072L,
        ShowAktivierungRechnungsabgrenzungen = 262144L,
        ShowOPOSVerrechnung = 524288L,
        BringToFront = 1048576L,
        MsgNotProcessed = 2097152L,
        ShowInfoBrief = 4194304L,
        EBilanzWarningChanaged = 8388608L, // guess: appended for MandantDashboardMessengerBase (089)
        VleCheckRequested = 16777216L, // guess: appended for MandantDashboardMessengerBase (089)
        ZEBillCheckRequested = 33554432L, // guess: appended for MandantDashboardMessengerBase (089)
        OeInv30Requested = 67108864L, // guess: appended for MandantDashboardMessengerBase (089)
        P2PJournalBuchungenAdded = 134217728L, // guess: appended for MandantDashboardMessengerBase (089)
        P2POffenerPostenzusammenfassungCreated = 268435456L, // guess: appended for MandantDashboardMessengerBase (089)
        DokumentenMatch = 536870912L, // guess: appended for MandantDashboardMessengerBase (089)
        PayPalPaymentsMatch = 1073741824L, // guess: appended for MandantDashboardMessengerBase (089)
        DokumentArchiviert = 2147483648L, // guess: appended for MandantDashboardMessengerBase (089)
    }
}
