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
	}
}
