using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ArtikelPersonVerkaufspreis"/>.
	/// </summary>
	public class ArtikelPersonVerkaufspreisManager : ManagerBase<ArtikelPersonVerkaufspreis>
	{
		public ArtikelPersonVerkaufspreisManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelPersonVerkaufspreisManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelPersonVerkaufspreisManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Lädt die Person des Eintrags; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
		/// </summary>
		public void LoadPerson(ArtikelPersonVerkaufspreis entry, bool reload)
		{
			if (entry == null)
				throw new ArgumentNullException(nameof(entry));
			if (entry.PersonLoaded && !reload)
				return;
			if (entry.PersonId != 0)
			{
				global::DrariRia.Person person = GetManager<global::DrariRia.PersonManager>().LoadPerson(entry.PersonId);
				if (person != null)
					entry.SetPerson(person, false);
			}
			entry.PersonLoaded = true;
		}
	}
}
