using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ArtikelBestand"/>.
	/// </summary>
	public class ArtikelBestandManager : ManagerBase<ArtikelBestand>
	{
		public ArtikelBestandManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelBestandManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelBestandManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Lädt die Person des Eintrags; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
		/// </summary>
		public void LoadPerson(ArtikelBestand entry, bool reload)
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
