// Aus dem Aufrufer (NotizManager.LoadLeaErfassungen) geschrieben.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Liest die zu einem Vorgang gebuchten Lea-Erfassungen (Tabelle leaerfassung).
	/// </summary>
	public class LeaErfassungManager : Vallalia.Data.ManagerBase
	{
		public LeaErfassungManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public LeaErfassungManager(ManagerPool pool)
			: base(pool)
		{
		}

		/// <summary>
		/// Die nicht gelöschten Erfassungen des Vorgangs, die älteste zuerst.
		/// </summary>
		/// <param name="vorgangId">Die Id des Vorgangs (notizbase).</param>
		/// <param name="loadSachbearbeiter">guess: true sets <see cref="LeaErfassung.Sachbearbeiter"/> from the staff list.</param>
		public IEnumerable<LeaErfassung> EnumLeaForVorgang(long vorgangId, bool loadSachbearbeiter)
		{
			EnsureTable();
			var list = new List<LeaErfassung>();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
				"SELECT id, leistungsnummer, beginndatum, zeitminuten, text, erstelltvon, sachbearbeiterid FROM leaerfassung"
				+ " WHERE notizid = @notizid AND geloescht = false ORDER BY beginndatum", vorgangId))
			{
				while (reader.Read())
				{
					var lea = new LeaErfassung
					{
						Id = VallaliaSQLValues.GetInt(reader, 0),
						Leistungsnummer = VallaliaSQLValues.GetInt(reader, 1),
						BeginnDatum = VallaliaSQLValues.GetDateTime(reader, 2),
						Zeit = TimeSpan.FromMinutes(VallaliaSQLValues.GetInt(reader, 3)),
						Text = VallaliaSQLValues.GetString(reader, 4),
						ErstelltVon = VallaliaSQLValues.GetString(reader, 5),
					};
					if (loadSachbearbeiter)
						lea.Sachbearbeiter = Pool.Sachbearbeiter.FindById(VallaliaSQLValues.GetLong(reader, 6));
					list.Add(lea);
				}
			}
			return list;
		}

		/// <summary>
		/// guess: the table and its columns are named here only; created on PostgreSQL when missing, as the
		/// table managers do.
		/// </summary>
		private void EnsureTable()
		{
			if (Connection.ServerType != ServerTypes.PostgreSQL)
				return;
			VallaliaDataConnector.ExecuteNonQuery(Connection, "CREATE TABLE IF NOT EXISTS leaerfassung (id serial PRIMARY KEY, notizid bigint, "
				+ "leistungsnummer integer, beginndatum timestamp, zeitminuten integer, text text, erstelltvon varchar(50), "
				+ "sachbearbeiterid bigint, geloescht boolean DEFAULT false)");
		}
	}
}
