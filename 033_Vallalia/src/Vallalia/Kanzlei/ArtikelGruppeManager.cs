using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="ArtikelGruppe"/>.
	/// </summary>
	public class ArtikelGruppeManager : ManagerBase<ArtikelGruppe>
	{
		public ArtikelGruppeManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public ArtikelGruppeManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ArtikelGruppeManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
