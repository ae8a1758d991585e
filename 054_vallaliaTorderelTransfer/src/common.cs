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
	}

	public enum ExtensionType
	{
		File,
		SepaFile,
		Invoice,
		CashLedger,
		AccountsPayableLedger,
		AccountsReceivableLedger
	}

    [global::Vallalia.Common.OsTools.Annotations.PublicAPI]
    public enum Process
	{
        ZuBuchenOhneStrukturierteDaten = 1,
        Festzuschreiben = 2,
	}
}
