namespace vallalia.TorderelTransfer
{
	/// <summary>
	/// Numeric values are explicit, so they must stay fixed when members are added or reordered.
	/// </summary>
	[global::Vallalia.Common.OsTools.Annotations.PublicAPI]
	public enum DocumentType
	{
		OhneBelegtyp = 0,
		Rechnungseingang = 1,
		Rechnungsausgang = 2,
		// guess: the type the workflow's booking data export names (108 DataModel.Datevven); its number is not in the first commit
		CombinedBookingFile = 3,
	}

	public enum ExtensionType
	{
		File,
		SepaFile,
		Invoice,
		CashLedger,
		AccountsPayableLedger,
		AccountsReceivableLedger,
		// The kinds the workflow's booking data export names (108 DataModel.Datevven).
		TorderelBelegdaten,
		Email
	}

    [global::Vallalia.Common.OsTools.Annotations.PublicAPI]
    public enum Process
	{
        ZuBuchenOhneStrukturierteDaten = 1,
        Festzuschreiben = 2,
        // guess: the process the workflow's booking data export names (108 DataModel.Datevven); its number is not in the first commit
        Belegdaten = 3,
	}
}
