// Aus den Aufrufern (Vorgang.LoadVorgaenge, VorgangManager) geschrieben.
namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Einzelpreis und Menge eines Preises eines Artikels mit mehreren Einzelpreisen.
	/// </summary>
	public interface IArtikelPreisMenge
	{
		/// <summary>Die Nummer des Einzelpreises des Artikels.</summary>
		int PreisID { get; }

		decimal Menge { get; }

		/// <summary>Gibt an, ob <see cref="Einzelpreis"/> statt des Artikelpreises gilt.</summary>
		bool OverrideStdPreis { get; }

		decimal Einzelpreis { get; }
	}
}
