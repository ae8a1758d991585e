using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;
using DrariRia;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Verwaltungsklasse für die Sachbearbeitergruppen der Laufzettel (<see cref="LaufzettelSbGroup"/>).
	/// </summary>
	public class LaufzettelSbGroupManager : ManagerBase<LaufzettelSbGroup>
	{
		public LaufzettelSbGroupManager(string laufwerk)
			: base(laufwerk)
		{
			EnsureTables();
		}

		public LaufzettelSbGroupManager(ManagerPool pool)
			: base(pool)
		{
			EnsureTables();
		}

		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelSbGroupManager(string laufwerk, VallaliaDbConnection connection)
			: base(laufwerk, connection)
		{
			EnsureTables();
		}

		/// <summary>
		/// Alle nicht gelöschten Sachbearbeiter.
		/// </summary>
		protected List<Sachbearbeiter> Sachbearbeiter
		{
			get { return GetManager<SbBaseManager>().LoadList<Sachbearbeiter>(new long[0]).Values.ToList(); }
		}

		private static readonly long[] NoId = { 0 };

		/// <summary>
		/// Die Abfragen des LaufzettelSbGruppeManager lesen diese Tabellen direkt; wie jede Tabelle entstehen sie mit dem ersten Zugriff ihres Managers, hier also vor der ersten Abfrage.
		/// </summary>
		private void EnsureTables()
		{
			LoadList(NoId);
			GetManager<LaufzettelSbManager>().LoadList(NoId);
			GetManager<SbBaseManager>().LoadList(NoId);
		}
	}
}
