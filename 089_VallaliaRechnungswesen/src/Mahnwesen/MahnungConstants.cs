using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Mahnwesen {
	/// <summary>
	/// Konstanten der Vallalia.Rechnungswesen.Mahnwesen-Componente.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class MahnungConstants
	{
		/// <summary>
		/// Konfig-Programm
		/// </summary>
		public static readonly string ConfigProgramm = "PG-Mahnwesen";
		/// <summary>
		/// Konfig-Abschnitt mit den vorhandenen Mahnwesen-Einstellungen.
		/// </summary>
		public static readonly string ConfigAbschnittEinstellungen = "Einstellungen";
		/// <summary>
		/// Mahnlisten aufsteigend oder absteigend sortiert (Bool)?
		/// </summary>
		public static readonly string ConfigSchluesselEinstSelMahnliste = "SelMahnliste";
		/// <summary>
		/// Saldenlisten aufsteigend oder absteigend sortiert (Bool)?
		/// </summary>
		public static readonly string ConfigSchluesselEinstSelSaldenliste = "SelSaldenliste";
		/// <summary>
		/// Kontoselektion wird voreingestellt?
		/// </summary>
		public static readonly string ConfigSchluesselEinstVorSelKontoSel = "VorSelKtoSel";
		/// <summary>
		/// Konto-Von wird voreingestellt?
		/// </summary>
		public static readonly string ConfigSchluesselEinstVorSelKontoVon = "VorSelKtoVon";
		/// <summary>
		/// Konto-Bis wird voreingestellt?
		/// </summary>
		public static readonly string ConfigSchluesselEinstVorSelKontoBis = "VorSelKtoBis";
		/// <summary>
		/// Dient die Kontoselektion der zusätzlichen Ausfilterung?
		/// </summary>
		public static readonly string ConfigSchluesselEinstVorSelHide = "VorSelHide";
		/// <summary>
		/// Spalten der Mahnungsdrucke
		/// </summary>
		public static readonly string ConfigSchluesselEinstPrintCols = "PrintCols";
	}
}
