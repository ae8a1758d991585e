/*
 * Loads and stores recurring flat-fee records (Pauschale rows) through a VallaliaDbConnection.
 * EnumPauschalen streams rows with the columns in FieldList, optionally limited to active records
 * and to given article numbers, and turns each row into a T through LoadFromReader, whose read
 * order must match FieldList column by column. LoadPauschalen collects that stream into a
 * PauschalenListe and then fills in data from two more tables: revenue splits and a flag for
 * records that were already billed. SaveNewPauschale inserts a record under a newly drawn ID,
 * retrying on unique-constraint clashes, and then writes its revenue splits. The private Get* and
 * ZRMethodeToInt helpers translate between stored integer codes and the enums.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Threading;

using Vallalia.Common;
using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei
{
	public class PauschalenManager
	{
		/// <summary>
		/// This column order is the positional contract for LoadFromReader, which reads from index
		/// 0 upward; adding, removing or reordering a name shifts every later field unless
		/// LoadFromReader changes the same way. LoadFromReader's offset parameter lets a query
		/// place these columns after other columns.
		/// </summary>
		protected static readonly string[] FieldList = new string[]
		{
			"ID",
			"Adresscode",
			"NaechsterTermin",
			"EndeDatum",
			"Betrag1",		// Default-Betrag
			"Betrag2",
			"Betrag3",
			"BetragDatum2",
			"BetragDatum3",
			"Menge",
			"Kostenstelle",
			"Kostentraeger",
			"BankVerknuepfungID",
			"RechnungLastschrift",
			"Abbuchung",
			"Bezeichnung",
			"Kurztext",
			"Auftrag",
			"AbrechnungFuer",
			"ManZRBeginn",
			"Kundennummer",
			"Artikel",
			"Intervall",
			"Abrechnung",	// Zeitraumberechnung
			"Festbetrag",
			"Mengeeingabe", // verschiedene Mengenkontrollen (00/01/02)
			"FesteMenge",
			"ErstelltAm",
			"ErstelltVon",
			"Rabatt"
		};

		private static readonly string FieldClip = string.Join(", ", FieldList);

		private static readonly string baseSQL = "SELECT " + FieldClip + " FROM Pauschale";

		public static PauschalenListe<T> LoadPauschalen<T>(VallaliaDbConnection vorg, bool onlyActive) where T : PauschaleBase, new()
		{
			// Only articles of type Pauschale are loaded; EnumPauschalen uses them to attach the
			// matching article object to each record.
			ArtikelList artikel = ArtikelManager.LoadArtikelList(vorg, false, GebuehrenArten.Pauschale);
			PauschalenListe<T> list = new PauschalenListe<T>(EnumPauschalen<T>(vorg, onlyActive, artikel));

			// *** Erlösaufteilungen auslesen.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, "SELECT PauschaleID, SBNum, Prozent FROM PauschalenErloesAufteilung"))
			{
				while (reader.Read())
				{
					int pauschale = VallaliaSQLValues.GetInt(reader, 0);
					// Splits whose PauschaleID matches no loaded record, for example one left out
					// by onlyActive, are traced and skipped.
					if (list.TryGetPauschale(pauschale, out T item))
					{
						item.ErloesAufteilung.Add(new PauschalenErloesAnteil(VallaliaSQLValues.GetUInt(reader, 1), VallaliaSQLValues.GetDecimal(reader, 2)));
					}
					else
					{
						Trace.TraceWarning("Erlösaufteilung für nicht existierende Pauschale {0}.", pauschale);
					}
				}
			}

			// *** Bereits abgerechnete Pauschalen als verwendet markieren.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, "SELECT DISTINCT PauschaleID FROM AbgerechnetePauschalen"))
			{
				while (reader.Read())
				{
					int pauschale = VallaliaSQLValues.GetInt(reader, 0);
					// A missing ID only produces a warning when all records were loaded; with
					// onlyActive, ended records are left out of the list on purpose, so their
					// billing rows are ignored without a trace.
					if (list.TryGetPauschale(pauschale, out T item))
					{
						item.InUse = true;
					}
					else if (!onlyActive)
					{
						Trace.TraceWarning("Abgerechneter Pauschalenstammsatz {0} gelöscht.", pauschale);
					}
				}
			}

			return list;
		}

		public static IEnumerable<T> EnumPauschalen<T>(VallaliaDbConnection vorg, bool onlyActive, ArtikelList artikel = null, params string[] onlyArtikelNummer) where T : PauschaleBase, new()
		{
			// Each optional filter appends its condition followed by " AND ", so before the cut
			// the text ends in " WHERE " or " AND "; CutWhereAnd's result gets ORDER BY appended
			// with no separator.
			string sql = baseSQL + " WHERE ";
			ArrayList param = new ArrayList();
			if (onlyActive)
			{
				// A record counts as active if it has no end date, has the NullDate placeholder as
				// its end date, or has an end date later than its next due date; the ? parameter
				// receives NullDate.Value.
				sql += "(EndeDatum IS NULL OR EndeDatum = ? OR EndeDatum > NaechsterTermin) AND ";
				param.Add(Vallalia.Stamm.NullDate.Value);
			}
			if (onlyArtikelNummer != null && onlyArtikelNummer.Length > 0)
			{
				List<string> l = new List<string>(onlyArtikelNummer.Length);
				foreach (string str in onlyArtikelNummer)
				{
					// Empty and repeated article numbers are dropped. For example, ("A", "", "A",
					// "B") gives "Artikel IN (?, ?)" with the parameters A and B. If nothing is
					// left, no article filter is added.
					if (!string.IsNullOrEmpty(str) && !l.Contains(str))
						l.Add(str);
				}
				if (l.Count > 0)
				{
					sql += "Artikel IN (" + string.Join(", ", l.ConvertAll(s => "?")) + ") AND ";
					param.AddRange(l);
				}
			}
			// Callers get the records grouped by Adresscode, each group in order of next due date.
			sql = Strings.CutWhereAnd(sql) + "ORDER BY Adresscode, NaechsterTermin";

			// Because this is an iterator method, the query only runs when enumeration starts, and
			// the reader stays open until the enumeration finishes or is disposed.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, sql, param.ToArray()))
			{
				while (reader.Read())
				{
					T pausch = FromReader<T>(reader);

					// Referenz zum Artikel aus der Menge holen + halbwegs typisieren.
					if (artikel != null)
					{
						// If the article is found but is not a PauschalGebuehr, the as-cast sets
						// Artikel to null; without an artikel list, Artikel is left untouched.
						if (artikel.TryGetArtikel(pausch.ArtikelNummer, out ArtikelBase artikelBase))
							pausch.Artikel = artikelBase as PauschalGebuehr;
					}
					yield return pausch;
				}
			}
		}

		public static void SaveNewPauschale(VallaliaDbConnection vorg, PauschaleBase pauschale)
		{
			// ID 0 marks an unsaved record; the ID is assigned below from GetNewID.
			if (pauschale.ID != 0)
				throw new ArgumentException("Die Pauschale hat bereits eine Nummer. Mit dieser Funktion können nur neue Pauschalen gespeichert werden.");

			// These values follow the INSERT column list below, not FieldList, and slot 0 is
			// overwritten with each newly drawn ID. Kundennummer is stored as text, which
			// LoadFromReader parses back with uint.TryParse. NullDate turns placeholder dates into
			// database NULL.
			object[] param = new object[]
			{
				0, // ID -> setzen wir noch.
				pauschale.Adresscode,
				pauschale.Kundennummer.ToString(),
				pauschale.ArtikelNummer,
				pauschale.FaelligAm,
				NullDate(pauschale.EndeDatum),
				(byte) pauschale.Intervall, // smallint in SQL Server, byte in Firebird...
				ZRMethodeToInt(pauschale.ZeitraumMethode),
				pauschale.FestBetrag,
				(int) pauschale.MengenVerrechnung,
				pauschale.FesteMenge,
				pauschale.DefaultBetrag,
				pauschale.Betrag2,
				NullDate(pauschale.Datum2),
				pauschale.Betrag3,
				NullDate(pauschale.Datum3),
				pauschale.Menge,
				pauschale.Kostenstelle,
				pauschale.Kostentraeger,
				pauschale.BankID,
				pauschale.RechnungLastschrift,
				pauschale.Abbuchung,
				pauschale.Text,
				pauschale.ClearingText,
				pauschale.ErstelltAm,
				pauschale.ErstelltVon,
				pauschale.Auftragscode,
				pauschale.Rabatt,
				pauschale.AbrechnungFuer,
				pauschale.ManZRBeginn
			};
			string sql = "INSERT INTO Pauschale (ID, Adresscode, Kundennummer, Artikel, NaechsterTermin, EndeDatum, Intervall, Abrechnung, Festbetrag, Mengeeingabe, FesteMenge, Betrag1, Betrag2, BetragDatum2, Betrag3, BetragDatum3, Menge, Kostenstelle, Kostentraeger, BankVerknuepfungID, RechnungLastschrift, Abbuchung, Bezeichnung, Kurztext, ErstelltAm, ErstelltVon, Auftrag, Rabatt, AbrechnungFuer, ManZRBeginn) VALUES " + VallaliaDbUtils.CreateParamStringForArray(param);

			// Wiederholungen bei Unique-Constraint-Fehlern (überlappende Zugriffe): 30 maximal.
			int rep = 0;
			// Each pass draws a fresh ID. A constraint error is retried after a random pause of 0
			// to 999 ms, up to 30 times, so at most 31 inserts are attempted. Any other
			// DbException, or a 31st constraint failure, becomes a PauschaleSaveException.
			for (; ; )
			{
				try
				{
					uint id = VallaliaDbUtils.GetNewID(vorg, "Pauschale");
					param[0] = id;

					VallaliaDataConnector.ExecuteNonQuery(vorg, sql, param);
					// The ID is set on the object only after the insert has succeeded, so a failed
					// insert leaves it at 0.
					pauschale.ID = (int)id;
					break;
				}
				catch (DbException ex)
				{
					if (VallaliaDbUtils.IsConstraintException(ex) && rep < 30)
					{
						Random rnd = new Random();
						Thread.Sleep(rnd.Next(1000));
						rep++;
						continue;
					}
					else
					{
						throw new PauschaleSaveException("Konnte Pauschale nicht speichern.", ex);
					}
				}
			}

			try
			{
				// Any split rows already stored under this ID are deleted first, then one row is
				// written per ErloesAufteilung entry. A failure here is also wrapped, but this
				// method does not remove the Pauschale row inserted above.
				VallaliaDataConnector.ExecuteNonQuery(vorg, "DELETE FROM PauschalenErloesAufteilung WHERE PauschaleID = @id", pauschale.ID);
				foreach (PauschalenErloesAnteil p in pauschale.ErloesAufteilung)
				{
					VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO PauschalenErloesAufteilung (PauschaleID, SBNum, Prozent) VALUES (@id, @sb, @prozent)", pauschale.ID, p.SbNummer, p.Anteil);
				}
			}
			catch (Exception ex)
			{
				throw new PauschaleSaveException("Konnte Pauschale nicht speichern.", ex);
			}
		}

		/// <summary>
		/// Dates up to and including NullDate.Value count as empty and become null. The type name
		/// is fully qualified because this method's name hides it inside the class.
		/// </summary>
		private static DateTime? NullDate(DateTime date)
		{
			if (date > Vallalia.Stamm.NullDate.Value)
				return date;
			return null;
		}

		private static T FromReader<T>(DbDataReader reader) where T : PauschaleBase, new()
		{
			T item = new T();
			LoadFromReader(reader, item);
			return item;
		}

		/// <summary>
		/// Reads one record starting at column offset and advances offset once per field, in
		/// FieldList order. ManZRBeginn is read into a local at its column position and assigned to
		/// the item further down.
		/// </summary>
		protected static void LoadFromReader(DbDataReader reader, PauschaleBase item, int offset = 0)
		{
			item.ID = VallaliaSQLValues.GetInt(reader, offset++);
			item.Adresscode = VallaliaSQLValues.GetString(reader, offset++);
			item.FaelligAm = VallaliaSQLValues.GetDateTime(reader, offset++);
			item.EndeDatum = VallaliaSQLValues.GetDateTime(reader, offset++);
			item.DefaultBetrag = VallaliaSQLValues.GetDecimal(reader, offset++);
			item.Betrag2 = VallaliaSQLValues.GetDecimal(reader, offset++);
			item.Betrag3 = VallaliaSQLValues.GetDecimal(reader, offset++);
			item.Datum2 = VallaliaSQLValues.GetDateTime(reader, offset++);
			item.Datum3 = VallaliaSQLValues.GetDateTime(reader, offset++);
			item.Menge = VallaliaSQLValues.GetDecimal(reader, offset++);
			item.Kostenstelle = VallaliaSQLValues.GetUInt(reader, offset++);
			item.Kostentraeger = VallaliaSQLValues.GetUInt(reader, offset++);
			item.BankID = (int)VallaliaSQLValues.GetInt(reader, offset++);
			int ausgabeform = VallaliaSQLValues.GetInt(reader, offset++);
			bool abbuchung = VallaliaSQLValues.GetBoolean(reader, offset++);
			// The RechnungLastschrift and Abbuchung columns are combined into a single Abrechnung
			// value by GetARForm.
			item.Abrechnung = GetARForm(ausgabeform, abbuchung);
			item.Text = VallaliaSQLValues.GetString(reader, offset++);
			item.ClearingText = VallaliaSQLValues.GetString(reader, offset++);
			item.Auftragscode = VallaliaSQLValues.GetString(reader, offset++);
			item.AbrechnungFuer = VallaliaSQLValues.GetString(reader, offset++);
			DateTime manZRBeginn = VallaliaSQLValues.GetDateTime(reader, offset++);
			string kundenummer = VallaliaSQLValues.GetString(reader, offset++);
			// An empty Kundennummer leaves the property unset; non-numeric text is traced as an
			// error and also leaves it unset.
			if (!string.IsNullOrEmpty(kundenummer))
			{
				if (uint.TryParse(kundenummer, out uint kdnr))
					item.Kundennummer = kdnr;
				else
					Trace.TraceError("Kundennummer '{0}' der Pauschale Nr. {1} für '{2}' ungültig.", kundenummer, item.ID, item.Adresscode);
			}
			item.ArtikelNummer = VallaliaSQLValues.GetString(reader, offset++);
			item.Intervall = GetIntervall(VallaliaSQLValues.GetInt(reader, offset++));
			item.ZeitraumMethode = GetZRMethode(VallaliaSQLValues.GetInt(reader, offset++));
			item.ManZRBeginn = manZRBeginn;
			item.FestBetrag = VallaliaSQLValues.GetBoolean(reader, offset++);
			item.MengenVerrechnung = GetMengenVerrechnung(VallaliaSQLValues.GetInt(reader, offset++));
			item.FesteMenge = VallaliaSQLValues.GetBoolean(reader, offset++);
			item.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, offset++);
			item.ErstelltVon = VallaliaSQLValues.GetUInt(reader, offset++);
			item.Rabatt = VallaliaSQLValues.GetFloat(reader, offset++);
		}

		/// <summary>
		/// For example, code 2 gives AbRechnung when abbuchung is true and LsRechnung when it is
		/// false; any code other than 0, 1 or 2 gives Undefined.
		/// </summary>
		private static PauschaleAbrechnungsform GetARForm(int rechnungLastschrift, bool abbuchung)
		{
			switch (rechnungLastschrift)
			{
				case 0: // Lastschrift / Abbuchung.
					return abbuchung ? PauschaleAbrechnungsform.Abbuchung : PauschaleAbrechnungsform.Lastschrift;
				case 1: // Rechnung.
					return PauschaleAbrechnungsform.Rechnung;
				case 2: // AB-Rechnung / LS-Rechnung.
					return abbuchung ? PauschaleAbrechnungsform.AbRechnung : PauschaleAbrechnungsform.LsRechnung;
				default: // ungültig
					return PauschaleAbrechnungsform.Undefined;
			}
		}

		/// <summary>
		/// Any code other than -1, 0, 1 or 2 falls back to AktuellerZeitraum.
		/// </summary>
		private static ZeitraumBerechnungsMethoden GetZRMethode(int dbValue)
		{
			switch (dbValue)
			{
				case -1:
					return ZeitraumBerechnungsMethoden.VorigerZeitraum;
				case 0:
					return ZeitraumBerechnungsMethoden.AktuellerZeitraum;
				case 1:
					return ZeitraumBerechnungsMethoden.NaechsterZeitraum;
				case 2:
					// User-Definierter Fall darf wohl eigentlich nicht vorkommen.
					return ZeitraumBerechnungsMethoden.Manuell;
				default:
					// Default ist aktueller Zeitraum.
					return ZeitraumBerechnungsMethoden.AktuellerZeitraum;
			}
		}

		/// <summary>
		/// This reverses GetZRMethode for -1, 0 and 1. Manuell and any other value are stored as 0,
		/// which GetZRMethode reads back as AktuellerZeitraum.
		/// </summary>
		private static int ZRMethodeToInt(ZeitraumBerechnungsMethoden methode)
		{
			switch (methode)
			{
				case ZeitraumBerechnungsMethoden.VorigerZeitraum:
					return -1;
				case ZeitraumBerechnungsMethoden.AktuellerZeitraum:
					return 0;
				case ZeitraumBerechnungsMethoden.NaechsterZeitraum:
					return 1;
				case ZeitraumBerechnungsMethoden.Manuell:
				default:
					return 0;
			}
		}

		/// <summary>
		/// Code 0 and every unknown code map to OhneMenge.
		/// </summary>
		private static MengenVerrechnungsMethoden GetMengenVerrechnung(int dbValue)
		{
			switch (dbValue)
			{
				case 1:
					return MengenVerrechnungsMethoden.Ausweis;
				case 2:
					return MengenVerrechnungsMethoden.Verrechnung;
				case 0:
				default:
					return MengenVerrechnungsMethoden.OhneMenge;
			}
		}

		/// <summary>
		/// Only 1, 2, 3, 6 and 12 are cast directly to the enum, so those enum members must keep
		/// these numeric values; any other code, for example 0 or 4, becomes Undefiniert.
		/// </summary>
		private static PauschalenIntervall GetIntervall(int dbValue)
		{
			if (dbValue == 1 /* Monatlich */
				|| dbValue == 2
				|| dbValue == 3 /* Quartalsweise */
				|| dbValue == 6 /* Halbjaehrlich */
				|| dbValue == 12 /* Jaehrlich */)
			{
				return (PauschalenIntervall)dbValue;
			}

			return PauschalenIntervall.Undefiniert;
		}

	}
}
