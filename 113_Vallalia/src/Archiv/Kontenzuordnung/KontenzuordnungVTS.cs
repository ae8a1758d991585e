using System;
using Vallalia.Stamm;
using Vallalia.Utils.VTS;

namespace Vallalia.Archiv.Kontenzuordnung
{
	///<summary>
	/// Kontenzuordnung für eine VTS Position
	///</summary>
    [Serializable]
    public class KontenzuordnungVTS : KontenzuordnungBase
    {
		private KoordinatenVTS koord;

		internal KontenzuordnungVTS(KoordinatenVTS Koord)
        {
        	koord = Koord;
        }

		/// <summary>
		/// VTS Position abfragen
		/// </summary>
		public KoordinatenVTS Koordinaten
		{
			get { return koord; }
		}

		/// <summary>
		/// Alle Konten für die VTS Position abfragen
		/// </summary>
		/// <param name="kontenListe">Konten des Mandanten</param>
		/// <returns>Konten für vorhandene VTS Position</returns>
		public Konten GetSelectedKonten(Konten kontenListe)
		{
			if (kontenListe == null)
				throw new ArgumentException("KontenzuordnungVTS.GetSelectedKonten: kontenListe darf nicht NULL sein!", "kontenListe");

			Konten selectedKonten = new Konten();

			foreach (Konto konto in kontenListe)
			{
				if (this.Aktuell.KontenListe.ExistKonto(konto.Nummer))
				{
					selectedKonten.AddKonto(konto);
				}
			}

			return selectedKonten;
		}
	}
}
