using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="NotizAdresse"/> (Tabelle notizadresse), die beteiligten Adressen eines Vorgangs. Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class NotizAdresseManager : ManagerBase<NotizAdresse>
	{
		public NotizAdresseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public NotizAdresseManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizAdresseManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
