using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="KKEWerteGesellschafter"/>: die gespeicherten Werte der Kapitalkontenentwicklung je Gesellschafter und Kontenart (Aufrufer: KKE/KKEManager).
	/// Tabelle, Spalten, Laden und Speichern kommen aus ManagerBase.
	/// </summary>
	public class KKEWerteGesellschafterManager : ManagerBase<KKEWerteGesellschafter>
	{
		public KKEWerteGesellschafterManager(ManagerPool pool)
			: base(pool)
		{
		}
	}
}
