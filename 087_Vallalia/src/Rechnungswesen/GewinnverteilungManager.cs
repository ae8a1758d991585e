using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="Gewinnverteilung"/>: die gespeicherte Gewinnverteilung je Gesellschafter (Aufrufer: Gew/GewManager).
	/// Tabelle, Spalten, Laden und Speichern kommen aus ManagerBase.
	/// </summary>
	public class GewinnverteilungManager : ManagerBase<Gewinnverteilung>
	{
		public GewinnverteilungManager(ManagerPool pool)
			: base(pool)
		{
		}
	}
}
