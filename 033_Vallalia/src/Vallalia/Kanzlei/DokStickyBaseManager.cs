using System;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für die Zuordnungen von Klebezetteln zu Dokumenten (<see cref="DokStickyBase"/>, Tabelle dokstickybase).
	/// Abgeleitet aus dem Aufrufer DokumentManager.CreateStickyNote.
	/// </summary>
	public class DokStickyBaseManager : ManagerBase<DokStickyBase>
	{
		public DokStickyBaseManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public DokStickyBaseManager(ManagerPool pool)
			: base(pool)
		{
		}
	}
}
