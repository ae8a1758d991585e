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
	}
}
