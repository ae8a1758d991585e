using System;
using System.Data;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Lädt Gebührenartikel eines Bereichs aus dessen Vorgangsdatenbank. Geschrieben aus dem Aufrufer
	/// (LeaManager für VorgangManager, der den Artikel eines Leistungstyps liest); keine Datei des Projekts nennt die Tabelle.
	/// Ihre schlichteste Form (Entscheidung dieses Builds): Tabelle <c>artikel</c> mit den Spalten nummer, bezeichnung, art
	/// (Zahl der <see cref="GebuehrenArten"/>). Auf PostgreSQL wird sie angelegt, wenn sie fehlt.
	/// </summary>
	public static class ArtikelManager
	{
		/// <summary>
		/// Der Artikel mit der Nummer; ein <see cref="InvalidArtikel"/> mit der Nummer, wenn es ihn nicht gibt oder seine Art
		/// unbekannt ist; <c>null</c> bei leerer Nummer.
		/// </summary>
		public static ArtikelBase LoadArtikel(VallaliaDbConnection vorg, string nummer)
		{
			if (vorg == null)
				throw new ArgumentNullException(nameof(vorg));
			if (string.IsNullOrEmpty(nummer))
				return null;
			EnsureTable(vorg);
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, CommandBehavior.SingleRow,
				"SELECT nummer, bezeichnung, art FROM artikel WHERE nummer = @Nummer", nummer))
			{
				if (!reader.Read())
					return new InvalidArtikel(nummer);
				ArtikelBase artikel = Create((GebuehrenArten)VallaliaSQLValues.GetInt(reader, 2));
				if (artikel == null)
					return new InvalidArtikel(nummer);
				artikel.Nummer = VallaliaSQLValues.GetString(reader, 0);
				artikel.Bezeichnung = VallaliaSQLValues.GetString(reader, 1);
				return artikel;
			}
		}

		/// <summary>
		/// Die Artikel des Bereichs nach Nummer, auf die Arten beschränkt, wenn welche angegeben sind (Aufrufer: 113
		/// PauschalenManager, 095 EditKundeninfoPersonControl); einer unbekannter Art steht als <see cref="InvalidArtikel"/> darin.
		/// <paramref name="schalter"/> geht an die <see cref="ArtikelList"/> (alle Aufrufer übergeben false).
		/// </summary>
		public static ArtikelList LoadArtikelList(VallaliaDbConnection vorg, bool schalter = false, params GebuehrenArten[] arten)
		{
			if (vorg == null)
				throw new ArgumentNullException(nameof(vorg));
			EnsureTable(vorg);
			ArtikelList list = new ArtikelList(schalter, new AngelegenheitCollection());
			string sql = "SELECT nummer, bezeichnung, art FROM artikel";
			if (arten != null && arten.Length > 0)
			{
				int[] werte = Array.ConvertAll(arten, a => (int)a);
				string[] namen = new string[werte.Length];
				for (int i = 0; i < werte.Length; i++)
					namen[i] = "@art" + i;
				sql += " WHERE art IN (" + string.Join(", ", namen) + ") ORDER BY nummer";
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, sql, werte))
					Read(reader, list);
			}
			else
			{
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, sql + " ORDER BY nummer"))
					Read(reader, list);
			}
			return list;
		}

		private static void Read(DbDataReader reader, ArtikelList list)
		{
			while (reader.Read())
			{
				string nummer = VallaliaSQLValues.GetString(reader, 0);
				ArtikelBase artikel = Create((GebuehrenArten)VallaliaSQLValues.GetInt(reader, 2)) ?? new InvalidArtikel(nummer);
				artikel.Nummer = nummer;
				artikel.Bezeichnung = VallaliaSQLValues.GetString(reader, 1);
				list.Add(artikel);
			}
		}

		// Einheit -> MultiMengenArtikel: geraten (der einzige Artikel dieser Art im Baum).
		private static ArtikelBase Create(GebuehrenArten art)
		{
			switch (art)
			{
				case GebuehrenArten.Wert: return new Wertgebuehr();
				case GebuehrenArten.Zeit: return new ZeitGebuehr();
				case GebuehrenArten.Einheit: return new MultiMengenArtikel();
				case GebuehrenArten.Umlage: return new UmlageGebuehr();
				case GebuehrenArten.Pauschale: return new PauschalGebuehr();
				case GebuehrenArten.Text: return new TextArtikel();
				case GebuehrenArten.Rabatt: return new RabattArtikel();
				default: return null;
			}
		}

		private static void EnsureTable(VallaliaDbConnection vorg)
		{
			if (vorg.ServerType != ServerTypes.PostgreSQL)
				return;
			VallaliaDataConnector.ExecuteNonQuery(vorg,
				"CREATE TABLE IF NOT EXISTS artikel (nummer varchar(20) PRIMARY KEY, bezeichnung varchar(100), art integer NOT NULL DEFAULT -1)");
		}
	}
}
