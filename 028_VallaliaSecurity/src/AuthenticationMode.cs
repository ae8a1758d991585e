namespace Vallalia.Security
{
	/// <summary>
	/// Specifies the type of authentication requested.
	/// </summary>
	public enum AuthenticationMode
	{
		/// <summary>
		/// Classic logging on (windows)
		/// </summary>
		ClassicSachbearbeiter,
		/// <summary>
		/// Classic loggin on (forms LO app)
		/// </summary>
		ClassicASP,
		/// <summary>
		/// Forms login on the website
		/// </summary>
		WebUser,
		/// <summary>
		/// Classic logging on where no database is configured; the accounts come from the old files
		/// </summary>
		ClassicFileFallback,
		/// <summary>
		/// Integrated logging on (the Windows account of the session)
		/// </summary>
		IntegrierteAnmeldung,
		/// <summary>
		/// Logging on with user name and password
		/// </summary>
		BenutzerName,
		/// <summary>
		/// Another version's names of the classic clerk logon, which the messaging service needs
		/// </summary>
		Server = ClassicSachbearbeiter,
		Full = ClassicSachbearbeiter,
		None = ClassicSachbearbeiter,
		AuthDB = 6, // guess: appended for 015 AfaMandantManager.cs
		Cloud = 7, // guess: appended for 015 StatisticHelper.cs
		MandantDB = 8, // guess: appended for 015 AfaMandantManager.cs
		AspNet = 9, // guess: appended for 088 BuchungBilanzManager.SaveBuchungBilanz.cs
		KanzleiView = 10, // guess: appended for 078 BausteinKuerzelCollection.cs
		AddIn = 11, // guess: appended for 087 GliederungCalculator
		Korrespondenz = 12, // guess: appended for 078 BausteinKuerzelAuswertung.cs/BausteinKuerzelStop.cs
		Dummy = 13, // guess: appended for 078 BausteinKuerzelMandant.cs
		Service = 14, // guess: appended for 078 BausteinKuerzelBeraterdaten.cs
		CustomScriptMode = 15, // guess: appended for 078 BausteinKuerzelSonstiges.cs
		VallaliaNet = 16, // guess: appended for 078 BausteinKuerzelGesellschafter.cs
		Export = 17, // guess: appended for 078 BausteinKuerzelAfaNet.KtoTabelle.cs (no account values are read in export mode)
		OfflineNavision = 18, // guess: appended for 078 BausteinKuerzelAfaNet.cs (no dialogs offline)
		PostgreSql = 19, // guess: appended for 078 ObjectManager (logon against the PostgreSQL database)
		NoAuthentication = ClassicSachbearbeiter, // guess: for 113 KundeninfoSyncManager (the modes that know a logged-in clerk)
		Vallalia = ClassicFileFallback, // guess: for 113 KundeninfoSyncManager
		Connector = 20, // guess: appended for 095 EditKundeninfoPersonExControl (the mode that subscribes to change broadcasts)
		AuthenticateServerUsingAnmeldung = ClassicASP, // guess: for 015 AnlagDokumentActivator (its /asp switch)
		Applet = 21, // guess: appended for 025 ReportDataManager
		Local = ClassicSachbearbeiter, // guess: for 025 ReportManager (the classic clerk logon, as 095 reads Lokal)
		Online = WebUser, // guess: for 025 ReportManager (the online client, as 095 reads Online)
		Singleuser = ClassicFileFallback, // guess: for 095 PersonListForm (the single-user mode, logon from the local file)
		SqlServerDirect = 22, // guess: appended for 077 KorrespondenzForm (RTF export only with a direct database logon)
		TxControl = 23, // guess: appended for 077 Korrespondenz (the text-control host, whose user is the process's logged-on one)
		Machine = ClassicASP, // for 088 FibuDTSTransferManager and 095 PostgreMandantManager: the ASP logon (their message names clerk or ASP logons)
		ClientServer = 24, // guess: appended for 088 FibuDTSTransferManager (the mode whose user is read without the drive)
		Intranet = 25, // guess: appended for 095 ZisAuswertungenDesignerForm (the mode in which usage statistics are collected)
	}
}
