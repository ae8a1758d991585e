namespace Vallalia.Applications
{
	/// <summary>
	/// Schnitstelle für alle Anwendungen
	/// </summary>
	public interface IApplicationModel
	{
		#region Eigenschaften

		/// <summary>
		/// Liefert das Szenario der Anwendung
		/// </summary>
		ApplicationScenario ApplicationScenario { get; }

		#endregion

	}

	/// <summary>
	/// Mögliche Kontexte der Anwendungen
	/// </summary>
	public enum ApplicationScenario
	{
		/// <summary>
		/// Nicht definiert
		/// </summary>
		Undefinied,
		/// <summary>
		/// Standard
		/// </summary>
		Default = Kanzlei,
		/// <summary>
		/// Die lokale Kanzleiinstallation
		/// </summary>
		Kanzlei = 1,
		/// <summary>
		/// Die kanzleilose eigenständige Version
		/// </summary>
		Asp,
		/// <summary>
		/// Die Onlineversion
		/// </summary>
		Online,
		/// <summary>
		/// Die Servicedienste im Dienstprozess
		/// </summary>
		Service,
		/// <summary>
		/// Essentielle Dienste werden im Standarddienstprozess ausgeführt
		/// </summary>
		Fake,
		/// <summary>
		/// Ein Testsystem
		/// </summary>
		Testsystem,
		// guess: appended for 096 PersonenkontenViewModel (the sync option is hidden in this scenario)
		FirmSoftCS,
		// guess: appended for 090 BuchungUtils (the view-model design scenario)
		ViewModelDesign,
		// guess: appended for 090 BuchungIdNummerForm (the client that stores document bytes with the booking)
		ClusterClient,
		// guess: appended for 090 UStVASecond_Handler (a job host, where the generator's data factory is not
		// registered as the current one); which process it names shows in no file
		OwewinJop,
		// guess: the names 068's online programs register (bookkeeping client, booking entry, cash book) read as the
		// online version (068's BuchungManagement builds an OnlineDataFactory with it), which 066's payment views test for
		Client = Online,
		FibuEingabe = Online,
		Kassenbuch = Online
	}
}
