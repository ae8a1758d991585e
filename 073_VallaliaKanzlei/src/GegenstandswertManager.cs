/*
 * Reads and writes base values in the Wertgrundlage table for an order, always limited to rows
 * with RgNr 0. LoadInitializedGegenstandswerte fills a collection for one order key; callers edit
 * the items, and UpdateGegenstandswerte writes the changed ones back by ID and can delete empty
 * ones. SaveGegenstandswerte instead matches each item on its business key and inserts it when no
 * single row matches. InitGegenstandswerte creates or adjusts one row per fee article linked to
 * the order. Each write path runs inside one transaction on a Vcfg connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Vallalia.Data;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
	[CLSCompliant(false)]
	public static class GegenstandswertManager
	{
		/// <summary>
		/// Runs one positional query whose four ? markers take BereichNr, VZR as float, order code
		/// and address code, in that order. BereichNr and VZR are copied from the key rather than
		/// read from the row. No match gives an empty collection.
		/// </summary>
		public static GegenstandswertCollection LoadInitializedGegenstandswerte(VallaliaDbConnection vcfg, IBereichAuftrag auftragKey)
		{
			if (vcfg == null)
				throw new ArgumentNullException(nameof(vcfg));
			if (auftragKey == null)
				throw new ArgumentNullException(nameof(auftragKey));

			// Alle Gegenstandswerte der Gebührennummern laden, die für diesen Auftrag existieren.
			GegenstandswertCollection result = new GegenstandswertCollection();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vcfg, @"SELECT ID, Mandantennummer, Adresscode, Auftrag, Artikel, Einkunftsart, Wertgrundlage, EABezeichnung FROM Wertgrundlage
WHERE BereichNr = ? AND RgNr = 0 AND VZR = ? AND Auftrag = ? AND Adresscode = ?", auftragKey.BereichNr, auftragKey.VZR.ToFloat, auftragKey.Auftragscode, auftragKey.Adresscode))
			{
				while (reader.Read())
				{
					// Mandantennummer is read as a double and cast to int. ReadDecimal and
					// ReadString are given 0 and null as fallbacks, and every item starts with
					// Changed false.
					Gegenstandswert anzeigeObjekt = new Gegenstandswert
					{
						ID = reader.GetInt32(0),
						Mandantennummer = (int)reader.GetDouble(1),
						Adresscode = reader.GetString(2),
						Auftragscode = reader.GetString(3),
						Artikelnummer = reader.GetString(4),
						Einkunftsart = reader.GetInt32(5),
						Betrag = reader.ReadDecimal(6, 0m),
						VuVObjektBezeichnung = reader.ReadString(7, null),
						BereichNr = auftragKey.BereichNr,
						VZR = auftragKey.VZR,
						Changed = false
					};
					result.Add(anzeigeObjekt);
				}
			}

			return result;
		}

		/// <summary>
		/// Writes back a collection loaded earlier. Only if the collection reports Changed does one
		/// prepared UPDATE run per changed item, matched by ID. The optional cleanup then deletes
		/// empty items, and both steps share one transaction.
		/// </summary>
		public static void UpdateGegenstandswerte(VallaliaDbConnection vcfg, GegenstandswertCollection werte, bool removeUnused = false)
		{
			if (vcfg == null)
				throw new ArgumentNullException(nameof(vcfg));
			if (werte == null)
				throw new ArgumentNullException(nameof(werte));

			using (VallaliaDbTransaction tr = vcfg.StartTransaction())
			{
				// Counts rows touched by the updates for the trace message; it is reused for the
				// deleted count below.
				int modifications = 0;

				if (werte.Changed)
				{
					using (DbCommand cmd = vcfg.CreateCommand("UPDATE Wertgrundlage SET Wertgrundlage = @Wertgrundlage, EaBezeichnung = @EaBezeichnung, WGInEuro = true WHERE ID = @ID AND RgNr = 0", System.Data.CommandType.Text))
					{
						cmd.AddParameter(System.Data.DbType.Currency, "@Wertgrundlage", System.Data.ParameterDirection.Input);
						cmd.AddParameter(System.Data.DbType.String, "@EaBezeichnung", System.Data.ParameterDirection.Input).Size = int.MaxValue;
						cmd.AddParameter(System.Data.DbType.Int64, "@ID", System.Data.ParameterDirection.Input);
						cmd.Prepare();

						foreach (Gegenstandswert item in werte)
						{
							if (item.Changed)
							{
								// Parameters are set by position, so indexes 0, 1 and 2 must stay
								// in the order they were added: amount, description, ID.
								cmd.Parameters[0].Value = item.Betrag;
								// Only a null description becomes DBNull here. An empty string is
								// written as is, unlike in SaveGegenstandswerte.
								cmd.Parameters[1].Value = (item.VuVObjektBezeichnung != null) ? (object)item.VuVObjektBezeichnung :
									(object)DBNull.Value;
								cmd.Parameters[2].Value = item.ID;
								modifications += cmd.ExecuteNonQuery();
							}
						}
					}
				}

				Trace.TraceInformation("{0} Gegenstansdwerte aktualisiert.", modifications);
				if (removeUnused)
				{
					// An item counts as unused when its amount is 0 and it has no description,
					// whether or not it was changed. For example, two such items put both of their
					// IDs into the IN list.
					int[] unused = werte.Where(x => x.Betrag == 0 && string.IsNullOrEmpty(x.VuVObjektBezeichnung))
						.Select(x => x.ID).ToArray();
					if (unused.Length > 0)
					{
						modifications = VallaliaDataConnector.ExecuteNonQuery(vcfg, $"DELETE FROM Wertgrundlage WHERE RgNr = 0 AND ID IN ({VallaliaDbUtils.JoinCollection(unused)})");
						Trace.TraceInformation("{0} Datensätze ohne Gegenstandswert entfernt.", modifications);
					}
				}

				// The Commit is skipped when StartTransaction returned null.
				tr?.Commit();
			}
		}
		
		/// <summary>
		/// Validates the drive with ArgChecker, opens a Vcfg connection for it and delegates to the
		/// connection overload.
		/// </summary>
		[ReadWriteDbAccess]
		public static void SaveGegenstandswerte(string laufwerk, System.Collections.Generic.IEnumerable<Gegenstandswert> gegenstandswerte)
		{
			ArgChecker.CheckLaufwerk(laufwerk, false);
			if (gegenstandswerte == null)
				throw new ArgumentNullException(nameof(gegenstandswerte));

			using (VallaliaDbConnection vcfg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vcfg, false))
				SaveGegenstandswerte(vcfg, gegenstandswerte);
		}

		/// <summary>
		/// Upserts each item. An UPDATE matches on RgNr 0, area, client number, order, VZR, article
		/// and income type; when it does not affect exactly one row, an INSERT with a fresh ID
		/// follows. Both commands are prepared once and reused for every item inside one
		/// transaction.
		/// </summary>
		public static void SaveGegenstandswerte(VallaliaDbConnection vcfg, System.Collections.Generic.IEnumerable<Gegenstandswert> gegenstandswerte)
		{
			if (vcfg == null)
				throw new ArgumentNullException(nameof(vcfg));
			if (gegenstandswerte == null)
				throw new ArgumentNullException(nameof(gegenstandswerte));

			using (VallaliaDbTransaction tr = vcfg.StartTransaction())
			{
				using (DbCommand update = vcfg.CreateCommand(), insert = vcfg.CreateCommand())
				{
					// Both commands are bound to the underlying transaction explicitly; if
					// StartTransaction returns null, they run without one.
					insert.Transaction = update.Transaction = tr?.BaseTransaction;

					update.CommandText = @"UPDATE Wertgrundlage SET Wertgrundlage = ?, EABezeichnung = ?, WGInEuro = TRUE
WHERE RgNr = 0 AND BereichNr = ? AND Mandantennummer = ? AND Auftrag = ? AND VZR = ? AND Artikel = ? AND Einkunftsart = ?";
					// These parameters are bound to the ? markers by index, so their order must
					// match the statement: amount, description, area, client, order, VZR, article,
					// income type.
					AddParam(update, DbType.Currency);
					AddParam(update, DbType.String, int.MaxValue);
					AddParam(update, DbType.Int32);
					AddParam(update, DbType.Double);
					AddParam(update, DbType.String, 12);
					AddParam(update, DbType.Single);
					AddParam(update, DbType.String, 10);
					AddParam(update, DbType.Int32);
					update.Prepare();

					insert.CommandText = @"INSERT INTO Wertgrundlage
(BereichNr, Mandantennummer, Auftrag, VZR, Artikel, Einkunftsart, RgNr, Wertgrundlage, EABezeichnung, Adresscode, ID, WGInEuro)
VALUES (?, ?, ?, ?, ?, ?, 0, ?, ?, ?, ?, TRUE)";
					// The ten insert parameters map to the ten ? markers in column order, skipping
					// the literal 0 for RgNr and TRUE for WGInEuro.
					AddParam(insert, DbType.Int32);
					AddParam(insert, DbType.Double);
					AddParam(insert, DbType.String, 12);
					AddParam(insert, DbType.Single);
					AddParam(insert, DbType.String, 10);
					AddParam(insert, DbType.Int32);
					AddParam(insert, DbType.Currency);
					AddParam(insert, DbType.String, int.MaxValue);
					AddParam(insert, DbType.String, 15);
					AddParam(insert, DbType.Int32);
					insert.Prepare();

					// -1 means no ID has been fetched yet. GetNewID is called only for the first
					// insert, and later inserts count up from it; for example, 57 for the first
					// and 58 and 59 for the next two.
					int nextInsertID = -1;
					foreach (var i in gegenstandswerte)
					{
						// An invalid item throws ArgumentException partway through the loop, so
						// rows written for earlier items are never committed.
						CheckItem(i, nameof(gegenstandswerte));

						update.Parameters[0].Value = i.Betrag;
						// Both null and empty descriptions are stored as DBNull.
						update.Parameters[1].Value = string.IsNullOrEmpty(i.VuVObjektBezeichnung) ? DBNull.Value : (object)i.VuVObjektBezeichnung;
						update.Parameters[2].Value = i.BereichNr;
						update.Parameters[3].Value = i.Mandantennummer;
						update.Parameters[4].Value = i.Auftragscode;
						update.Parameters[5].Value = i.VZR.ToFloat;
						update.Parameters[6].Value = i.Artikelnummer;
						update.Parameters[7].Value = i.Einkunftsart;

						// A result of 0, meaning no row with this key, or a result above 1 leads
						// to an insert.
						if (update.ExecuteNonQuery() != 1)
						{
							if (nextInsertID == -1)
								nextInsertID = (int)VallaliaDbUtils.GetNewID(vcfg, "Wertgrundlage");

							insert.Parameters[0].Value = i.BereichNr;
							insert.Parameters[1].Value = i.Mandantennummer;
							insert.Parameters[2].Value = i.Auftragscode;
							insert.Parameters[3].Value = i.VZR.ToFloat;
							insert.Parameters[4].Value = i.Artikelnummer;
							insert.Parameters[5].Value = i.Einkunftsart;
							insert.Parameters[6].Value = i.Betrag;
							insert.Parameters[7].Value = string.IsNullOrEmpty(i.VuVObjektBezeichnung) ? DBNull.Value : (object)i.VuVObjektBezeichnung;
							insert.Parameters[8].Value = i.Adresscode;
							insert.Parameters[9].Value = nextInsertID;
							insert.ExecuteNonQuery();

							++nextInsertID;
						}
					}
				}

				tr?.Commit();
			}
		}

		/// <summary>
		/// Rejects a null item, and any item that lacks a positive area, client number or income
		/// type, an address or order code, a VZR or an article number. Each failure names the
		/// collection argument.
		/// </summary>
		private static void CheckItem(Gegenstandswert item, string argName)
		{
			if (item == null)
				throw new ArgumentException($"Die Auflistung der Gegenstandswerte darf kein NULL-Element enthalten.", argName);
			if (item.BereichNr < 1)
				throw new ArgumentException($"Die Bereichsnummer für ein Gegenstandswert ist ungültig.", argName);
			if (item.Mandantennummer < 1)
				throw new ArgumentException($"Die Mandantennummer für ein Gegenstandswert ist ungültig.", argName);
			if (string.IsNullOrEmpty(item.Adresscode))
				throw new ArgumentException($"Der Adresscode für ein Gegenstandswert ist ungültig.", argName);
			if (string.IsNullOrEmpty(item.Auftragscode))
				throw new ArgumentException($"Der Auftragscode für ein Gegenstandswert ist ungültig.", argName);
			if (item.VZR.IsEmpty)
				throw new ArgumentException($"Der Veranlagunszeitraum für ein Gegenstandswert ist ungültig.", argName);
			if (string.IsNullOrEmpty(item.Artikelnummer))
				throw new ArgumentException($"Die Gebührennummer für ein Gegenstandswert ist ungültig.", argName);
			if (item.Einkunftsart < 1)
				throw new ArgumentException($"Die Einkunftsart für ein Gegenstandswert ist ungültig.", argName);
		}

		private static void AddParam(DbCommand cmd, DbType dbType)
		{
			AddParam(cmd, dbType, 0);
		}

		/// <summary>
		/// Size is set only when positive, so the two-argument overload keeps the provider default;
		/// the string parameters pass 10, 12, 15 or int.MaxValue.
		/// </summary>
		private static void AddParam(DbCommand cmd, DbType dbType, int size)
		{
			DbParameter param = cmd.CreateParameter();
			param.DbType = dbType;
			if (size > 0)
				param.Size = size;
			param.Direction = System.Data.ParameterDirection.Input;
			cmd.Parameters.Add(param);
		}


		#region Löschen

		/// <summary>
		/// Validates every key argument, opens a Vcfg connection and delegates; bezeichnung is not
		/// checked and may be null.
		/// </summary>
		[Obsolete("Überladung mit Datenbankverbindung (in einer Transaktion) oder SaveGegenstandswerte verwenden.", false)]
		public static bool SaveWertgrundlage(string laufwerk, uint bereichNr, string auftragscode,
			MonatJahr vzr, uint mandantNr, int einkunftsart, decimal wert, string bezeichnung)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
			if (bereichNr == 0)
				throw new ArgumentException("Kein Vorgangsbereich angegeben.", nameof(bereichNr));
			if (string.IsNullOrEmpty(auftragscode))
				throw new ArgumentException("Keinen Auftragscode angegeben.", nameof(auftragscode));
			if (vzr.Jahr <= 0 || vzr.IsEmpty)
				throw new ArgumentException("Kein VZR angegeben.", nameof(vzr));
			if (mandantNr == 0)
				throw new ArgumentException("Keinen Mandanten angegeben.", nameof(mandantNr));
			if (einkunftsart == 0)
				throw new ArgumentException("Keine Einkunftsart angegeben.", nameof(einkunftsart));

			using (VallaliaDbConnection vcfgCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vcfg, false))
				return SaveWertgrundlage(laufwerk, vcfgCon, bereichNr, auftragscode, vzr, mandantNr, einkunftsart, wert, bezeichnung);
		}

		[Obsolete("Prüfen, ob LoadInitializedGegenstandswerte gefolgt von UpdateGegenstandswerte verwendet werden kann.")]
		public static bool SaveWertgrundlage(string laufwerk, VallaliaDbConnection vcfgCon, uint bereichNr, string auftragscode,
			MonatJahr vzr, uint mandantNr, int einkunftsart, decimal wert, string bezeichnung)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
			if (bereichNr == 0)
				throw new ArgumentException("Kein Vorgangsbereich angegeben.", nameof(bereichNr));
			if (string.IsNullOrEmpty(auftragscode))
				throw new ArgumentException("Keinen Auftragscode angegeben.", nameof(auftragscode));
			if (vzr.Jahr <= 0 || vzr.IsEmpty)
				throw new ArgumentException("Kein VZR angegeben.", nameof(vzr));
			if (mandantNr == 0)
				throw new ArgumentException("Keinen Mandanten angegeben.", nameof(mandantNr));
			if (einkunftsart == 0)
				throw new ArgumentException("Keine Einkunftsart angegeben.", nameof(einkunftsart));
			if (vcfgCon == null)
				throw new ArgumentNullException(nameof(vcfgCon), "Keine Datenbankverbindung zur vallaliaVcfg angegeben.");

			// Updates every RgNr 0 row for the client, VZR, income type, area and order, whatever
			// the article, so one call can change several rows. The result is true if any row
			// changed, and nothing is inserted when none matches.
			const string query1 = @"UPDATE Wertgrundlage SET Wertgrundlage = @Wertgrundlage, EaBezeichnung = @EaBezeichnung, WGInEuro = true WHERE Mandantennummer = @Mandantennummer AND VZR = @VZR AND Einkunftsart = @Einkunftsart AND BereichNr = @BereichNr AND RGNr=0 AND Auftrag = @Auftrag";
			var parms = new object[] { wert, bezeichnung, mandantNr, vzr.ToFloat, einkunftsart, bereichNr, auftragscode };

			return (VallaliaDataConnector.ExecuteNonQuery(vcfgCon, query1, parms) > 0);
		}

		[Obsolete("Nicht mehr verwenden.", false)]
		public static int RemoveUnsetGegenstandswerte(string laufwerk, uint bereichNr, string auftragscode, MonatJahr vzr, uint mandantNr)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));

			using (VallaliaDbConnection vcfgCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vcfg, false))
				return RemoveUnsetGegenstandswerte(vcfgCon, bereichNr, auftragscode, vzr, mandantNr);
		}

		[Obsolete("Nicht mehr verwenden.", false)]
		public static int RemoveUnsetGegenstandswerte(VallaliaDbConnection vcfgCon, uint bereichNr, string auftragscode, MonatJahr vzr, uint mandantNr)
		{
			return 0;
		}

		#endregion

		/// <summary>
		/// Initialisiert die Gegenstandswerte für alle Anzeigeobjekte eines Auftrages.
		/// </summary>
		public static void InitGegenstandswerte(string laufwerk, string adresscode, uint mandantNr, uint bereichNr, string auftragscode, MonatJahr vzr)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException(nameof(laufwerk));
			if (string.IsNullOrEmpty(adresscode))
				throw new ArgumentException(nameof(adresscode));
			if (mandantNr == 0)
				throw new ArgumentException(nameof(mandantNr));
			if (bereichNr == 0)
				throw new ArgumentException(nameof(bereichNr));
			if (string.IsNullOrEmpty(auftragscode))
				throw new ArgumentException(nameof(auftragscode));
			if (vzr.Jahr <= 0 || vzr.IsEmpty)
				throw new ArgumentException(nameof(vzr));

			// The article list is read on its own connection, which is closed before any write
			// starts.
			List<AuftragArtikel> artikelliste = new List<AuftragArtikel>();
			using (VallaliaDbConnection vcfgCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vcfg, bereichNr, true))
			{
				// Selects distinct income type, article and type for articles tied either to this
				// order, address and VZR, or to the order in general (empty address, VZR 0). Only
				// articles with a positive income type and Art 0 qualify. The order code is passed
				// twice because both branches name it.
				const string query1 = @"SELECT DISTINCT Artikel.EinkunftsartID, AuftragArtikel.Artikel, Artikel.Art FROM AuftragArtikel INNER JOIN Artikel ON AuftragArtikel.Artikel = Artikel.Artikelnummer WHERE ((AuftragArtikel.Auftrag = @auftrag AND AuftragArtikel.Adresscode = @adresscode AND AuftragArtikel.VZR = @vzr) OR (AuftragArtikel.Auftrag = @auftrag2 AND AuftragArtikel.Adresscode = '' AND AuftragArtikel.VZR = 0)) AND Artikel.EinkunftsartID > 0 AND Artikel.Art = 0";
				using (DbDataReader r = VallaliaDataConnector.ExecuteReader(vcfgCon, query1, auftragscode, adresscode, vzr.ToFloat, auftragscode))
				{
					while (r.Read())
					{
						AuftragArtikel aa = new AuftragArtikel
						{
							EinkunftsartId = VallaliaSQLValues.GetInt(r, 0),
							ArtikelNr = VallaliaSQLValues.GetString(r, 1),
							ArtikelArt = VallaliaSQLValues.GetInt(r, 2)
						};
						artikelliste.Add(aa);
					}
				}
			}

			// With no matching articles, no write connection or transaction is opened.
			if (artikelliste.Count == 0)
				return;

			// The lookup does not filter by address, so an existing row for another address is
			// found and moved to this address by the update below.
			string query = "SELECT ID, ArtikelArt, Adresscode FROM Wertgrundlage WHERE Mandantennummer = @mandantNr"
				+ " AND VZR = @vzr AND Auftrag = @auftrag"
				+ " AND BereichNr = @bereichNr AND RgNr = 0 AND Einkunftsart = @einkunftsart AND Artikel = @artikel";
			string insert = "INSERT INTO Wertgrundlage (Mandantennummer, VZR, Einkunftsart, Auftrag, RgNr, BereichNr, Artikel, ArtikelArt, Pos, Firma, Adresscode, ID) VALUES(@Mandantennummer, @VZR, @Einkunftsart, @Auftrag, @RgNr, @BereichNr, @Artikel, @ArtikelArt, @Pos, @Firma, @Adresscode, @ID)";
			string update = "UPDATE Wertgrundlage SET Adresscode = @adresscode, ArtikelArt = @artikelArt WHERE ID = @id";

			using (VallaliaDbConnection vcfgCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vcfg, false))
			{
				using (VallaliaDbTransaction tr = vcfgCon.StartTransaction())
				{
					foreach (AuftragArtikel a in artikelliste)
					{
						int wid = 0;
						int artikelArt = 0;
						string artikelAdresscode = string.Empty;
						using (DbDataReader r = VallaliaDataConnector.ExecuteReader(vcfgCon, query, mandantNr, vzr.ToFloat, auftragscode, bereichNr, a.EinkunftsartId, a.ArtikelNr))
						{
							if (r.Read())
							{
								wid = VallaliaSQLValues.GetInt(r, 0);
								artikelArt = VallaliaSQLValues.GetInt(r, 1);
								artikelAdresscode = VallaliaSQLValues.GetString(r, 2);
							}
						}
						// An existing row is kept unless its ArtikelArt or address differs from
						// the article list and the given address; in that case only those two
						// columns are rewritten.
						if (wid <= 0)
						{
							// A missing row gets a new ID taken within the transaction and is
							// inserted with RgNr, Pos and Firma set to 0 and no Wertgrundlage
							// value.
							wid = (int)VallaliaDbUtils.GetNewID(vcfgCon, tr.BaseTransaction, "Wertgrundlage", "ID", 1);
							VallaliaDataConnector.ExecuteNonQuery(vcfgCon, insert, mandantNr, vzr.ToFloat, a.EinkunftsartId, auftragscode, 0, bereichNr, a.ArtikelNr, a.ArtikelArt, 0, 0, adresscode, wid);
						}
						else if (artikelArt != a.ArtikelArt || artikelAdresscode != adresscode)
							VallaliaDataConnector.ExecuteNonQuery(vcfgCon, update, adresscode, a.ArtikelArt, wid);
					}

					// All inserts and updates for the order take effect together on this commit.
					tr.Commit();
				}
			}
		}

		/// <summary>
		/// Holds one row of the article query: income type, article number and article type.
		/// </summary>
		private struct AuftragArtikel
		{
			internal int EinkunftsartId;
			internal string ArtikelNr;
			internal int ArtikelArt;
		}
	}
}
