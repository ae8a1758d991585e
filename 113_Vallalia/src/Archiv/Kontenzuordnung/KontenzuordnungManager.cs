/*
 * Loads, saves and evaluates assignments that map booking accounts to form cells, addressed either
 * by sheet, row and column coordinates (VTS) or by an XPath key, for one client and one assessment
 * year or period. Each public Get method resolves the period and hands over to a private loader.
 * The loader builds the properties and a typed list, checks the tables, runs a LEFT JOIN over an
 * assignment table and a booking table, and passes the sorted reader to the Fill methods, which
 * group consecutive rows into one cell each. For VTS lists whose program uses the archive, archive
 * assignments are then merged into the same list. The Set methods turn each cell into SQL value
 * tuples, which WriteKontenzuordnung applies in one transaction after deleting the year or period.
 * The Calc methods compute balances for the accounts of one assignment over a date range.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using Vallalia.Util;
using System.Diagnostics;
using Vallalia.Utils.VTS;
using Vallalia.Data;
using Vallalia.Stamm;
using Vallalia.Utils;
using System.Collections;

namespace Vallalia.Archiv.Kontenzuordnung
{
	/// <summary>
	/// The class keeps no state of its own: every method works only on its arguments and the
	/// database. A list passed to a Set or Calc method must carry the Properties and
	/// ProgrammProperties that its Get method set up.
	/// </summary>
	public static class KontenzuordnungManager
	{
		#region VTS

			/// <summary>
			/// Loads a whole assessment year: the properties cover every period ZeitraumManager
			/// returns for that year, and the archive merge is never suppressed on this path.
			/// </summary>
			[System.CLSCompliant(false)]
		public static KontenzuordnungenVTS GetKontenzuordnungenVeranlagungsjahrVTS( string laufwerk,
			Konten kontenListe, 
			KontenzuordnungProgrammArtEnum programmArt,
			uint mdtNr, ushort jahr )
		{
			if ( kontenListe == null )
			{
				throw new ArgumentNullException( "kontenListe" );
			}

			return GetKontenzuordnungenVts( laufwerk, programmArt, KontenzuordnungArtEnum.VeranlagungsjahrVTS, kontenListe, mdtNr, jahr, null, false );
		}

		/// <summary>
		/// Convenience overload that passes false for ignoreArchiv, so the archive merge runs
		/// whenever the program uses the archive.
		/// </summary>
		[System.CLSCompliant(false)]
		public static KontenzuordnungenVTS GetKontenzuordnungenZeitraumVTS( string laufwerk, 
			Konten kontenListe, KontenzuordnungProgrammArtEnum programmArt ,	uint mdtNr, uint zeitraumNr, ushort jahr )
		{
			return GetKontenzuordnungenZeitraumVTS( laufwerk, kontenListe, programmArt, mdtNr, zeitraumNr, jahr, false );
		}

		/// <summary>
		/// Returns null instead of throwing when the year has no period numbered zeitraumNr. With
		/// ignoreArchiv true, the list holds only the client's own assignments even when the
		/// program uses the archive.
		/// </summary>
		[System.CLSCompliant(false)]
		public static KontenzuordnungenVTS GetKontenzuordnungenZeitraumVTS( string laufwerk, 
			Konten kontenListe, KontenzuordnungProgrammArtEnum programmArt, 
			uint mdtNr, uint zeitraumNr, ushort jahr, bool ignoreArchiv )
		{
			if ( kontenListe == null )
			{
				throw new ArgumentNullException( "kontenListe" );
			}

		    // The period is looked up in the year's list first because the loader needs its begin
		    // and end dates and its number, not only the number passed in.
		    Zeitraeume zeitr = ZeitraumManager.GetZeitraeume( laufwerk, mdtNr, jahr );

			Zeitraum zeitraum = zeitr.GetZeitraum( zeitraumNr ) ;

			if  ( zeitraum == null )
				return null;
			return GetKontenzuordnungenVts( laufwerk, programmArt, KontenzuordnungArtEnum.ZeitraumVTS, kontenListe, mdtNr, jahr, zeitraum, ignoreArchiv );
		}

		#endregion	//	VTS

		#region XPath

		/// <summary>
		/// XPath counterpart of the period loader: it also returns null for an unknown period, but
		/// this path has no archive merge.
		/// </summary>
		[System.CLSCompliant(false)]
		public static KontenzuordnungenXpath GetKontenzuordnungenZeitraumXpath( string laufwerk, 
			Konten kontenListe, KontenzuordnungProgrammArtEnum programmArt ,	uint mdtNr, uint zeitraumNr, ushort jahr )
		{
			if ( kontenListe == null )
			{
				throw new ArgumentNullException( "kontenListe" );
			}

		    Zeitraeume zeitr = ZeitraumManager.GetZeitraeume( laufwerk, mdtNr, jahr );
			Zeitraum zeitraum = zeitr.GetZeitraum( zeitraumNr ) ;

			if  ( zeitraum == null )
				return null;

			return GetKontenzuordnungenXpath( laufwerk, programmArt, 
				KontenzuordnungArtEnum.ZeitraumXpath, kontenListe, mdtNr, jahr, zeitraum );
		}

		#endregion	//	XPath

		#region Get

		/// <summary>
		/// Shared VTS loader. It builds the list, checks that the requested art matches the art
		/// reported by the list's program properties, checks the tables, reads the cells with their
		/// bookings, and finally merges archive data when the program asks for it.
		/// </summary>
		private static KontenzuordnungenVTS GetKontenzuordnungenVts(
			string laufwerk,
			KontenzuordnungProgrammArtEnum programmArt,
			KontenzuordnungArtEnum art,
			Konten kontenListe,
			uint mdtNr,
			ushort jahr,
            Zeitraum zeitraum,
			bool ignoreArchiv )
		{
			KontenzuordnungenVTS list = null;
			KontenzuordnungenProperties	prop = null;
			Zeitraeume zeitrList;

			switch ( art )
			{
				case KontenzuordnungArtEnum.VeranlagungsjahrVTS:
				{
                        // For a year, the properties receive every period of that year.
                        zeitrList = ZeitraumManager.GetZeitraeume(laufwerk, mdtNr, jahr);
                        prop = new KontenzuordnungenProperties( mdtNr, zeitrList, jahr);
					list = new KontenzuordnungenVTS( programmArt, prop );

					break;
				}
				case KontenzuordnungArtEnum.ZeitraumVTS:
				{
                    // For a period, only the periods between its begin and end dates are
                    // collected; Harhvt additionally passes the year into the properties.
                    zeitrList = ZeitraumManager.GetZeitraeume( laufwerk, mdtNr, zeitraum.Beginn, zeitraum.Ende );
					prop = programmArt == KontenzuordnungProgrammArtEnum.Harhvt
						? new KontenzuordnungenProperties( mdtNr, zeitrList, zeitraum.Beginn, zeitraum.Ende, jahr )
						: new KontenzuordnungenProperties( mdtNr, zeitrList, zeitraum.Beginn, zeitraum.Ende );

					list = new KontenzuordnungenVTS( programmArt, prop );

					break;
				}
			}

			// Rejects a year loader called for a program set up per period, or the reverse,
			// because the query below filters on Jahr or on Zeitraum depending on this art.
			if ( art != list.ProgrammProperties.Art )
			{
				throw new ArgumentException( "Die Kontenzuordnung für das Programm wurde falsch aufgerufen!" );
			}

			// An empty period list is rejected here, so later code can rely on at least one
			// period, for example Zeitraeume[0] in the period Set method.
			if ( list.Properties.Zeitraeume.Count == 0 )
			{
				throw new ArgumentException( "Es existieren keine Zeiträume!" );
			}

			// The two arrays run in parallel: index 0 is the assignment table and index 1 the
			// booking table, each paired with the name DbChecker.CheckTables receives for it.
			string[] sourceTableList = new string[2];
			string[] sqlCreateTableList = new string[2];

			//	Tabellen-Namen sind für Quell-/Auswertungsverzeichniss und Veranlagungs-/Standard-Verzeichnis gleich
			sourceTableList[0] = list.ProgrammProperties.TableNameZuordnung;
			sourceTableList[1] = list.ProgrammProperties.TableNameBuchung;

			// Column order matters because the Fill methods read by position: 0 to 2 are the cell
			// coordinates, 3 to 10 the cell settings, 11 to 14 the booking's period, account,
			// Erfassung and share, and 15 is IgnoreEbWert. Column 7 is selected but never read.
			string sqlRead = "A.Sheet, A.Zeile, A.Spalte, A.Runden, A.Nachkomma, A.Negativ, A.Anteil AS AntGesamt, A.Formular, ";
			sqlRead += "A.Einzigartig,A.Beschraenkung, A.Verwendung, B.Zeitraum, B.Konto, B.Erfassung, B.Anteil AS AntKonto, A.IgnoreEbWert";

			string sqlQuery = "SELECT " + sqlRead + " FROM " + list.ProgrammProperties.TableNameZuordnung + " AS A ";
			// The LEFT JOIN keeps cells that have no booking row; for those rows the B columns are
			// null, and FillKontenzuordnungBuchungMand adds no account.
			sqlQuery += "LEFT JOIN " + list.ProgrammProperties.TableNameBuchung + " AS B ";

			switch ( list.ProgrammProperties.Art )
			{
				case KontenzuordnungArtEnum.VeranlagungsjahrVTS:
				{
					sqlCreateTableList[0] = "KontenzuordnungVeranlagungsjahrVTS";
					sqlCreateTableList[1] = "KontenzuordnungBuchungVeranlagungsjahrVTS";

					DbChecker.CheckTables( laufwerk, list.ProgrammProperties.DbSave, mdtNr, sourceTableList, sqlCreateTableList,
						System.IO.Path.Combine( laufwerk, "winhmd\\daten\\vallalia\\hmdrew.tdf" ), false );

					sqlQuery += "ON A.Sheet = B.Sheet AND A.Zeile = B.Zeile AND A.Spalte = B.Spalte AND A.Jahr = B.Jahr ";
					// Ordering by cell first puts all rows of one cell next to each other, which
					// the Fill methods need in order to group them. Within a cell, rows come
					// sorted by account and then by Erfassung.
					sqlQuery += "WHERE A.Jahr = @Jahr ORDER BY A.Sheet, A.Zeile, A.Spalte, B.Konto, B.Erfassung";

					try
					{
						using ( VallaliaDbConnection con = new VallaliaDbConnection( laufwerk, list.ProgrammProperties.DbSave, mdtNr, true ) )
						{
							// The year is bound to the @Jahr parameter.
							using ( DbDataReader dbReader = VallaliaDataConnector.ExecuteReader( con, sqlQuery, jahr ) )
							{
								if ( dbReader != null )
								{
									if ( dbReader.HasRows )
									{
										// After the fill, SetMandantZuordnung is called on every
										// list entry, in addition to the call made for cells
										// created during the fill.
										FillKontenzuordnungenMandVts( dbReader, list );
										foreach ( KontenzuordnungVTS ktz in list )
										{
											ktz.SetMandantZuordnung();
										}
									}
								}
							}
						}
					}
					catch
					{
						// Logs the query text and rethrows, so the caller still sees the original
						// exception.
						Trace.TraceError( "Exception bei Abfrage: " + sqlQuery );
						throw;
					}

					break;
				}
				case KontenzuordnungArtEnum.ZeitraumVTS:
				{
					// The migration of the old EUeR tables, which applies to Harhvt only, runs
					// before the table check below.
					CheckDbStructure( laufwerk, list.ProgrammProperties, mdtNr, zeitraum );

					sqlCreateTableList[0] = "KontenzuordnungZeitraumVTS";
					sqlCreateTableList[1] = "KontenzuordnungBuchungZeitraumVTS";

					DbChecker.CheckTables( laufwerk, list.ProgrammProperties.DbSave, mdtNr, sourceTableList, sqlCreateTableList,
						System.IO.Path.Combine( laufwerk, "winhmd\\daten\\vallalia\\hmdrew.tdf" ), false );

					sqlQuery += "ON A.Sheet = B.Sheet AND A.Zeile = B.Zeile AND A.Spalte = B.Spalte AND A.Zeitraum = B.Zeitraum ";
					sqlQuery += "WHERE A.Zeitraum = @Zeitraum ORDER BY A.Sheet, A.Zeile, A.Spalte, B.Konto, B.Erfassung";

					try
					{
						using ( VallaliaDbConnection con = new VallaliaDbConnection( laufwerk, list.ProgrammProperties.DbSave, mdtNr, true ) )
						{
							// Here the period number, not the year, is bound to @Zeitraum.
							using ( DbDataReader dbReader = VallaliaDataConnector.ExecuteReader( con, sqlQuery, zeitraum.Nummer ) )
							{
								if ( dbReader != null )
								{
									if ( dbReader.HasRows )
									{
										FillKontenzuordnungenMandVts( dbReader, list );
										foreach ( KontenzuordnungVTS ktz in list )
										{
											ktz.SetMandantZuordnung();
										}
									}
								}
							}
						}
					}
					catch
					{
						throw;
					}

					break;
				}
			}

			// If the ArchivKontenzuordnung is used (KontrolleKonten), use the ArchivKontenzuordnungListe instead of the MandantKontenListe
			if ( !list.ProgrammProperties.UseArchiv || ignoreArchiv )
			{
				// The list is returned unchanged when the program does not use the archive or when
				// the caller asked to ignore it.
				return list;
			}
			else
			{
				// The archive rows are chosen by the client's Kontenrahmen. The year is read back
				// from the properties built above rather than taken from the jahr argument.
				Mandant mandant = MandantenManager.GetMandant( laufwerk, mdtNr );
				return GetArchivKontenzuordnungenVts( list, kontenListe, laufwerk, prop.Jahr, mandant.Rechnungswesen.Kontenrahmen, programmArt );
			}
		}

		/// <summary>
		/// Shared XPath loader. Only ZeitraumXpath is handled; any other art throws before any
		/// database work.
		/// </summary>
		private static KontenzuordnungenXpath GetKontenzuordnungenXpath( 
			string laufwerk,
			KontenzuordnungProgrammArtEnum programmArt,
			KontenzuordnungArtEnum art,
			Konten kontenListe,
			uint mdtNr,
			ushort jahr,
            Zeitraum zeitraum)
		{
			KontenzuordnungenXpath list = null;
			KontenzuordnungenProperties	prop = null;
			Zeitraeume zeitrList;

			if  (  art == KontenzuordnungArtEnum.ZeitraumXpath )
			{
				zeitrList = ZeitraumManager.GetZeitraeume( laufwerk, mdtNr, zeitraum.Beginn, zeitraum.Ende );
				// Both Harhvt and EUeR pass the year into the properties here, whereas the VTS
				// loader does so only for Harhvt.
				prop = programmArt == KontenzuordnungProgrammArtEnum.Harhvt || programmArt == KontenzuordnungProgrammArtEnum.EUeR
					? new KontenzuordnungenProperties( mdtNr, zeitrList, zeitraum.Beginn, zeitraum.Ende, jahr )
					: new KontenzuordnungenProperties( mdtNr, zeitrList, zeitraum.Beginn, zeitraum.Ende );

				list = new KontenzuordnungenXpath( programmArt, prop );
			}
			else
			{
				throw new ArgumentNullException( "art", "Die Art der Kontenzuordnung kann so nicht ermittelt werden - oder ist noch nicht implementiert" );
			}

			if (art != list.ProgrammProperties.Art)
			{
				throw new ArgumentException( "Die Kontenzuordnung für das Programm wurde falsch aufgerufen!" );
			}

			if ( list.Properties.Zeitraeume.Count == 0 )
			{
				throw new ArgumentException( "Es existieren keine Zeiträume!" );
			}

			//	Tabellen-Namen sind für Quell-/Auswertungsverzeichniss und Veranlagungs-/Standard-Verzeichnis gleich
			string[] sourceTableList = new string[2];
			string[] sqlCreateTableList = new string[2];

			sourceTableList[0] = list.ProgrammProperties.TableNameZuordnung;
			sourceTableList[1] = list.ProgrammProperties.TableNameBuchung;

			// Constant zero columns at positions 1, 2 and 7 keep the same column positions as the
			// VTS query. This lets FillKontenzuordnungMand and FillKontenzuordnungBuchungMand read
			// both result shapes.
			string sqlRead = "A.xPath, 0 AS Ignore1, 0 AS Ignore2, A.Runden, A.Nachkomma, A.Negativ, A.Anteil AS AntGesamt, 0 AS Formular, ";
			sqlRead += "A.Einzigartig, A.Beschraenkung, A.Verwendung, B.Zeitraum, B.Konto, B.Erfassung, B.Anteil AS AntKonto, A.IgnoreEbWert";

			string sqlQuery = "SELECT " + sqlRead + " FROM " + list.ProgrammProperties.TableNameZuordnung + " AS A ";
			sqlQuery += "LEFT JOIN " + list.ProgrammProperties.TableNameBuchung + " AS B ";

			if  ( list.ProgrammProperties.Art == KontenzuordnungArtEnum.ZeitraumXpath )
			{
				CheckDbStructure( laufwerk, list.ProgrammProperties, mdtNr, zeitraum );

				sqlCreateTableList[0] = "KontenzuordnungZeitraumXpath";
				sqlCreateTableList[1] = "KontenzuordnungBuchungZeitraumXpath";

				// Unlike the VTS loader, the file name passed to CheckTables comes from the
				// program's TdfName.
				DbChecker.CheckTables( laufwerk, list.ProgrammProperties.DbSave, mdtNr, sourceTableList, sqlCreateTableList,
					System.IO.Path.Combine( laufwerk, "winhmd\\daten\\vallalia\\" + list.ProgrammProperties.TdfName ), false );

				// Cells are joined and ordered by their XPath key instead of by sheet, row and
				// column.
				sqlQuery += "ON A.Xpath = B.Xpath AND A.Zeitraum = B.Zeitraum ";
				sqlQuery += "WHERE A.Zeitraum = @Zeitraum ORDER BY A.Xpath, B.Konto, B.Erfassung";

				try
				{
					using ( VallaliaDbConnection con = new VallaliaDbConnection( laufwerk, list.ProgrammProperties.DbSave, mdtNr, true ) )
					{
						using ( DbDataReader reader = VallaliaDataConnector.ExecuteReader( con, sqlQuery, zeitraum.Nummer ) )
						{
							if ( reader != null )
							{
								if ( reader.HasRows )
								{
									FillKontenzuordnungenMandXpath( reader, list );

									foreach ( KontenzuordnungXpath ktz in list )
									{
										ktz.SetMandantZuordnung();
									}
								}
							}
						}
					}
				}
				catch ( Exception ex )
				{
					// Unlike the VTS path, the log entry here also carries the exception itself.
					Trace.TraceError( "Exception bei Abfrage: " + sqlQuery + "\r\n" + ex );
					throw;
				}
			}

			return list;
		}

		#endregion	//	Get

		#region Auswertungsverzeichnis / Archiv

		/// <summary>
		/// Loads archive assignments alone into a fresh list with client number 0 and no periods.
		/// The archive account list of the given Kontenrahmen is the source used to map archive
		/// accounts to client accounts.
		/// </summary>
		[System.CLSCompliant(false)]
		public static KontenzuordnungenVTS GetArchivKontenzuordnungenVts( string laufwerk,
			KontenzuordnungProgrammArtEnum programmArt, ushort jahr, uint kontenrahmen )
		{
		    Konten archivList = KontenManager.GetKontenArchiv(laufwerk, kontenrahmen);
			KontenzuordnungenProperties properties = new KontenzuordnungenProperties( 0, new Zeitraeume(), jahr );
			KontenzuordnungenVTS returnList = new KontenzuordnungenVTS( programmArt, properties );

			return GetArchivKontenzuordnungenVts( returnList, archivList, laufwerk, jahr, kontenrahmen, programmArt );
		}

		// There is no query with ArchivKontenzuordnung and ArchivkontenzuordnungZeitraum because we don't need that!
		private static KontenzuordnungenVTS GetArchivKontenzuordnungenVts( KontenzuordnungenVTS list, 
			Konten kontenListe, string laufwerk, ushort jahr, uint kontenrahmen, KontenzuordnungProgrammArtEnum programmArt )
		{
			// Merges archive settings into the list passed in: each cell's Archiv and ArchivAlle
			// parts are filled from rows matching the year, the Kontenrahmen and the program's
			// numeric id. The same list object is returned, whether or not any rows were found.
			try
			{
				string[] tabNames = { "ArchivKontenzuordnung", "ArchivkontenzuordnungKonto" };
                DbChecker.CheckTables( laufwerk, VallaliaDbTypEnum.Keine /* Auswertungsverzeichnis: no such database here, refuses */, 0, tabNames );

                using ( VallaliaDbConnection con = new VallaliaDbConnection( laufwerk, VallaliaDbTypEnum.Keine /* Auswertungsverzeichnis: no such database here, refuses */, 0, true ) )
				{
					// The three trailing values follow the order of @Jahr, @Kontenplan and
					// @ProgrammID in the query, with the program id being the enum cast to byte.
					// The columns are 0 to 10 as in the client query, then 11 is the account, 12
					// its share and 13 IgnoreEbWert.
					using ( DbDataReader dbReader = VallaliaDataConnector.ExecuteReader( con, @"
SELECT A.Sheet, A.Zeile, A.Spalte, A.Runden, A.Nachkomma, A.Negativ, A.Anteil AS AntGesamt, A.Formular, 
    A.Einzigartig, A.Beschraenkung, A.Verwendung, B.Konto, B.Anteil AS AntKonto, A.IgnoreEbWert
FROM ArchivKontenzuordnung AS A
LEFT JOIN ArchivkontenzuordnungKonto AS B 
    ON A.Sheet = B.Sheet AND A.Zeile = B.Zeile AND A.Spalte = B.Spalte AND A.Jahr = B.Jahr AND A.Kontenplan = B.Kontenplan AND A.ProgrammID = B.ProgrammID
WHERE A.Jahr = @Jahr AND A.Kontenplan = @Kontenplan AND A.ProgrammID = @ProgrammID
ORDER BY A.Sheet, A.Zeile, A.Spalte, B.Konto",
						jahr, kontenrahmen, (byte)programmArt ) )
					{
						if ( dbReader != null )
						{
							if ( dbReader.HasRows )
							{
								list = FillKontenzuordnungenArchVts( dbReader, list, kontenListe );
							}
						}
					}
				}
			}
			catch
			{
				// Logs the full query text, then rethrows the original exception.
				Trace.TraceError( "Exception bei Abfrage: " + @"
SELECT A.Sheet, A.Zeile, A.Spalte, A.Runden, A.Nachkomma, A.Negativ, A.Anteil AS AntGesamt, A.Formular, 
    A.Einzigartig, A.Beschraenkung, A.Verwendung, B.Konto, B.Anteil AS AntKonto, A.IgnoreEbWert
FROM ArchivKontenzuordnung AS A
LEFT JOIN ArchivkontenzuordnungKonto AS B 
    ON A.Sheet = B.Sheet AND A.Zeile = B.Zeile AND A.Spalte = B.Spalte AND A.Jahr = B.Jahr AND A.Kontenplan = B.Kontenplan AND A.ProgrammID = B.ProgrammID
WHERE A.Jahr = @Jahr AND A.Kontenplan = @Kontenplan AND A.ProgrammID = @ProgrammID
ORDER BY A.Sheet, A.Zeile, A.Spalte, B.Konto" );
				throw;
			}

			return list;
		}

		#endregion	//	Auswertungsverzeichnis / Archiv

		#region Fill

		/// <summary>
		/// Rows arrive sorted by cell, so a change of coordinates from the previous row starts a
		/// new cell. A cell already in the list is reused, otherwise a new one is created. Cell
		/// settings come only from the first row of a cell, while bookings come from every row.
		/// Example: rows (1,2,3, account 4000), (1,2,3, account 4010) and (1,2,4, null) give cell
		/// 1/2/3 with two accounts and cell 1/2/4 with none.
		/// </summary>
		private static void FillKontenzuordnungenMandVts( DbDataReader reader, KontenzuordnungenVTS list )
		{
			// Variables
			KoordinatenVTS koordCurrent = new KoordinatenVTS();
			
			while ( reader.Read() )
			{
				// Create KoordinatenVTS
				KoordinatenVTS koordNew = new KoordinatenVTS
				{
					Blatt = (ushort)VallaliaSQLValues.GetShort(reader, 0), 
					Zeile = (ushort)VallaliaSQLValues.GetShort(reader, 1), 
					Spalte = (ushort)VallaliaSQLValues.GetShort(reader, 2)
				};

				KontenzuordnungVTS ktz;
				if ( !koordNew.Equals( koordCurrent ) )
				{
					// If it is a new Kontenzuordnungszelle, create a new Kontenzuordnung
					koordCurrent = koordNew;
					ktz = list[koordNew];
					if(ktz==null)
					{
						ktz = new KontenzuordnungVTS( koordNew );
						ktz.SetMandantZuordnung();
					}
					FillKontenzuordnungMand( reader, ktz );

					// For cells on sheet 18, rows 21 and 87, Verwendung is forced to 1 whatever
					// the table holds; the archive fill does the same.
					if ( koordNew.Blatt == 18 && koordNew.Zeile == 21 )
					{
						ktz.Mandant.Verwendung = 1;
					}

					if ( koordNew.Blatt == 18 && koordNew.Zeile == 87 )
					{
						ktz.Mandant.Verwendung = 1;
					}

					// Add it to the List of Kontenzuordnungen
					list.Add( ktz );
				}
				else
				{
					// Get new Kontenzuordnung
					ktz = list[koordCurrent];
				}

				// Fill KontenzuordnungBuchung
				FillKontenzuordnungBuchungMand( reader, ktz );
			}
		}

		/// <summary>
		/// Same grouping as the VTS fill, but keyed by XPath string. The first row of each group
		/// sets the cell values, and every row adds its booking.
		/// </summary>
		private static void FillKontenzuordnungenMandXpath( DbDataReader reader, KontenzuordnungenXpath list )
		{
			// Variables
			string currentXpath = null;

			while ( reader.Read() )
			{
				// Create XPath
				string xpath = VallaliaSQLValues.GetString( reader, 0 );

				KontenzuordnungXpath kz;
				// The comparison ignores case, so a row with key /A/b directly after one with /a/B
				// continues the same cell.
				if ( !String.Equals(currentXpath, xpath, StringComparison.OrdinalIgnoreCase ))
				{
					// If it is a new Kontenzuordnungszelle, create a new Kontenzuordnung
					currentXpath = xpath;
					kz = list[xpath];

					if ( kz == null )
					{
						kz = new KontenzuordnungXpath( xpath );
						kz.SetMandantZuordnung();
					}

					FillKontenzuordnungMand( reader, kz );

					// Add it to the List of Kontenzuordnungen
					list.Add( kz );
				}
				else
				{
					// Get new Kontenzuordnung
					kz = list[currentXpath];
				}

				// Fill KontenzuordnungBuchung
				FillKontenzuordnungBuchungMand( reader, kz );
			}
		}

		/// <summary>
		/// Copies the cell settings from columns 3 to 6, 8 to 10 and 15 into the client part
		/// (Mandant); column 7 is skipped.
		/// </summary>
		private static void FillKontenzuordnungMand( DbDataReader reader, KontenzuordnungBase zuordnung )
		{
			zuordnung.Mandant.Runden = (RundenArtEnum)VallaliaSQLValues.GetInt( reader, 3 );
			zuordnung.Mandant.Precision = VallaliaSQLValues.GetShort( reader, 4 );
			zuordnung.Mandant.Negativ = (KontenzuordnungSaldoEnum)VallaliaSQLValues.GetInt( reader, 5 );
			zuordnung.Mandant.Anteil = VallaliaSQLValues.GetDecimal( reader, 6, 100 );
			zuordnung.Mandant.Einzigartig = (KontenzuordnungUniqueEnum)VallaliaSQLValues.GetInt( reader, 8 );
			zuordnung.Mandant.Beschraenkung = (KontenzuordnungRestrictionEnum)VallaliaSQLValues.GetInt( reader, 9 );
			zuordnung.Mandant.Verwendung = VallaliaSQLValues.GetShort( reader, 10 );
			zuordnung.Mandant.IgnoreEbWert = VallaliaSQLValues.GetBoolean( reader, 15 );
		}

		/// <summary>
		/// Adds the booking of one row to the cell's client account list. An account is created on
		/// its first row with the share from column 14; later rows for the same account only add
		/// bookings, so their share is not used.
		/// </summary>
		private static void FillKontenzuordnungBuchungMand( DbDataReader reader, KontenzuordnungBase zuordnung )
		{
			// A null account in column 12 means the LEFT JOIN found no booking row for this cell.
			if ( reader.IsDBNull( 12 ) )
			{
				return;
			}

			// Check the Account
			uint val = VallaliaSQLValues.GetUInt( reader, 12 );
			KontenzuordnungKonto konto = zuordnung.Mandant.KontenListe.GetKonto( val );

			if ( konto == null )
			{
				decimal anteil = VallaliaSQLValues.GetDecimal( reader, 14, 100 );
				konto = new KontenzuordnungKonto( val, anteil );
				zuordnung.Mandant.KontenListe.Add( konto );
			}

			// ALLE marks an account taken with all of its bookings, which is how the Set methods
			// write it; no single booking is added in that case.
			string erfassung = reader.GetString( 13 );

			if ( erfassung.Equals( "ALLE" ) )
			{
				return;
			}

			try
			{
				// The first character is the Erfassung kind and the rest is its number. For
				// example, F123 gives kind 'F' and number 123, stored with the period from column
				// 11. A non-numeric rest raises FormatException, which is logged and rethrown. An
				// empty string fails earlier, at erfassung[0], with IndexOutOfRangeException.
				char art = erfassung[0];
				uint nummer = Convert.ToUInt32( erfassung.Substring( 1 ) );

				// Create new KontenzuordnungBuchung and add it to Konto
				KontenzuordnungBuchung kb = new KontenzuordnungBuchung( ( ushort ) VallaliaSQLValues.GetShort( reader, 11 ), art, nummer );
					konto.Buchungen.Add( kb );
			}
			catch ( FormatException fexc )
			{
				Trace.TraceError( fexc.Message );
				throw;
			}
		}

	    /// <summary>
	    /// Archive counterpart of the client fill, writing to the Archiv and ArchivAlle parts of
	    /// each cell and using the same sorted grouping by coordinates. Column positions differ
	    /// from the client query: 11 is the account, 12 its share and 13 IgnoreEbWert.
	    /// </summary>
	    private static KontenzuordnungenVTS FillKontenzuordnungenArchVts( DbDataReader dbReader, KontenzuordnungenVTS list,Konten kontenListe )
        {
			// Variables
			KoordinatenVTS koordCurrent = new KoordinatenVTS();
        
			while ( dbReader.Read() )
			{
				// Create KoordinatenVTS
				KoordinatenVTS koordNew = new KoordinatenVTS
                                               {
                                                   Blatt = (ushort)VallaliaSQLValues.GetShort(dbReader, 0), 
                                                   Zeile = (ushort)VallaliaSQLValues.GetShort(dbReader, 1), 
                                                   Spalte = (ushort)VallaliaSQLValues.GetShort(dbReader, 2)
                                               };

                KontenzuordnungVTS ktz;
				if (!koordNew.Equals(koordCurrent))
				{
					// If it is a new Kontenzuordnungszelle, create a new Kontenzuordnung
					koordCurrent = koordNew;
				    // A cell already loaded from the client tables is reused, so client and
				    // archive data end up on the same object.
				    ktz = list[koordNew] ?? new KontenzuordnungVTS(koordNew);

				    #region Archiv

					ktz.Archiv.Runden = (RundenArtEnum)VallaliaSQLValues.GetInt(dbReader, 3);
					ktz.Archiv.Precision = VallaliaSQLValues.GetShort(dbReader, 4);
					ktz.Archiv.Negativ = (KontenzuordnungSaldoEnum)VallaliaSQLValues.GetInt(dbReader, 5);
					ktz.Archiv.Anteil = VallaliaSQLValues.GetDecimal(dbReader, 6);
					ktz.Archiv.Einzigartig = (KontenzuordnungUniqueEnum)VallaliaSQLValues.GetInt(dbReader, 8);
					ktz.Archiv.Beschraenkung = (KontenzuordnungRestrictionEnum)VallaliaSQLValues.GetInt(dbReader, 9);
					ktz.Archiv.Verwendung = VallaliaSQLValues.GetShort(dbReader, 10);
					ktz.Archiv.IgnoreEbWert = VallaliaSQLValues.GetBoolean(dbReader, 13);

				    if ( koordNew.Blatt == 18 && koordNew.Zeile == 21 )
				    {
				        ktz.Archiv.Verwendung = 1;
				    }

				    if ( koordNew.Blatt == 18 && koordNew.Zeile == 87 )
				    {
				        ktz.Archiv.Verwendung = 1;
				    }

				    #endregion	//	Archiv

					// Add it to the List of Kontenzuordnungen
					list.Add(ktz);
				}
				else
				{
					// Get new Kontenzuordnung
					ktz = list[koordCurrent];
				}

				#region Archiv

				// A null account means the archive cell has no account row; the cell stays in the
				// list with its settings only.
				if ( dbReader.IsDBNull( 11 ) )
				{
					continue;
				}

				// Check the Account
				uint accountNrArchivKtzAlle = VallaliaSQLValues.GetUInt(dbReader, 11);
				KontenzuordnungKonto accountArchivKtz = ktz.Archiv.KontenListe.GetKonto(accountNrArchivKtzAlle);

				if (accountArchivKtz == null)
				{
					decimal anteilArchivKtz = VallaliaSQLValues.GetDecimal(dbReader, 12, 100);
				    // A stored share of 0 is read as 100. For example, a row with share 0 for
				    // archive account 4000, which maps to client accounts 4001 and 4002, adds both
				    // of them to Archiv with share 100.
				    anteilArchivKtz = anteilArchivKtz == 0
				                          ? 100
				                          : anteilArchivKtz;

				    // An archive account that maps to no client account adds nothing to Archiv,
				    // but it is still added to ArchivAlle below.
				    foreach ( Vallalia.Stamm.Konto kontoListKtz in kontenListe.GetMandantenKontenFromArchivKonto( accountNrArchivKtzAlle ) )
				    {
				        accountArchivKtz = new KontenzuordnungKonto((ulong)kontoListKtz.Nummer, anteilArchivKtz);
					    ktz.Archiv.KontenListe.Add(accountArchivKtz);
				    }
				}

                // Repeated rows for the same archive account are added to ArchivAlle only once,
                // with the share from their first row.
                accountArchivKtz = ktz.ArchivAlle.KontenListe.GetKonto(accountNrArchivKtzAlle);
				if (accountArchivKtz == null)
				{
					decimal anteilArchivKtz = VallaliaSQLValues.GetDecimal(dbReader, 12);
					accountArchivKtz = new KontenzuordnungKonto(accountNrArchivKtzAlle, anteilArchivKtz == 0 ? 100 : anteilArchivKtz);
					ktz.ArchivAlle.KontenListe.Add(accountArchivKtz);
				}

				#endregion	//	Archiv
			}

			return list;
		}

		#endregion	//	Fill

        #region Checks
        
        // Checks the Database
        private static void CheckDbStructure( string laufwerk, KontenzuordnungenPropertiesProgramm prop, uint mdtNr, Zeitraum zeitraum )
		{
			// Only Harhvt data is migrated. If the probe query throws, for example because the old
			// EUeRKontenzuordnung table or its Jahr column is absent, there is nothing to convert
			// and the method returns without changes.
			if ( prop.ProgrammArt == KontenzuordnungProgrammArtEnum.Harhvt )
			{
				using ( VallaliaDbConnection con = new VallaliaDbConnection( laufwerk, prop.DbSave, mdtNr, false ) )
				{
					using ( DbCommand cmd = con.CreateCommand() )
					{
						// Check if the Database is already changed
						try
						{
							cmd.CommandText = "SELECT Jahr FROM EUeRKontenzuordnung WHERE Jahr = -1";
							cmd.ExecuteNonQuery();
						}
						catch
						{
							return;
						}

						try
						{
							// All steps run in one ReadCommitted transaction. Every existing row
							// of both old tables is given the period passed by the caller, so the
							// period being loaded when the change runs takes over all old data;
							// for example, loading period 3 sets Zeitraum = 3 on every row.
							cmd.Transaction = con.BeginTransaction (System.Data.IsolationLevel.ReadCommitted);

							// EUeRKontenzuordnung
							// Change Structure Table 1
							cmd.CommandText = "DROP INDEX PrimaryKey ON EUeRKontenzuordnung ";
							cmd.ExecuteNonQuery();
							// Zeitraum replaces Jahr in the assignment table. The booking table
							// gets only an UPDATE of Zeitraum, so it must already have that
							// column.
							cmd.CommandText = "ALTER TABLE EUeRKontenzuordnung ADD Zeitraum Integer NOT NULL";
							cmd.ExecuteNonQuery();
							cmd.CommandText = "UPDATE EUeRKontenzuordnung SET Zeitraum = " + zeitraum.Nummer.ToString();
							cmd.ExecuteNonQuery();
							cmd.CommandText = "ALTER TABLE EUeRKontenzuordnung DROP Jahr";
							cmd.ExecuteNonQuery();

							// An existing target table is dropped first so that SELECT INTO can
							// create it; a failed drop, such as when the table does not exist, is
							// ignored.
							try
							{
								cmd.CommandText = "DROP TABLE " + prop.TableNameZuordnung;
								cmd.ExecuteNonQuery();
							}
							catch {}

							// Rename to EUeRKontenzuordnungZeitraum
							cmd.CommandText = "SELECT * INTO " + prop.TableNameZuordnung + " FROM EUeRKontenzuordnung";
							cmd.ExecuteNonQuery();
							cmd.CommandText = "DROP TABLE EUeRKontenzuordnung";
							cmd.ExecuteNonQuery();
									
							// EUeRKontenzuordnungBuchung
							// Change Structure Table 2
							cmd.CommandText = "DROP INDEX PrimaryKey ON EUeRKontenzuordnungBuchung";
							cmd.ExecuteNonQuery();
							cmd.CommandText = "DROP INDEX Konto ON EUeRKontenzuordnungBuchung";
							cmd.ExecuteNonQuery();
							cmd.CommandText = "UPDATE EUeRKontenzuordnungBuchung SET Zeitraum = " + zeitraum.Nummer.ToString();
							cmd.ExecuteNonQuery();
							cmd.CommandText = "ALTER TABLE EUeRKontenzuordnungBuchung DROP Jahr";
							cmd.ExecuteNonQuery();
							// AbwZeitraum replaces AbwJahr in the booking table.
							cmd.CommandText = "ALTER TABLE EUeRKontenzuordnungBuchung ADD AbwZeitraum Integer NOT NULL";
							cmd.ExecuteNonQuery();
							cmd.CommandText = "ALTER TABLE EUeRKontenzuordnungBuchung DROP AbwJahr";
							cmd.ExecuteNonQuery();

							try
							{
								cmd.CommandText = "DROP TABLE " + prop.TableNameBuchung;
								cmd.ExecuteNonQuery();
							}
							catch {}

							// Rename to EUeRKontenzuordnungBuchungZeitraum
							cmd.CommandText = "SELECT * INTO " + prop.TableNameBuchung + " FROM EUeRKontenzuordnungBuchung";
							cmd.ExecuteNonQuery();
							cmd.CommandText = "DROP TABLE EUeRKontenzuordnungBuchung";
							cmd.ExecuteNonQuery();

							// Aaenderungen
							// Delete the EUeRKonten-/KontenzuordnungBuchung Änderungen
							cmd.CommandText = "DELETE * FROM Aaenderungen WHERE Tabellenname IN ('" 
								+ prop.TableNameZuordnung + "', '" + prop.TableNameBuchung + "', 'EUeRKontenzuordnungBuchung', 'EUeRKontenzuordnung')";
							cmd.ExecuteNonQuery();
						}
						catch ( Exception exc )
						{
							Trace.WriteLine( exc.StackTrace );
							// On failure the whole migration is rolled back and the error is passed
							// on, so loading does not continue against whatever tables exist.
							cmd.Transaction.Rollback();
							throw;
						}

						// The commit is reached only when no step threw.
						cmd.Transaction.Commit();
					}
				}
			}
		}

        #endregion Checks
	
		#region Set VTS

		/// <summary>
		/// Rewrites the whole year for the list's program: every row for Properties.Jahr is deleted
		/// and replaced by the list's current (Aktuell) values. Cells of type Berechnung or Leer
		/// are not written, so their rows for that year are removed. Returns the result of
		/// WriteKontenzuordnung.
		/// </summary>
		public static bool SetKontenzuordnungenVeranlagungsjahrVTS( string laufwerk, KontenzuordnungenVTS ktzListe )
		{
			if ( ktzListe == null )
			{
				throw new ArgumentNullException( "ktzListe", "Die Liste der Kontenzuordnungen darf nicht NULL sein!" );
			}

			ArrayList valuesKTZ = new ArrayList();
			ArrayList valuesKTB = new ArrayList();

			foreach ( KontenzuordnungVTS ktz in ktzListe )
			{
				if ( ktz.Typ != KontenzuordnungTypEnum.Berechnung && ktz.Typ != KontenzuordnungTypEnum.Leer )
				{
					// Kontenzuordnung
					string tempStr = "(" + ktz.Koordinaten.Blatt.ToString() + ", " + ktz.Koordinaten.Zeile.ToString();
					tempStr += ", " + ktz.Koordinaten.Spalte.ToString();
					tempStr += ", " + ktzListe.Properties.Jahr.ToString() + ", " + ktz.Aktuell.Anteil.ToString();
					tempStr += ", " + ktz.Aktuell.Precision.ToString() + ", " + ( (byte)ktz.Aktuell.Negativ).ToString();
					tempStr += ", " + ( (byte)ktz.Aktuell.Runden ).ToString() + ", 0, ';', " + ((byte)ktz.Aktuell.Einzigartig).ToString();
					tempStr += ", " + ((byte)ktz.Aktuell.Beschraenkung).ToString() + ", " + ktz.Aktuell.Verwendung.ToString();
					tempStr += ", " + (ktz.Aktuell.IgnoreEbWert ? "true" : "false") + ")";

					valuesKTZ.Add( tempStr );

					foreach ( KontenzuordnungKonto kto in ktz.Aktuell.KontenListe )
					{
						// Kontenzuordnung Buchung
						if ( kto.AlleBuchungen )
						{
							tempStr = "(" + ktz.Koordinaten.Blatt.ToString() + ", " + ktz.Koordinaten.Zeile.ToString();
							tempStr += ", " + ktz.Koordinaten.Spalte.ToString();
							tempStr += ", " + ktzListe.Properties.Jahr.ToString() + ", " + kto.Kontonummer.ToString();
							tempStr += ", 'ALLE" + "', " + kto.Anteil.ToString() + ", -1, 0, 0)";

							valuesKTB.Add( tempStr );
						}

						else
						{
							// Otherwise one row is written per booking, carrying the booking's own
							// period number. An account with neither the flag nor any bookings
							// writes no booking row, so it is not read back.
							foreach ( KontenzuordnungBuchung buchung in kto.Buchungen )
							{
								// Kontenzuordnung Buchung
								tempStr = "(" + ktz.Koordinaten.Blatt.ToString() + ", " + ktz.Koordinaten.Zeile.ToString();
								tempStr += ", " + ktz.Koordinaten.Spalte.ToString();
								tempStr += ", " + ktzListe.Properties.Jahr.ToString() + ", " + kto.Kontonummer.ToString();
								// The Erfassung text is quoted, with any single quotes doubled by
								// EscapeSqlText.
								tempStr += ", '" + EscapeSqlText( buchung.Erfassung ) + "', " + kto.Anteil.ToString() + ", ";
								tempStr += buchung.Zeitraumsnummer.ToString() + ", 0, 0)";

								valuesKTB.Add( tempStr );
							}
						}
					}
				}
			}

			// The statements go to WriteKontenzuordnung in the fixed order it expects: delete
			// assignments, delete bookings, insert prefix for assignments, insert prefix for
			// bookings.
			string sqlDelKtz = "DELETE * FROM " + ktzListe.ProgrammProperties.TableNameZuordnung;
			sqlDelKtz += " WHERE Jahr = " + ktzListe.Properties.Jahr.ToString() + ";";
			string sqlDelKtb = "DELETE * FROM " + ktzListe.ProgrammProperties.TableNameBuchung;
			sqlDelKtb += " WHERE Jahr = " + ktzListe.Properties.Jahr.ToString() + ";";
			string sqlInsKtz = "INSERT INTO " + ktzListe.ProgrammProperties.TableNameZuordnung;
			sqlInsKtz += " (Sheet, Zeile, Spalte, Jahr, Anteil, Nachkomma, Negativ, Runden, Formular, Kontenart, Einzigartig, Beschraenkung, Verwendung, IgnoreEbWert) VALUES ";
			string sqlInsKtb = "INSERT INTO " + ktzListe.ProgrammProperties.TableNameBuchung;
			sqlInsKtb += " (Sheet, Zeile, Spalte, Jahr, Konto, Erfassung, Anteil, Zeitraum, AbwJahr, AbwMandant) VALUES ";

			return WriteKontenzuordnung( laufwerk, new [] { sqlDelKtz, sqlDelKtb, sqlInsKtz, sqlInsKtb }, valuesKTZ, valuesKTB, ktzListe );
		}

		/// <summary>
		/// Period version of the year writer. The first period in Properties.Zeitraeume supplies
		/// the Zeitraum for every row and for both deletes. Booking rows carry that period number
		/// even for single bookings, not their Zeitraumsnummer.
		/// </summary>
		public static bool SetKontenzuordnungenZeitraumVTS( string laufwerk, KontenzuordnungenVTS ktzListe )
		{
			if ( ktzListe == null )
			{
				throw new ArgumentNullException( "ktzListe", "Die Liste der Kontenzuordnungen darf nicht NULL sein!" );
			}

			ArrayList valuesKTZ = new ArrayList();
			ArrayList valuesKTB = new ArrayList();

			foreach ( KontenzuordnungVTS ktz in ktzListe )
			{
				if ( ktz.Typ != KontenzuordnungTypEnum.Berechnung && ktz.Typ != KontenzuordnungTypEnum.Leer )
				{
					// Kontenzuordnung
					string tempStr = "(" + ktz.Koordinaten.Blatt.ToString() + ", " + ktz.Koordinaten.Zeile.ToString();
					tempStr += ", " + ktz.Koordinaten.Spalte.ToString();
					tempStr += ", " + ktzListe.Properties.Zeitraeume[0].Nummer.ToString() + ", " + ktz.Aktuell.Anteil.ToString();
					tempStr += ", " + ktz.Aktuell.Precision.ToString() + ", " + ( ( byte ) ktz.Aktuell.Negativ ).ToString();
					tempStr += ", " + ( ( byte ) ktz.Aktuell.Runden ).ToString() + ", 0, ';', " + ( ( byte ) ktz.Aktuell.Einzigartig ).ToString();
					tempStr += ", " + ( ( byte ) ktz.Aktuell.Beschraenkung ).ToString() + ", " + ktz.Aktuell.Verwendung.ToString();
					tempStr += ", " + ( ktz.Aktuell.IgnoreEbWert ? "true" : "false" ) + ")";
					
					valuesKTZ.Add( tempStr );

					foreach ( KontenzuordnungKonto kto in ktz.Aktuell.KontenListe )
					{
						// Kontenzuordnung Buchung
						if ( kto.AlleBuchungen )
						{
							tempStr = "(" + ktz.Koordinaten.Blatt.ToString() + ", " + ktz.Koordinaten.Zeile.ToString();
							tempStr += ", " + ktz.Koordinaten.Spalte.ToString();
							// Field order is coordinates, account, Erfassung, share, period, then
							// 0 for AbwZeitraum and 0 for AbwMandant; there is no year column in
							// this table.
							tempStr += ", " + kto.Kontonummer.ToString() + ", 'ALLE" + "', "
								+ kto.Anteil.ToString() + ", " + ktzListe.Properties.Zeitraeume[0].Nummer.ToString();
							tempStr += ", 0, 0)";

							valuesKTB.Add( tempStr );
						}
						else
						{
							foreach ( KontenzuordnungBuchung buchung in kto.Buchungen )
							{
								// Kontenzuordnung Buchung
								tempStr = "(" + ktz.Koordinaten.Blatt.ToString() + ", " + ktz.Koordinaten.Zeile.ToString();
								tempStr += ", " + ktz.Koordinaten.Spalte.ToString();
								tempStr += ", " + kto.Kontonummer.ToString() + ", '" + EscapeSqlText( buchung.Erfassung ) + "', "
									+ kto.Anteil.ToString() + ", " + ktzListe.Properties.Zeitraeume[0].Nummer.ToString();
								tempStr += ", 0, 0)";

								valuesKTB.Add( tempStr );
							}
						}
					}
				}
			}

			string sqlDelKtz = "DELETE * FROM " + ktzListe.ProgrammProperties.TableNameZuordnung;
			sqlDelKtz += " WHERE Zeitraum = " + ktzListe.Properties.Zeitraeume[0].Nummer.ToString() + ";";
			string sqlDelKtb = "DELETE * FROM " + ktzListe.ProgrammProperties.TableNameBuchung;
			sqlDelKtb += " WHERE Zeitraum = " + ktzListe.Properties.Zeitraeume[0].Nummer.ToString() + ";";
			string sqlInsKtz = "INSERT INTO " + ktzListe.ProgrammProperties.TableNameZuordnung;
			sqlInsKtz += " (Sheet, Zeile, Spalte, Zeitraum, Anteil, Nachkomma, Negativ, Runden, Formular, Kontenart, Einzigartig, Beschraenkung, Verwendung, IgnoreEbWert) VALUES ";
			string sqlInsKtb = "INSERT INTO " + ktzListe.ProgrammProperties.TableNameBuchung;
			sqlInsKtb += " (Sheet, Zeile, Spalte, Konto, Erfassung, Anteil, Zeitraum, AbwZeitraum, AbwMandant) VALUES ";
			return WriteKontenzuordnung( laufwerk, new [] {sqlDelKtz, sqlDelKtb, sqlInsKtz, sqlInsKtb }, valuesKTZ, valuesKTB, ktzListe );
		}

		#endregion	//	Set VTS

		#region Set Xpath

		/// <summary>
		/// Writes the list for its first period.
		/// </summary>
		public static bool SetKontenzuordnungenZeitraumXpath( string laufwerk, KontenzuordnungenXpath ktzListe )
		{
			if ( ktzListe == null )
			{
				throw new ArgumentNullException( "ktzListe", "Die Liste der Kontenzuordnungen darf nicht NULL sein!" );
			}

			return SetKontenzuordnungenZeitraumXpath( laufwerk, ktzListe, ktzListe.Properties.Zeitraeume[0] );
		}

		/// <summary>
		/// Cells are keyed by ktz.Key, which is escaped like the Erfassung text; for example, a key
		/// O'x is written as 'O''x'.
		/// </summary>
		public static bool SetKontenzuordnungenZeitraumXpath( string laufwerk, KontenzuordnungenXpath ktzListe, Zeitraum zeitraum )
		{
			if ( ktzListe == null )
			{
				throw new ArgumentNullException( "ktzListe", "Die Liste der Kontenzuordnungen darf nicht NULL sein!" );
			}

			if ( zeitraum == null )
			{
				throw new ArgumentNullException( "zeitraum", "Kein Zeitraum übergeben" );
			}

			ArrayList valuesKTZ = new ArrayList();
			ArrayList valuesKTB = new ArrayList();

			foreach ( KontenzuordnungXpath ktz in ktzListe )
			{
				if ( ktz.Typ != KontenzuordnungTypEnum.Berechnung && ktz.Typ != KontenzuordnungTypEnum.Leer )
				{
					// Kontenzuordnung
					string tempStr = string.Format( "('{0}', {1}, {2}, {3}, {4}, ", EscapeSqlText( ktz.Key ), zeitraum.Nummer, 
						ktz.Aktuell.Anteil, ktz.Aktuell.Precision, ( byte )ktz.Aktuell.Negativ );
					tempStr += string.Format( "{0}, ';', {1}, {2}, {3}, ", ( byte )ktz.Aktuell.Runden, 
						( byte )ktz.Aktuell.Einzigartig, (byte)ktz.Aktuell.Beschraenkung, ktz.Aktuell.Verwendung );
					tempStr += ( ktz.Aktuell.IgnoreEbWert ? "true" : "false" ) + ")";

					valuesKTZ.Add( tempStr );

					foreach ( KontenzuordnungKonto kto in ktz.Aktuell.KontenListe )
					{
						// Kontenzuordnung Buchung
						if ( kto.AlleBuchungen )
						{
							// Booking tuple: key, account, Erfassung (ALLE for all bookings),
							// share and period, then 0 for AbwZeitraum and 0 for AbwMandant.
							tempStr = string.Format( "('{0}', {1}, '{2}', {3}, {4}, 0, 0)",
								EscapeSqlText( ktz.Key ), kto.Kontonummer, "ALLE", kto.Anteil, zeitraum.Nummer );

							valuesKTB.Add( tempStr );
						}
						else
						{
							foreach ( KontenzuordnungBuchung buchung in kto.Buchungen )
							{
								tempStr = string.Format( "('{0}', {1}, '{2}', {3}, {4}, 0, 0)",
									EscapeSqlText( ktz.Key ), kto.Kontonummer, EscapeSqlText( buchung.Erfassung ), kto.Anteil, zeitraum.Nummer );

								valuesKTB.Add( tempStr );
							}
						}
					}
				}
			}

			// These deletes use DELETE FROM without the asterisk that the VTS writers use.
			string sqlDelKtz = "DELETE FROM " + ktzListe.ProgrammProperties.TableNameZuordnung;
			sqlDelKtz += " WHERE Zeitraum = " + zeitraum.Nummer.ToString() + ";";
			string sqlDelKtb = "DELETE FROM " + ktzListe.ProgrammProperties.TableNameBuchung;
			sqlDelKtb += " WHERE Zeitraum = " + zeitraum.Nummer.ToString() + ";";
			string sqlInsKtz = "INSERT INTO " + ktzListe.ProgrammProperties.TableNameZuordnung;
			sqlInsKtz += " (XPath, Zeitraum, Anteil, Nachkomma, Negativ, Runden, Kontenart, Einzigartig, Beschraenkung, Verwendung, IgnoreEbWert) VALUES ";
			string sqlInsKtb = "INSERT INTO " + ktzListe.ProgrammProperties.TableNameBuchung;
			sqlInsKtb += " (XPath, Konto, Erfassung, Anteil, Zeitraum, AbwZeitraum, AbwMandant) VALUES ";

			return WriteKontenzuordnung( laufwerk, new [] {sqlDelKtz, sqlDelKtb, sqlInsKtz, sqlInsKtb }, valuesKTZ, valuesKTB, ktzListe );
		}

		#endregion	//	Set Xpath

		#region Write

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
		/// a'b becomes a''b. A null value is returned as null.
		/// </summary>
		private static string EscapeSqlText( string value )
		{
			return value == null ? null : value.Replace( "'", "''" );
		}

		/// <summary>
		/// Runs sql[0] and sql[1] to delete, then one INSERT per collected tuple, assignments
		/// before bookings, all on one command inside one ReadCommitted transaction. Any exception
		/// rolls everything back, logs the failing command text and returns false instead of
		/// throwing. True means every statement ran and was committed. With empty tuple lists, only
		/// the deletes take effect.
		/// </summary>
		private static bool WriteKontenzuordnung( string laufwerk, string[] sql, ArrayList listKtz, ArrayList listKtb, KontenzuordnungenBase ktzListe )
		{
			using ( VallaliaDbConnection con = new VallaliaDbConnection( laufwerk, 
				ktzListe.ProgrammProperties.DbSave, ktzListe.Properties.MandantenNummer, false ) )
			{
				using ( DbCommand cmd = con.CreateCommand() )
				{
					cmd.Transaction = con.BeginTransaction ( System.Data.IsolationLevel.ReadCommitted );

					try
					{
						cmd.CommandText = sql[0];
						cmd.ExecuteNonQuery();

						cmd.CommandText = sql[1];
						cmd.ExecuteNonQuery();

						foreach ( string value in listKtz )
						{
							cmd.CommandText = sql[2] + value  + ";";
							cmd.ExecuteNonQuery();
						}

						foreach ( string value in listKtb )
						{
							cmd.CommandText = sql[3] + value  + ";";
							cmd.ExecuteNonQuery();
						}

						cmd.Transaction.Commit();
					}
					catch ( Exception exc )
					{
						cmd.Transaction.Rollback();
						Trace.TraceError( cmd.CommandText + "\n" + exc.Message + "\n" + exc.StackTrace );
						return false;
					}
				}
			}

			return true;
		}

		#endregion	//	Write

		#region Berechne Saldo

		/// <summary>
		/// Takes the client number and date range from the list's properties and uses a connection
		/// that is already open.
		/// </summary>
		public static void CalcKontenzuordnung( VallaliaDbConnection con, KontenzuordnungenBase ktzList, Kontenzuordnung ktz, VallaliaErfBereich bereich )
		{
			CalcKontenzuordnung( con, ktzList.Properties.MandantenNummer, ktzList.Properties.DatumVon, ktzList.Properties.DatumBis, ktz, bereich );
		}

		[System.CLSCompliant(false)]
		public static void CalcKontenzuordnung( VallaliaDbConnection con, uint mandantNr, DateTime von, DateTime bis, Kontenzuordnung ktz, VallaliaErfBereich bereich )
		{
			// Only accounts whose Recalc flag is set are recalculated; the others keep their
			// current values.
			foreach ( KontenzuordnungKonto kto in ktz.KontenListe )
			{
                if ( kto.Recalc == false )
                {
                    Trace.WriteLine( string.Format( "Skipp Recalc not required {0}", kto.Kontonummer ) );

                    continue;
                }
				Vallalia.Util.Konto konto = new Vallalia.Util.Konto( con, mandantNr, kto.Kontonummer );

				// For an account with all bookings, the opening, debit and credit balances for the
				// given area and date range are taken directly from the account.
				if ( kto.AlleBuchungen )
				{
					decimal ebWert = konto.GetEbWert( con, bereich, von, bis );
					decimal debWert = konto.GetSollSaldo( con, bereich, von, bis );
					decimal kebWert = konto.GetHabenSaldo( con, bereich, von, bis );
					kto.SetValue( ebWert, debWert, kebWert );
				}
				else
				{
					// Otherwise, the account's entries in the range are fetched once, and the
					// entries matching each listed booking are summed. The bereich argument plays
					// no role here, because each booking selects its own area from its kind
					// letter.
					IErfassungen erfList = konto.GetErfassungen( con, von, bis );
					decimal soll = 0.00M;
					decimal haben = 0.00M;

					foreach ( KontenzuordnungBuchung kb in kto.Buchungen )
					{
						VallaliaErfBereich kbBereich;
						// 'S', 'B' and 'J' select their own areas; 'F' and any other letter fall
						// back to Fibu.
						switch ( kb.ErfassungsArt )
						{
							case 'S':
								kbBereich = VallaliaErfBereich.Steuerbilanz;
								break;
							case 'B':
								kbBereich = VallaliaErfBereich.Bilanz;
								break;
							case 'J':
								kbBereich = VallaliaErfBereich.JVZ;
								break;
							case 'F':
							default:
								kbBereich = VallaliaErfBereich.Fibu;
								break;
						}

						// A null result, meaning no matching entry, adds nothing to the sums.
						Dictionary<ErfIdx, IErfassung> dic = erfList.GetErfassung( kb.Erfassungsnummer, kbBereich, kb.Zeitraumsnummer );

						if ( dic != null )
						{
							foreach ( IErfassung erf in dic.Values )
							{
								// Credit amounts are subtracted, so haben ends up negative; for
								// example, an entry with BetragSoll 100 and BetragHaben 40 gives
								// soll 100 and haben -40.
								soll += erf.BetragSoll;
								haben -= erf.BetragHaben;
							}
						}
					}

					// Single bookings use no opening balance, so 0 is passed in its place.
					kto.SetValue( 0, soll, haben );
				}
			}
		    
		}



        
        /// <summary>
        /// Checks both arguments, then takes the client number and date range from the list's
        /// properties.
        /// </summary>
        public static void CalcKontenzuordnung( string laufwerk, KontenzuordnungenBase ktzList, Kontenzuordnung ktz, VallaliaErfBereich bereich )
		{
			if ( ktzList == null )
			{
				throw new ArgumentException( "KontenzuordnungManager.CalcKontenzuordnung: ktzList darf nicht NULL sein!", "ktzList" );
			}

			if ( ktz == null )
			{
				throw new ArgumentException( "KontenzuordnungManager.CalcKontenzuordnung: ktz darf nicht NULL sein!", "ktz" );
			}

			CalcKontenzuordnung( laufwerk, ktzList.Properties.MandantenNummer, ktzList.Properties.DatumVon, 
				ktzList.Properties.DatumBis, ktz, bereich );
		}

		[System.CLSCompliant(false)]
		public static void CalcKontenzuordnung( string laufwerk, uint mandantNr, DateTime von, DateTime bis, Kontenzuordnung ktz, VallaliaErfBereich bereich )
		{
			if ( ktz == null )
			{
				throw new ArgumentException( "KontenzuordnungManager.CalcKontenzuordnung: ktz darf nicht NULL sein!", "ktz" );
			}

			// Opens its own connection to the client database (VallaliaDbTypEnum.Mandant) and
			// disposes of it once the calculation is done.
			using ( VallaliaDbConnection con = new VallaliaDbConnection( laufwerk, VallaliaDbTypEnum.Mandant, mandantNr, true ) )
			{
				CalcKontenzuordnung( con, mandantNr, von, bis, ktz, bereich );
			}
		}

		#endregion	//	Berechne Saldo
	}
}
