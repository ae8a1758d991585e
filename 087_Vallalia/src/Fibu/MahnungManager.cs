/*
 * Gathers and stores the data of a dunning run for one client database. The LoadMahnungen
 * overloads go from connection details to open connections, then to debtor accounts and their open
 * items as of a cutoff date. They drop items that are blocked or not yet due, add the last dunning
 * date per account and document from MahnungsDruck, and build a Mahnungen object.
 * LoadMahnParameter and SaveMahnParameter read and write the settings row for each dunning stage.
 * SaveMahnungsdruck logs prints and raises the counters on OffenePosten, RemoveMahnungsdrucke
 * lowers them again, and the selection methods store and reload a clerk's chosen documents.
 */
using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Transactions;
using Vallalia.Fibu.OPOS;
using Vallalia.Stamm;

namespace Vallalia.Fibu
{
	/// <summary>
	/// Holds no state: each public method either opens its own connections from a path or
	/// connection string and a client number, or uses connections the caller passes in and leaves
	/// them open.
	/// </summary>
	public static class MahnungManager
	{
		/// <summary>
		/// Opens the client database and the organisation database (number 0), hands both to the
		/// connection overload and disposes them once the result is built.
		/// </summary>
		public static Mahnungen LoadMahnungen(string vallaliaLw, uint mandant, DateTime stichtag, IEnumerable<ulong> konten)
		{
			using (var mand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, true))
			using (var org = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Org, 0, true))
			{
				return LoadMahnungen(org, mand, stichtag, konten);
			}
		}

		/// <summary>
		/// Returns null when GetDebitoren finds no accounts for konten or when those accounts have
		/// no open items as of stichtag, so callers must check for null rather than for an empty
		/// result.
		/// </summary>
		public static Mahnungen LoadMahnungen(VallaliaDbConnection org, VallaliaDbConnection mand, DateTime stichtag, IEnumerable<ulong> konten)
		{
			if (org == null)
			{
				throw new ArgumentNullException("org");
			}

			if (mand == null)
			{
				throw new ArgumentNullException("mand");
			}

			PersKonten pks = PersKontenManager.GetDebitoren(mand, konten);
			if (pks.Count == 0)
			{
				return null;
			}

			List<ulong> pkNrs = new List<ulong>();
			foreach (var pk in pks)
			{
				pkNrs.Add(pk.Nummer);
			}

			// GetOffene yields the dictionary of item lists that the filtering overload consumes;
			// an empty one ends the load here.
			var offene = OPOSManager.GetOpos(mand, pkNrs, stichtag).GetOffene();
			if (offene.Count == 0)
			{
				return null;
			}

			//Alle Informationen für die Mahnungen sind vorhanden
			//Mandantobjekt wird benötigt um einzelne Formulare drucken zu können (MwstPflicht = false)
			Mandant mandObj = MandantenManager.LoadMandant<Mandant>(org, mand.MandantVorgangsNummer);
			return LoadMahnungen(mand, stichtag, mandObj, pks, offene);
		}

		/// <summary>
		/// Lädt alle Instanzen um den Mahnvorgang ausführen zu können
		/// Das Mandantobjekt wird benötigt falls einzelne Formulare gedruckt werden, da die MwstPflicht auf false gesetzt werden muss
		/// </summary>
		public static Mahnungen LoadMahnungen(VallaliaDbConnection mand, DateTime stichtag, Mandant mandObj, PersKonten pks, Dictionary<ulong, List<OPOS.OPOS>> offene)
		{
			if (mand == null)
			{
				throw new ArgumentNullException("mand");
			}

			if (mandObj == null)
			{
				throw new ArgumentNullException("mandObj");
			}

			if (pks == null)
			{
				throw new ArgumentNullException("pks");
			}

			if (offene == null)
			{
				throw new ArgumentNullException("offene");
			}

			if (pks.Count == 0)
			{
				return null;
			}

			if (offene.Count == 0)
			{
				return null;
			}

			//Nehme nur Posten die bis inkl. stichtag fällig sind
			List<ulong> pkNrs = new List<ulong>();
			foreach (var pk in pks)
			{
				pkNrs.Add(pk.Nummer);
			}

			foreach (List<OPOS.OPOS> posList in offene.Values)
			{
				// Runs backwards so that RemoveAt never shifts an entry that has not been checked
				// yet.
				for (int i = posList.Count - 1; i >= 0; i--)
				{
					// Only date parts are compared: an item due at any time on the cutoff day
					// stays, one due the next day is removed, and an item with Mahnsperre is
					// removed whatever its due date.
					if (!posList[i].Mahnsperre && 
						posList[i].Faelligkeitsdatum.Date <= stichtag.Date)
					{ //Fällig
                        //Alles gut -> nicht löschen
					}
					else
					{
						posList.RemoveAt(i);
						//Nicht Fällig
					}
				}
			}

			Dictionary<ulong, Dictionary<string, DateTime>> letzteMahnDatum = GetLetzteMahnDatum(mand, pkNrs);
			return new Mahnungen(stichtag, mandObj, pks, offene, letzteMahnDatum);
		}

		//Dictionary Key=kontonummer value=Dictionary(Key=Belegnummer, value=letztes Mahndatum)
		private static Dictionary<ulong, Dictionary<string, DateTime>> GetLetzteMahnDatum(VallaliaDbConnection man, IEnumerable<ulong> konten)
		{
			if (konten == null)
			{
				throw new ArgumentNullException("konten");
			}

			Dictionary<ulong, Dictionary<string, DateTime>> rtn = new Dictionary<ulong, Dictionary<string, DateTime>>();
			List<ulong> lstKonten = new List<ulong>(konten);
			// Set of requested accounts (values unused), used to drop rows of other accounts;
			// duplicates in konten collapse here.
			Dictionary<ulong, object> konteKonten = new Dictionary<ulong, object>(lstKonten.Count);
			
			foreach (var k in lstKonten)
			{
				if (!konteKonten.ContainsKey(k))
				{
					konteKonten.Add(k, null);
				}
			}

			// Under 10000 accounts the query uses IN lists of at most 2000 numbers; from 10000 up
			// one query reads all accounts above zero and rows are filtered in memory. Example:
			// 4500 accounts give three queries with 2000, 2000 and 500 numbers.
			bool useInStatement = lstKonten.Count > 0 && lstKonten.Count < 10000;

			if (lstKonten.Count > 0)
			{
				// In the whole-table case bulk stays empty and lstKonten is never shortened, so
				// the loop runs once.
				do
				{
					List<ulong> bulk = new List<ulong>();
					if (useInStatement && lstKonten.Count > 0)
					{
						int take = Math.Min(2000, lstKonten.Count);
						bulk = lstKonten.GetRange(0, take);
						lstKonten.RemoveRange(0, take);
					}

					string strSql;
					if (useInStatement)
					{
						strSql = string.Format("SELECT Kontonummer, Belegnummer, MAX(LetzteMahnung) FROM MahnungsDruck WHERE Kontonummer IN({0}) GROUP BY Kontonummer, Belegnummer", VallaliaDbUtils.JoinCollection(bulk, man.ServerType));
					}
					else
					{
						strSql = string.Format("SELECT Kontonummer, Belegnummer, MAX(LetzteMahnung) FROM MahnungsDruck WHERE Kontonummer IS NOT NULL AND Kontonummer > 0 GROUP BY Kontonummer, Belegnummer");
					}
					using (DbDataReader re = VallaliaDataConnector.ExecuteReader(man, strSql))
					{
						while (re.Read())
						{
							ulong konto = re.GetULong(0);
							// konteKonten is never empty here, because lstKonten was not; this
							// filter matters in the whole-table case.
							if (konteKonten.Count > 0 && !konteKonten.ContainsKey(konto))
							{
								continue;
							}

							Dictionary<string, DateTime> tmpDic;
							if (!rtn.TryGetValue(konto, out tmpDic))
							{
								tmpDic = new Dictionary<string, DateTime>();
								rtn.Add(konto, tmpDic);
							}
							string belegnr = re.GetString(1);
							DateTime datum = re.GetDateTime(2);
							tmpDic.Add(belegnr, datum);
						}
					}
				} while (useInStatement && lstKonten.Count > 0);
			}

			return rtn;
		}

		/// <summary>
		/// Returns a new, unfilled MahnParameter when the table has no row. Columns 0-4 set stage
		/// selection, 5-9 the letter, 10-14 the fee flag, 15-19 the fee from the EUR columns, 20-24
		/// the interest flag, 25-29 the rate, 30-32 balance confirmation; the SELECT order and
		/// these indices must change together.
		/// </summary>
		public static MahnParameter LoadMahnParameter(VallaliaDbConnection mand)
		{
			MahnParameter rtn = new MahnParameter();
			using (DbDataReader re = VallaliaDataConnector.ExecuteReader(mand, "SELECT AlleMahnstufen, Mahnstufe1, Mahnstufe2, Mahnstufe3, Mahnstufe4, MahnbriefNetAll, MahnbriefNet1, MahnbriefNet2, MahnbriefNet3, MahnbriefNet4, MahngebuehrenAlle, Mahngebuehren1, Mahngebuehren2, Mahngebuehren3, Mahngebuehren4, MahngebuehrenAlleEUR, Mahngebuehren1EUR, Mahngebuehren2EUR, Mahngebuehren3EUR, Mahngebuehren4EUR, ZinsenAll, Zinsen, Zinsen2, Zinsen3, Zinsen4, Zinssatz, Zinssatz1, Zinssatz2, Zinssatz3, Zinssatz4, BriefSaldenbestaetigungNet, Saldenbestaetigung, SBKreditoren FROM MahnParameter"))
			{
				if (re.Read())
				{
					//Einstellungen: Stufen
					rtn[Mahnstufen.Alle].Ausgewaehlt = VallaliaSQLValues.GetBoolean(re, 0);
					rtn[Mahnstufen.Eins].Ausgewaehlt = VallaliaSQLValues.GetBoolean(re, 1);
					rtn[Mahnstufen.Zwei].Ausgewaehlt = VallaliaSQLValues.GetBoolean(re, 2);
					rtn[Mahnstufen.Drei].Ausgewaehlt = VallaliaSQLValues.GetBoolean(re, 3);
					rtn[Mahnstufen.Vier].Ausgewaehlt = VallaliaSQLValues.GetBoolean(re, 4);
					rtn[Mahnstufen.Alle].Brief = VallaliaSQLValues.GetString(re, 5);
					rtn[Mahnstufen.Eins].Brief = VallaliaSQLValues.GetString(re, 6);
					rtn[Mahnstufen.Zwei].Brief = VallaliaSQLValues.GetString(re, 7);
					rtn[Mahnstufen.Drei].Brief = VallaliaSQLValues.GetString(re, 8);
					rtn[Mahnstufen.Vier].Brief = VallaliaSQLValues.GetString(re, 9);
					rtn[Mahnstufen.Alle].MitGebuehr = VallaliaSQLValues.GetBoolean(re, 10);
					rtn[Mahnstufen.Eins].MitGebuehr = VallaliaSQLValues.GetBoolean(re, 11);
					rtn[Mahnstufen.Zwei].MitGebuehr = VallaliaSQLValues.GetBoolean(re, 12);
					rtn[Mahnstufen.Drei].MitGebuehr = VallaliaSQLValues.GetBoolean(re, 13);
					rtn[Mahnstufen.Vier].MitGebuehr = VallaliaSQLValues.GetBoolean(re, 14);
					rtn[Mahnstufen.Alle].Gebuehr = VallaliaSQLValues.GetDecimal(re, 15);
					rtn[Mahnstufen.Eins].Gebuehr = VallaliaSQLValues.GetDecimal(re, 16);
					rtn[Mahnstufen.Zwei].Gebuehr = VallaliaSQLValues.GetDecimal(re, 17);
					rtn[Mahnstufen.Drei].Gebuehr = VallaliaSQLValues.GetDecimal(re, 18);
					rtn[Mahnstufen.Vier].Gebuehr = VallaliaSQLValues.GetDecimal(re, 19);

					//Einstellungen: Zinsen
					rtn[Mahnstufen.Alle].MitZinsen = VallaliaSQLValues.GetBoolean(re, 20);
					rtn[Mahnstufen.Eins].MitZinsen = VallaliaSQLValues.GetBoolean(re, 21);
					rtn[Mahnstufen.Zwei].MitZinsen = VallaliaSQLValues.GetBoolean(re, 22);
					rtn[Mahnstufen.Drei].MitZinsen = VallaliaSQLValues.GetBoolean(re, 23);
					rtn[Mahnstufen.Vier].MitZinsen = VallaliaSQLValues.GetBoolean(re, 24);
					rtn[Mahnstufen.Alle].Zinsen = VallaliaSQLValues.GetDecimal(re, 25);
					rtn[Mahnstufen.Eins].Zinsen = VallaliaSQLValues.GetDecimal(re, 26);
					rtn[Mahnstufen.Zwei].Zinsen = VallaliaSQLValues.GetDecimal(re, 27);
					rtn[Mahnstufen.Drei].Zinsen = VallaliaSQLValues.GetDecimal(re, 28);
					rtn[Mahnstufen.Vier].Zinsen = VallaliaSQLValues.GetDecimal(re, 29);

					//Einstellung: Saldenbestätigung
					rtn.BriefSaldenbestaetigung = VallaliaSQLValues.GetString(re, 30);
					rtn.Saldenbestaetigung = VallaliaSQLValues.GetBoolean(re, 31);
					rtn.SBKreditoren = VallaliaSQLValues.GetBoolean(re, 32);
				}
			}

			return rtn;
		}

		/// <summary>
		/// Inserts a row first when MahnParameter is empty, so the UPDATE, which has no WHERE
		/// clause and changes every row, has a row to change.
		/// </summary>
		public static void SaveMahnParameter(string vallaliaLw, uint mandant, MahnParameter mahnParameter)
		{
			using (var man = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, false))
			{
				using (DbDataReader re = VallaliaDataConnector.ExecuteReader(man, "SELECT AlleMahnstufen FROM MahnParameter"))
				{
					if (!re.Read()) //Kein MahnParameter vorhanden -> default erzeugen
					{
						VallaliaDataConnector.ExecuteNonQuery(man, "INSERT INTO MahnParameter(AlleMahnstufen)VALUES(@AlleMahnstufen)", false);
					}
				}

				// Values follow the placeholder order, six per stage from Alle to Vier, then three
				// balance confirmation values; a new column needs its value at the matching
				// position.
				VallaliaDataConnector.ExecuteNonQuery(man, "UPDATE MahnParameter SET " +
					"AlleMahnstufen=@AlleMahnstufen, MahnbriefNetAll=@MahnbriefNetAll, MahngebuehrenAlle=@MahngebuehrenAlle, MahngebuehrenAlleEUR=@MahngebuehrenAlleEUR, ZinsenAll=@ZinsenAll, Zinssatz=@Zinssatz, " +
					"Mahnstufe1=@Mahnstufe1, MahnbriefNet1=@MahnbriefNet1, Mahngebuehren1=@Mahngebuehren1, Mahngebuehren1EUR=@Mahngebuehren1EUR, Zinsen=@Zinsen, Zinssatz1=@Zinssatz1, " +
					"Mahnstufe2=@Mahnstufe2, MahnbriefNet2=@MahnbriefNet2, Mahngebuehren2=@Mahngebuehren2, Mahngebuehren2EUR=@Mahngebuehren2EUR, Zinsen2=@Zinsen2, Zinssatz2=@Zinssatz2, " +
					"Mahnstufe3=@Mahnstufe3, MahnbriefNet3=@MahnbriefNet3, Mahngebuehren3=@Mahngebuehren3, Mahngebuehren3EUR=@Mahngebuehren3EUR, Zinsen3=@Zinsen3, Zinssatz3=@Zinssatz3, " +
					"Mahnstufe4=@Mahnstufe4, MahnbriefNet4=@MahnbriefNet4, Mahngebuehren4=@Mahngebuehren4, Mahngebuehren4EUR=@Mahngebuehren4EUR, Zinsen4=@Zinsen4, Zinssatz4=@Zinssatz4, " +
					"BriefSaldenbestaetigungNet=@BriefSaldenbestaetigungNet, Saldenbestaetigung=@Saldenbestaetigung, SBKreditoren=@SBKreditoren",
					mahnParameter[Mahnstufen.Alle].Ausgewaehlt, mahnParameter[Mahnstufen.Alle].Brief, mahnParameter[Mahnstufen.Alle].MitGebuehr, 
							mahnParameter[Mahnstufen.Alle].Gebuehr, mahnParameter[Mahnstufen.Alle].MitZinsen, mahnParameter[Mahnstufen.Alle].Zinsen, 
					mahnParameter[Mahnstufen.Eins].Ausgewaehlt, mahnParameter[Mahnstufen.Eins].Brief, mahnParameter[Mahnstufen.Eins].MitGebuehr, 
							mahnParameter[Mahnstufen.Eins].Gebuehr, mahnParameter[Mahnstufen.Eins].MitZinsen, mahnParameter[Mahnstufen.Eins].Zinsen, 
					mahnParameter[Mahnstufen.Zwei].Ausgewaehlt, mahnParameter[Mahnstufen.Zwei].Brief, mahnParameter[Mahnstufen.Zwei].MitGebuehr, 
							mahnParameter[Mahnstufen.Zwei].Gebuehr, mahnParameter[Mahnstufen.Zwei].MitZinsen, mahnParameter[Mahnstufen.Zwei].Zinsen, 
					mahnParameter[Mahnstufen.Drei].Ausgewaehlt, mahnParameter[Mahnstufen.Drei].Brief, mahnParameter[Mahnstufen.Drei].MitGebuehr, 
							mahnParameter[Mahnstufen.Drei].Gebuehr, mahnParameter[Mahnstufen.Drei].MitZinsen, mahnParameter[Mahnstufen.Drei].Zinsen, 
					mahnParameter[Mahnstufen.Vier].Ausgewaehlt, mahnParameter[Mahnstufen.Vier].Brief, mahnParameter[Mahnstufen.Vier].MitGebuehr, 
							mahnParameter[Mahnstufen.Vier].Gebuehr, mahnParameter[Mahnstufen.Vier].MitZinsen, mahnParameter[Mahnstufen.Vier].Zinsen, 
					mahnParameter.BriefSaldenbestaetigung, mahnParameter.Saldenbestaetigung, mahnParameter.SBKreditoren);
			}
		}

		/// <summary>
		/// The pool is disposed before returning, after the list is fully read.
		/// </summary>
		public static List<T> LoadMahnungsdrucke<T>(string vallaliaLw, uint mandant) where T : Mahnungsdruck, new()
		{
			using (VallaliaConnectionPool pool = new VallaliaConnectionPool(vallaliaLw))
			{ //Open connections
				return LoadMahnungsdrucke<T>(pool.GetMand(mandant));
			}
		}

		/// <summary>
		/// One T per MahnungsDruck row, sorted by account, document and counter, so the prints of
		/// one document come out together with rising counter; the caller's connection stays open.
		/// </summary>
		public static List<T> LoadMahnungsdrucke<T>(VallaliaDbConnection mandRew) where T : Mahnungsdruck, new()
		{
			List<T> rtn = new List<T>();
			using (DbDataReader re = VallaliaDataConnector.ExecuteReader(mandRew, " SELECT Kontonummer, Belegnummer, letzteMahnung, Mahnzaehler FROM Mahnungsdruck ORDER BY Kontonummer, Belegnummer, Mahnzaehler"))
			{
				while (re.Read())
				{
					T druck = new T();
					druck.Kontonummer = re.GetULong(0);
					druck.Belegnummer = re.GetString(1);
					druck.MahnDatum = re.GetDateTime(2);
					druck.Mahnzaehler = re.GetInt(3);
					
					rtn.Add(druck);
				}
			}

			return rtn;
		}

		/// <summary>
		/// Runs in one new transaction with a one-hour timeout that commits only after every given
		/// print is handled, so a failure leaves all rows as they were.
		/// </summary>
		public static void RemoveMahnungsdrucke(string vallaliaLw, uint mandant, IEnumerable<Mahnungsdruck> drucke)
		{
			using (var mand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, false))
			using (TransactionScope ts = new TransactionScope(TransactionScopeOption.RequiresNew, new TimeSpan(1, 0, 0)))
			{
				mand.EnlistTransaction(Transaction.Current);
				foreach (Mahnungsdruck druck in drucke)
				{
					// Mahnzaehler>= removes the chosen print together with every later print of
					// that document.
					VallaliaDataConnector.ExecuteNonQuery(mand, "DELETE FROM Mahnungsdruck WHERE Kontonummer=@Kontonummer AND Belegnummer=@Belegnummer And Mahnzaehler>=@Mahnzaehler",
										(decimal)druck.Kontonummer, druck.Belegnummer, druck.Mahnzaehler);

					using (DbDataReader re = VallaliaDataConnector.ExecuteReader(mand, "SELECT Zähler FROM OffenePosten WHERE Kontonummer=@Kontonummer AND Belegnummer=@Belegnummer AND Mahnzähler > 0",
										(decimal)druck.Kontonummer, druck.Belegnummer))
					{
						while (re.Read())
						{
							int posNummer = re.GetInt(0);
							// The new item counter comes from the print's counter, not from the
							// item: a print with counter 3 leaves the items at 2, one with counter
							// 1 or less sets them to 0.
							int mahnZaehler = druck.Mahnzaehler;
							if (mahnZaehler > 1)
							{
								mahnZaehler--;
							}
							else
							{
								mahnZaehler = 0;
							}

							VallaliaDataConnector.ExecuteNonQuery(mand, "UPDATE OffenePosten SET Mahnzähler=@Mahnzähler WHERE Kontonummer=@Kontonummer AND Belegnummer=@Belegnummer AND Zähler=@Zähler",
													mahnZaehler, (decimal)druck.Kontonummer, druck.Belegnummer, posNummer);
						}
					}
				}

				ts.Complete();
			}
		}

		/// <summary>
		/// Logs one print per item and raises the counters of the document's open items, all in one
		/// new transaction with a one-hour timeout, committed only after the last item.
		/// </summary>
		public static void SaveMahnungsdruck(string vallaliaLw, uint mandant, IEnumerable<OPOS.OPOS> opose)
		{
			using (var mand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, false))
			using (TransactionScope ts = new TransactionScope(TransactionScopeOption.RequiresNew, new TimeSpan(1, 0, 0)))
			{
				mand.EnlistTransaction(Transaction.Current);
				foreach (var op in opose)
				{
					short mahnzaehler = op.Mahnzaehler;
					// At 3 or more the highest counter already logged for the document replaces
					// the item's value, so the print log counts past 3 while items stay at 3.
					// Example: prints up to 4 logged give a new print 5.
					if (mahnzaehler >= 3) //DB-Wert cappen, wenn jemand händisch das mahnzähler-Feld in der DB >3 einträgt
					{
						using (DbDataReader re = VallaliaDataConnector.ExecuteReader(mand, "SELECT MAX(Mahnzaehler) FROM Mahnungsdruck WHERE Kontonummer = @Kontonummer AND Belegnummer = @Belegnummer",
																			(uint)op.Kontonummer, op.Belegnummer))
						{
							if (re.Read())
							{
								mahnzaehler = re.GetShort(0);
							}
						}
					}

					// The print row with counter mahnzaehler + 1 gets the current time if it
					// exists; when the UPDATE touches no row one is inserted. Example: item
					// counter 1 writes print 2.
					if (VallaliaDataConnector.ExecuteNonQuery(mand, "UPDATE Mahnungsdruck SET letzteMahnung=@letzteMahnung WHERE Kontonummer=@Kontonummer AND Belegnummer=@Belegnummer AND Mahnzaehler = @Mahnzaehler",
														(object)DateTime.Now, (uint)op.Kontonummer, op.Belegnummer, mahnzaehler + 1) == 0)
					{
						VallaliaDataConnector.ExecuteNonQuery(mand, "INSERT INTO Mahnungsdruck(Kontonummer, Belegnummer, Mahnzaehler, letzteMahnung) " +
																"VALUES(@Kontonummer, @Belegnummer, @Mahnzaehler, @letzteMahnung)",
														(uint)op.Kontonummer, op.Belegnummer, mahnzaehler + 1, (object)DateTime.Now);
					}

					// Every open item of the account and document is revisited, with its counter
					// read fresh from the database rather than from op.
					using (DbDataReader re = VallaliaDataConnector.ExecuteReader(mand, "SELECT Zähler, BetragSoll, Mahnzähler FROM OffenePosten WHERE Kontonummer = @Kontonummer AND Belegnummer = @Belegnummer",
																			(uint)op.Kontonummer, op.Belegnummer))
					{
						while (re.Read())
						{
							int posNummer = re.GetInt(0);
							decimal betragSoll = re.GetDecimal(1);
							mahnzaehler = re.GetShort(2);

							// Items with zero debit amount keep their counter; others rise by one,
							// capped at 3: 0 becomes 1, 1 becomes 2, 2 or more becomes 3.
							if (betragSoll != 0m)
							{
								if (mahnzaehler < 2)
								{
									mahnzaehler++;
								}
								else
								{
									mahnzaehler = 3;
								}

								VallaliaDataConnector.ExecuteNonQuery(mand, "UPDATE OffenePosten SET Mahnzähler=@Mahnzähler WHERE Kontonummer = @Kontonummer AND Belegnummer = @Belegnummer AND Zähler = @Zähler",
																mahnzaehler, (uint)op.Kontonummer, op.Belegnummer, posNummer);
							}
						}
					}
				}

				ts.Complete();
			}
		}


		/// <summary>
		/// Speichert die Mahnungsselektion für Seriendruck in der DB
		/// </summary>
		/// <param name="vallaliaLw">Pfad oder Connectionstring für Datenbankquelle</param>
		/// <param name="mandant">Nummer des Mandanten</param>
		/// <param name="selection">Key=Kontonummer, Value=Belegnummern</param>
		/// <param name="sb">Sachbearbeiternr des aktuellen SB</param>
		/// <param name="isSaldoBestaetigung">Wenn true, die Selektion der Saldenbestätigungen speichern; sonst die der Mahnungen</param>
		public static void SaveMahnungSelection(string vallaliaLw, uint mandant, Dictionary<ulong, List<string>> selection, uint sb, bool isSaldoBestaetigung)
		{
			string	strSql = "";
			List<string> lstBelNr = null;
			object[] parameters = new object[] { };

			try
			{
				using (var mand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, false))
				using (TransactionScope ts = new TransactionScope(TransactionScopeOption.RequiresNew, new TimeSpan(1, 0, 0)))
				{
					mand.EnlistTransaction(Transaction.Current);

					//Erst old data in DB löschen (für den aktuellen sachbearbeiter und den angefragten Typ (SB oder Mahnung)
					parameters = new object[] { sb, isSaldoBestaetigung };
					strSql = "Delete from MahnungsSelektion where Sachbearbeiter=@Sachbearbeiter And SaldenBest=@SaldenBest";
					VallaliaDataConnector.ExecuteNonQuery(mand, strSql, parameters);

					//Schreibe Neue Einträge:

					foreach (var eintrag in selection)
					{
						lstBelNr = eintrag.Value;
						if (lstBelNr != null)
						{
							foreach (var belNr in lstBelNr)
							{
								//keine belegNr -> Erfassung aus opmaske gemacht
								if (!string.IsNullOrEmpty(belNr))
								{
									parameters = new object[] { sb, (double)eintrag.Key, belNr, isSaldoBestaetigung };
									strSql = "Insert into MahnungsSelektion (Sachbearbeiter,Kontonummer,BelegNr,SaldenBest) Values (@Sachbearbeiter,@Kontonummer,@BelegNr,@SaldenBest)";
									VallaliaDataConnector.ExecuteNonQuery(mand, strSql, parameters);
								}
							}
						}
					}
					ts.Complete();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// Groups rows by account in the order the reader returns them; rows with account 0 are
		/// skipped, and no matching rows give an empty dictionary.
		/// </summary>
		public static Dictionary<ulong, List<string>> LoadMahnungSelection(string vallaliaLw, uint mandant, uint sb, bool isSaldoBestaetigung)
		{
			string strSql = "";
			Dictionary<ulong, List<string>> rtn = new Dictionary<ulong, List<string>>();
			object[] parameters = new object[] { };
			ulong actKontonr = 0;
			List<string> belNrList = null;

			using (var mand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, false))
			{
				parameters = new object[] { sb, isSaldoBestaetigung };
				strSql = "Select Kontonummer,BelegNr from MahnungsSelektion where Sachbearbeiter=@Sachbearbeiter AND SaldenBest=@SaldenBest";
				using (var re = VallaliaDataConnector.ExecuteReader(mand, strSql, parameters))
				{
					while (re.Read())
					{
						actKontonr = re.GetULong("Kontonummer");
						if (actKontonr > 0)
						{
							if (!rtn.ContainsKey(actKontonr))
							{
								belNrList = new List<string>() { re.GetString("BelegNr") };
								rtn.Add(actKontonr, belNrList);
							}
							else
							{
								rtn[actKontonr].Add(re.GetString("BelegNr"));
							}
						}
					}
				}
			}

			return rtn;
		}

	}
}
