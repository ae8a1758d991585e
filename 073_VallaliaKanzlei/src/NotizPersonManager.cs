using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="NotizPerson"/> (Tabelle notizperson), die beteiligten Personen eines Vorgangs. Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class NotizPersonManager : ManagerBase<NotizPerson>
	{
		public NotizPersonManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public NotizPersonManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizPersonManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
