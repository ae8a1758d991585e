using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ArtikelPreisgruppe"/>.
	/// </summary>
	public class ArtikelPreisgruppeManager : ManagerBase<ArtikelPreisgruppe>
	{
		public ArtikelPreisgruppeManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelPreisgruppeManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelPreisgruppeManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
