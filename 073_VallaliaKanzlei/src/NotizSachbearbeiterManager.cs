using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="NotizSachbearbeiter"/> (Tabelle notizsachbearbeiter), die Sachbearbeiter eines Vorgangs. Geschrieben aus ihrem Aufrufer NotizManager.
	/// </summary>
	public class NotizSachbearbeiterManager : ManagerBase<NotizSachbearbeiter>
	{
		public NotizSachbearbeiterManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public NotizSachbearbeiterManager(ManagerPool pool)
			: base(pool)
		{
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public NotizSachbearbeiterManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
		}
	}
}
