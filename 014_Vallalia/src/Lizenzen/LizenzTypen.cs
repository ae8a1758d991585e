namespace Vallalia.Lizenzen
{
	public enum WebFeatureId
	{
		Fibu            = 1,
		/// <summary>
		/// Fakturierung
		/// </summary>
		Faktura         = 2,
		Kasse           = 3,
		/// <summary>
		/// Archiv-Suche
		/// </summary>
		Search          = 4,
		/// <summary>
		/// Workflow Management
		/// </summary>
		Workflow        = 5,
		/// <summary>
		/// Kontoauszugsmanager
		/// </summary>
		Kontoauszugsmanager = 6,
		/// <summary>
		/// Values are not consecutive: 7, 8, 10, 11 and 12 are unused and 9 follows 13, so members
		/// must keep their explicit numbers.
		/// </summary>
		Zahlungsverkehr = 13,
		Auswertungen    = 9,
		WorkflowPruefer = 14,
		WorkflowErfasser = 15,
		FibuExcelExport = 16,
		OposSuche = 17,
        Kontoblatt = 18,
        // The names 047's OnlineLicences uses for two of the features above (guessed from the names).
        Auswertung = Auswertungen,
        Opos = OposSuche,
        // 047's SecurityRepository names it beside Zahlungsverkehr; its number is not in the first commit (guessed: the next free one).
        Bankkonten = 19,
        // The names 068's bookkeeping and cash book starts use for the features above.
        OnlineFibu = Fibu,
        OnlineAuswertungen = Auswertungen,
        OnlineZahlungsverkehr = Zahlungsverkehr,
        Kassenbuch = Kasse,
        // guess: 068's open-item licences: for the bookkeeping the open-item search, for the accounting one of its own (the next free number)
        OPOS_Fibu = OposSuche,
        OPOS_Rechnungswesen = 20,
    }

	public enum ProgDefStatus
	{
		Clean,
		Modified,
		New,
		Deleted,
	}

	/// <summary>
	/// Codes 8 to 10 are produced by the client itself in ConvertException; the others come from
	/// service faults.
	/// </summary>
	public enum TransactionErrorCode : int
	{
		Unknown = 0,
		InvalidArgs = 1,
		KeinVertrag = 2,
		PlausiError = 3,
		InvalidKanzleiKennung = 4,
		UnpreparedTransaction = 5,
		InternalError = 6,
		InvalidTransactionData = 7,
		CantConnect = 8,
		Timeout = 9,
		CommunicationError = 10
	}

	public enum Lizenzart : int
	{
		Unbekannt,
		ETL,
		vallalia,
		Mandant,
		hmsky,
	}
}
