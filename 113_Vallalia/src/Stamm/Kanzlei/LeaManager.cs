using System;
using System.Data;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Liest die Leistungstypen (LEA) und Leistungsgruppen eines Kanzleibereichs aus dessen Vorgangsdatenbank.
	/// Geschrieben aus den Aufrufern (LeaTypManager.LoadOldLea, VorgangManager, 095 LeistungstypenForm und
	/// Kundeninfo-Controls) und den Klassen <see cref="Leistungstyp"/>/<see cref="Leistungsgruppe"/>: keine Datei des
	/// Projekts nennt die Tabellen. Ihre schlichteste Form (Entscheidung dieses Builds): Tabelle <c>lea</c> mit den Spalten
	/// id, bezeichnung, gruppeid, folgeleistungid, mengeerforderlich, betragerforderlich und den Regeln, die VorgangManager
	/// liest (artikelnr, zeiteingabe, zeiterforderlich, betrageingabe, mengenkst, standardauftragcode, standardauftragfest,
	/// mandauftragerforderlich, auftragerforderlich, zeitraumerforderlich, aufwandberechnung); Tabelle <c>leagruppen</c> mit
	/// id, bezeichnung, parentid. Auf PostgreSQL werden fehlende Tabellen angelegt.
	/// </summary>
	public static class LeaManager
	{
		private const string LeaFields = "id, bezeichnung, gruppeid, folgeleistungid, mengeerforderlich, betragerforderlich, "
			+ "artikelnr, zeiteingabe, zeiterforderlich, betrageingabe, mengenkst, standardauftragcode, standardauftragfest, "
			+ "mandauftragerforderlich, auftragerforderlich, zeitraumerforderlich, aufwandberechnung";

		/// <summary>Alle Leistungstypen und -gruppen der Vorgangsdatenbank.</summary>
		public static LeaDefinition LoadAll(VallaliaDbConnection vorg)
		{
			if (vorg == null)
				throw new ArgumentNullException(nameof(vorg));
			EnsureTables(vorg);
			LeaDefinition definition = new LeaDefinition();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, "SELECT id, bezeichnung, parentid FROM leagruppen"))
			{
				while (reader.Read())
				{
					definition.AddGroup(new Leistungsgruppe
					{
						Id = VallaliaSQLValues.GetInt(reader, 0),
						Bezeichnung = VallaliaSQLValues.GetString(reader, 1),
						ParentId = VallaliaSQLValues.GetInt(reader, 2)
					});
				}
			}
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, "SELECT " + LeaFields + " FROM lea"))
			{
				while (reader.Read())
					definition.AddLea(ReadLea(reader));
			}
			foreach (Leistungstyp lea in definition.Leistungen)
				lea.Artikel = ArtikelManager.LoadArtikel(vorg, lea.ArtikelNr);
			return definition;
		}

		/// <summary>Die Leistungsdefinition der Vorgangsdatenbank (wie <see cref="LoadAll"/>).</summary>
		public static LeaDefinition GetDefinition(VallaliaDbConnection vorg)
		{
			return LoadAll(vorg);
		}

		/// <summary>Ein Leistungstyp ohne Gruppe, Folgeleistung und Artikel; <c>null</c>, wenn es die Nummer nicht gibt.</summary>
		public static Leistungstyp LoadLeistungstypWOArtikel(VallaliaDbConnection vorg, int leaId)
		{
			if (vorg == null)
				throw new ArgumentNullException(nameof(vorg));
			EnsureTables(vorg);
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, CommandBehavior.SingleRow,
				"SELECT " + LeaFields + " FROM lea WHERE id = @Id", leaId))
			{
				return reader.Read() ? ReadLea(reader) : null;
			}
		}

		private static Leistungstyp ReadLea(DbDataReader reader)
		{
			return new Leistungstyp
			{
				Id = VallaliaSQLValues.GetInt(reader, 0),
				Bezeichnung = VallaliaSQLValues.GetString(reader, 1),
				GruppeId = VallaliaSQLValues.GetInt(reader, 2),
				FolgeleistungId = VallaliaSQLValues.GetInt(reader, 3),
				MengeErforderlich = VallaliaSQLValues.GetBoolean(reader, 4),
				BetragErforderlich = VallaliaSQLValues.GetBoolean(reader, 5),
				ArtikelNr = VallaliaSQLValues.GetString(reader, 6),
				ZeitEingabe = VallaliaSQLValues.GetBoolean(reader, 7),
				ZeitErforderlich = VallaliaSQLValues.GetBoolean(reader, 8),
				BetragEingabe = VallaliaSQLValues.GetBoolean(reader, 9),
				MengeNkSt = VallaliaSQLValues.GetInt(reader, 10),
				StandardAuftragCode = VallaliaSQLValues.GetString(reader, 11),
				StandardAuftragFest = VallaliaSQLValues.GetBoolean(reader, 12),
				MandAuftragErforderlich = VallaliaSQLValues.GetBoolean(reader, 13),
				AuftragErforderlich = VallaliaSQLValues.GetBoolean(reader, 14),
				ZeitraumErforderlich = VallaliaSQLValues.GetBoolean(reader, 15),
				AufwandBerechnung = (LeistungAufwandMethoden)VallaliaSQLValues.GetInt(reader, 16)
			};
		}

		private static void EnsureTables(VallaliaDbConnection vorg)
		{
			if (vorg.ServerType != ServerTypes.PostgreSQL)
				return;
			VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE TABLE IF NOT EXISTS leagruppen (id integer PRIMARY KEY, bezeichnung varchar(100), parentid integer NOT NULL DEFAULT 0)");
			VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE TABLE IF NOT EXISTS lea (id integer PRIMARY KEY, bezeichnung varchar(100), gruppeid integer NOT NULL DEFAULT 0, "
				+ "folgeleistungid integer NOT NULL DEFAULT 0, mengeerforderlich boolean NOT NULL DEFAULT FALSE, betragerforderlich boolean NOT NULL DEFAULT FALSE, "
				+ "artikelnr varchar(20), zeiteingabe boolean NOT NULL DEFAULT FALSE, zeiterforderlich boolean NOT NULL DEFAULT FALSE, "
				+ "betrageingabe boolean NOT NULL DEFAULT FALSE, mengenkst integer NOT NULL DEFAULT 0, standardauftragcode varchar(20), "
				+ "standardauftragfest boolean NOT NULL DEFAULT FALSE, mandauftragerforderlich boolean NOT NULL DEFAULT FALSE, "
				+ "auftragerforderlich boolean NOT NULL DEFAULT FALSE, zeitraumerforderlich boolean NOT NULL DEFAULT FALSE, "
				+ "aufwandberechnung integer NOT NULL DEFAULT 0)");
		}
	}
}
