using System;
using System.Data;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Lädt Gebührenartikel eines Bereichs aus dessen Vorgangsdatenbank. Geschrieben für diesen Build aus dem Aufrufer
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
		/// Alle Artikel des Bereichs nach Nummer (Aufrufer: 095 EditKundeninfoPersonControl); einer unbekannter Art steht als
		/// <see cref="InvalidArtikel"/> darin.
		/// </summary>
		public static ArtikelList LoadArtikelList(VallaliaDbConnection vorg)
		{
			if (vorg == null)
				throw new ArgumentNullException(nameof(vorg));
			EnsureTable(vorg);
			ArtikelList list = new ArtikelList(false, new AngelegenheitCollection());
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, CommandBehavior.Default,
				"SELECT nummer, bezeichnung, art FROM artikel ORDER BY nummer"))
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
			return list;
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
