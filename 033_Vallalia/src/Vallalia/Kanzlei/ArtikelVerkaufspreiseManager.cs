using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ArtikelVerkaufspreise"/>.
	/// </summary>
	public class ArtikelVerkaufspreiseManager : ManagerBase<ArtikelVerkaufspreise>
	{
		public ArtikelVerkaufspreiseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelVerkaufspreiseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelVerkaufspreiseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Lädt die Preisgruppe des Verkaufspreises; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
		/// </summary>
		public void LoadPreisgruppe(ArtikelVerkaufspreise verkaufspreise, bool reload)
		{
			if (verkaufspreise == null)
				throw new ArgumentNullException(nameof(verkaufspreise));
			if (verkaufspreise.PreisgruppeLoaded && !reload)
				return;
			long id = verkaufspreise.PreisgruppeId;
			ArtikelPreisgruppe preisgruppe;
			if (id != 0 && GetManager<ArtikelPreisgruppeManager>().LoadList(new[] { id }).TryGetValue(id, out preisgruppe))
				verkaufspreise.SetPreisgruppe(preisgruppe, false);
			verkaufspreise.PreisgruppeLoaded = true;
		}
	}
}
