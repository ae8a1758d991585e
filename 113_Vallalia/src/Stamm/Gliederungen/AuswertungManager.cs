/*
 * Loads and saves evaluation layouts (BWA headers with Art=1, balance-sheet structures with Art=2)
 * together with their lines and the accounts that belong to each line. Public entry points either
 * open a VallaliaDbConnection from a drive and client number or take an open one, and they all
 * lead to the connection-based loaders. Those loaders read the header row from
 * AuswertungBezeichnung through AuswertungFromReader, then read the lines through GetBWApositionen
 * or GetBilanzpositionen, which build each line with PositionFromReader. PositionFromReader
 * attaches accounts through GetKonten, which picks one of four matching strategies from the line's
 * assignment kind, using the ledger accounts and the account-to-line mapping loaded once per
 * evaluation by GetKontenZuordnung. Saving only updates BWA rows that already exist, inside one
 * transaction.
 */
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.Stamm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Transactions;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Holds no instance state: every member is static, and each loader works only on the
    /// connection or drive it is given.
    /// </summary>
    [CLSCompliant(false)]
    public class AuswertungManager
    {
        /// <summary>
        /// Header columns shared by every query on AuswertungBezeichnung. AuswertungFromReader
        /// reads them by name, so a column removed here breaks that reader. The trailing space lets
        /// a caller append "FROM" directly, as GetBilanzAuswertung does.
        /// </summary>
        private const string auswertungBaseColumns =
            "AuswertungBezeichnung.Bezeichnung" +
            ", AuswertungBezeichnung.Auswertung" +
            ", AuswertungBezeichnung.Kontenplan" +
            ", AuswertungBezeichnung.Kontenpruefung" +
            ", AuswertungBezeichnung.GZKapital" +
            ", AuswertungBezeichnung.GZJahresfehlbetrag" +
            ", AuswertungBezeichnung.GZJahresueberschuss" +
            ", AuswertungBezeichnung.Abschluss" +
            ", AuswertungBezeichnung.solmerexStandard" +
            ", AuswertungBezeichnung.bilMoG" +
            ", AuswertungBezeichnung.korrespGliederung ";

        /// <summary>
        /// Line columns common to BWA and balance-sheet lines, read by name in PositionFromReader.
        /// Each line query appends its table-specific columns after them, and each of those starts
        /// with a comma.
        /// </summary>
        private const string positionBaseColumns =
            "Gliederung.GliederungsText" +
            ", Gliederung.ID" +
            ", Gliederung.ZuordnungsArt" +
            ", Gliederung.ZuordnungsKrit" +
            ", Gliederung.TextID" +
            ", Gliederung.xbrlID" +
            ", Gliederung.Suchname" +
            ", Gliederung.Alternativtext1" +
            ", Gliederung.Alternativtext2" + " ";

        /// <summary>
        /// erzeugt die Zuordnungen der konten zu den positionen
        /// </summary>
        private static KontenZuordnungen GetKontenZuordnung(VallaliaDbConnection  mandRew, uint auswertung)
        {
            // The query keeps only lines whose assignment kind is stored as 0, joined to mapping
            // rows of the same evaluation. The single @Auswertung value serves both conditions.
            var result = new KontenZuordnungen();

				using(var dr = VallaliaDataConnector.ExecuteReader(mandRew, 
					"SELECT kontenzuordnunggliederung.Gliederungszeile, kontenzuordnunggliederung.Kontonummer, " +
					"kontenzuordnunggliederung.Wechselkonto, kontenzuordnunggliederung.OrdnungsZahl " +
					"FROM kontenzuordnunggliederung " +
					"INNER JOIN Gliederung ON Gliederung.ID=kontenzuordnunggliederung.Gliederungszeile " +
					"WHERE  Gliederung.ZuordnungsArt=0 AND Gliederung.Auswertung=@Auswertung AND " +
					"kontenzuordnunggliederung.Auswertung=@Auswertung",
					 auswertung))
				{

					while(dr.Read())
					{
						// Negative account numbers are skipped before the other columns are read,
						// so the cast to ulong below never receives a negative value.
						long kontonummer = VallaliaSQLValues.GetLong(dr, 1);
						if(kontonummer >= 0)
						{
							int gliederungsZeile = VallaliaSQLValues.GetInt(dr, 0);
							bool wechselkonto = VallaliaSQLValues.GetBoolean(dr, 2);
							int ordnungsZahl = VallaliaSQLValues.GetInt(dr, 3);
							if (gliederungsZeile > 0) 
								result.Add(new KontenZuordnung((uint) gliederungsZeile, (ulong) kontonummer, wechselkonto, ordnungsZahl));
						}
					}
				}

            // An evaluation without mapping rows still yields an empty, non-null collection, which
            // GetKontenByKontenZuordnung can query directly.
            return result;
        }

        #region BWA
        /// <summary>
        /// gibt die BWA-Auswertung des aktuellen Mandanten zurueck, die als Standardbewertung gekennzeichnet ist.
        /// </summary>
        /// <returns>die Standard-Auswertung</returns>
        public static T GetStandardBWA<T>(string vallaliaLw, MandantBase mandant) where T : AuswertungBase, new()  
        {
            // Both arguments are checked before any connection is opened, so bad input fails
            // without touching the database.
            if (string.IsNullOrEmpty(vallaliaLw))
            {
                throw new ArgumentException("Kein Laufwerk übergeben.");
            }
            if (mandant == null)
            {
                throw new ArgumentException("Keinen Mandanten übergeben.");
            }

            // Opens a connection to the client's own database that lasts only for this lookup and
            // is disposed when it returns.
            using (VallaliaDbConnection conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant.Nummer))
            {
                return GetStandardBWA<T>(conMand, mandant);
            }
        }

        /// <summary>
        /// gibt die BWA-Auswertung des aktuellen Mandanten zurueck, die als Standardbewertung gekennzeichnet ist.
        /// </summary>
        /// <returns>die Standard-Auswertung</returns>
        public static T GetStandardBWA<T>(VallaliaDbConnection conMand, MandantBase mandant) where T : AuswertungBase, new()  
        {
            if (conMand == null)
            {
                throw new ArgumentException("Keine Datenbankverbindung übergeben.");
            }
            if (mandant == null)
            {
                throw new ArgumentException("Keinen Mandanten übergeben.");
            }

            // Loads only the headers of every BWA of the client, ordered by number; no lines are
            // read for this choice.
            List<T> result = new List<T>(LoadBWAAuswertungen<T>(conMand));
            // When exactly one BWA exists, it is returned even if the client names a different
            // standard number.
            if(result.Count == 1)
                return result[0];

            // With several BWAs, the client's stored standard number decides, and List.Find yields
            // null if no header has that number. Example: BWAs 1, 2 and 5 with standard 2 return
            // BWA 2; standard 3 returns null.
            if(result.Count > 1 && mandant.Rechnungswesen.StdBwaAuswertung > 0)
                return result.Find(aw => aw.Nummer == mandant.Rechnungswesen.StdBwaAuswertung);

            // No BWA at all, or several BWAs with no standard number set (0), gives null.
            return null;
        }

        /// <summary>
        /// gibt die BWA-Auswertungen des Mandanten zurueck
        /// </summary>
        /// <returns>die BWA-Auswertungen</returns>
        [Obsolete("Nicht mehr benutzen.", true)]
        public static AuswertungBase[] GetBWAAuswertungen(uint Mandant)
        {
            // Marked obsolete as an error, so any call site fails to compile. It copies the typed
            // collection into an array of the base type.
            return new List<AuswertungBase>(GetBWAAuswertungen<AuswertungBase>(Mandant)).ToArray();
        }

        /// <summary>
        /// Liefert eine Liste aller im Mandanten vorhandenen BWA-Auswertungen.
        /// Die Liste ist sowohl sortiert als auch indiziert. 
        /// </summary>
        /// <param name="mandant">Mandantennummer</param>
        [Obsolete ("Überladung mit vallaliaLw nutzen. GetBWAAuswertungen(string, uint)", true)]
        public static AuswertungCollection<T> GetBWAAuswertungen<T>(uint mandant) where T : AuswertungBase, new()
        {
            // Error-level obsolete. It forwards with the central drive taken from
            // Vallalia.Config.Winmenue.ZentralesLaufwerk.
            return GetBWAAuswertungen<T>(Vallalia.Config.Winmenue.ZentralesLaufwerk, mandant);
        }

        /// <summary>
        /// Liefert eine Liste aller im Mandanten vorhandenen BWA-Auswertungen.
        /// Die Liste ist sowohl sortiert als auch indiziert. 
        /// </summary>
        /// <param name="vallaliaLw">Laufwerk</param>
        /// <param name="mandant">Mandantennummer</param>
        [Obsolete("LoadBWAAuswertungen verwenden")]
        public static AuswertungCollection<T> GetBWAAuswertungen<T>(string vallaliaLw, uint mandant) where T : AuswertungBase, new()
        {
            // Opens a client connection for this call only and delegates to the connection
            // overload.
            using (VallaliaDbConnection netCl = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
            {
                return GetBWAAuswertungen<T>(netCl);
            }
        }

        /// <summary>
        /// Liefert eine Liste aller im Mandanten vorhandenen BWA-Auswertungen.
        /// Die Liste ist sowohl sortiert als auch indiziert. 
        /// </summary>
        /// <param name="netc">Datenbankverbindung zum Mandanten, in dem die Auswertungen gesucht werden.</param>
        [Obsolete("LoadBWAAuswertungen verwenden")]
        public static AuswertungCollection<T> GetBWAAuswertungen<T>(VallaliaDbConnection netc) where T : AuswertungBase, new()
        {
            // Wraps the plain list from LoadBWAAuswertungen in an AuswertungCollection, so both
            // loaders deliver the same headers.
            return new AuswertungCollection<T>(LoadBWAAuswertungen<T>(netc));
        }

        /// <summary>
        /// Liefert eine Liste aller im Mandanten vorhandenen BWA-Auswertungen.
        /// Die Liste ist sowohl sortiert als auch indiziert. 
        /// </summary>
        /// <param name="mandant">Mandantennummer</param>
        public static List<T> LoadBWAAuswertungen<T>(string vallaliaLw, uint mandant) where T : AuswertungBase, new()
        {
            // The client connection is scoped to this call and disposed once the list has been
            // read.
            using (VallaliaDbConnection netCl = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
            {
                return LoadBWAAuswertungen<T>(netCl);
            }
        }

        /// <summary>
        /// Liefert eine Liste aller im Mandanten vorhandenen BWA-Auswertungen.
        /// Die Liste ist sowohl sortiert als auch indiziert. 
        /// </summary>
        /// <param name="netc">Datenbankverbindung zum Mandanten, in dem die Auswertungen gesucht werden.</param>
        public static List<T> LoadBWAAuswertungen<T>(VallaliaDbConnection netc) where T : AuswertungBase, new()
        {
            // Each AuswertungBezeichnung row of kind 1 becomes one header object through
            // AuswertungFromReader, in ascending evaluation number. No lines or accounts are
            // loaded, and no client is passed, so the closing type is not set from a client.
            List<T> list = new List<T>();

            string sql = "SELECT " +
                auswertungBaseColumns +
                " FROM AuswertungBezeichnung WHERE Art=1 ORDER BY Auswertung";

            using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(netc, sql))
            {
                while (dataReader.Read())
                {
                    list.Add((T)AuswertungFromReader<T>(netc, dataReader, null));
                }
            }

            // An empty table gives an empty list, not null.
            return list;
        }

        /// <summary>
        /// Schreibt eine BWA in die Datenbank zurück
        /// </summary>
        /// <param name="MandantenNr">Mandant, zu dem die BWA gehört</param>
        /// <param name="aw">BWA</param>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static void SetBwaAuswertung(uint MandantenNr, AuswertungBWA aw)
        {
            // Error-level obsolete. It forwards with the central drive.
            SetBwaAuswertung(Vallalia.Config.Winmenue.ZentralesLaufwerk, MandantenNr, aw);
        }

        /// <summary>
        /// Schreibt eine BWA in die Datenbank zurück
        /// </summary>
        /// <param name="laufwerk">Laufwerk</param>
        /// <param name="MandantenNr">Mandant, zu dem die BWA gehört</param>
        /// <param name="aw">BWA</param>
        public static void SetBwaAuswertung(string laufwerk, uint MandantenNr, AuswertungBWA aw)
        {
            // Declared outside the try so that the finally block can dispose whichever connection
            // was actually opened.
            VallaliaDbConnection con = null;

            try
            {
                // A client number above 0 writes to that client's database. A number of 0 writes
                // to the accounting database (Rew), opened with client number 0.
                if (MandantenNr > 0)
                {
                    con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mandant, MandantenNr, false);
                    SetBwaAuswertung(con, aw);
                }
                else
                {
                    con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rew, 0, false);
                    SetBwaAuswertung(con, aw);
                }
            }
            finally
            {
                // Stays null when the constructor threw, and then there is nothing to dispose.
                if (con != null)
                    con.Dispose();
            }
        }

        /// <summary>
        /// Schreibt eine BWA in die Datenbank zurück
        /// </summary>
        /// <param name="con">permanente Datenbankverbindung</param>
        /// <param name="aw">BWA</param>
        public static void SetBwaAuswertung(VallaliaDbConnection con, AuswertungBWA aw)
        {
            // Only the connection is checked; aw is used directly below.
            if (con == null)
                throw new ArgumentNullException("con");

            // Every read and update runs in one ambient transaction. If any statement throws or
            // the BWA does not exist, Complete is never reached, and disposing the scope rolls
            // back everything written by this call.
            using (TransactionScope tScope = new TransactionScope())
            {
                // The connection passed in may already be open, so it is enlisted explicitly;
                // without this its statements would run outside the scope.
                con.EnlistTransaction(Transaction.Current);

                // Checks that a BWA header (kind 1) with this number already exists. The arguments
                // follow the placeholder order, @Auswertung then @Art.
                long temp = VallaliaDataConnector.ExecuteScalarInt(con, "SELECT Auswertung FROM AuswertungBezeichnung WHERE Auswertung=@Auswertung AND Art=@Art", aw.Nummer, 1);

                // Only when the query returns the same number is the BWA treated as existing and
                // written. Any other result leads to the exception below.
                if (temp == aw.Nummer)
                {
                    // Updates only the name, chart of accounts, account check and the three GZ
                    // line references. Columns such as Abschluss, the standard flag, BilMoG and
                    // the corresponding structure keep their stored values. The WHERE clause
                    // matches on the number alone.
                    VallaliaDataConnector.ExecuteNonQuery(con, "UPDATE AuswertungBezeichnung SET Bezeichnung=@Bezeichnung, Kontenplan=@Kontenplan, Kontenpruefung=@Kontenpruefung,GZKapital = @GZKapital, GZJahresfehlbetrag=@GZJahresfehlbetrag, GZJahresueberschuss=@GZJahresueberschuss" +
                        " WHERE Auswertung=@Auswertung", 
                        aw.Bezeichnung, aw.Kontenplan, aw.Kontenpruefung, aw.GZKapital, 
                        aw.GZJahresfehlbetrag, aw.GZJahresueberschuss, aw.Nummer);

                    // Lines are matched by ID within this evaluation. A line without a stored row
                    // is skipped, so new lines are never inserted, and rows for lines no longer in
                    // aw stay in the table.
                    foreach (PositionBWA pos in aw.Positionen)
                    {
                        temp = VallaliaDataConnector.ExecuteScalarInt(con, "SELECT COUNT(*) FROM Gliederung WHERE Auswertung=@auswertung AND ID=@id", aw.Nummer, pos.ID);
                        if(Convert.ToInt64(temp) > 0)
                        {
                            // Writes only the Gliederung columns, with arguments in placeholder
                            // order. Layout values kept in GliederungBwa, such as fonts, formula
                            // or print flags, are not saved by this method.
                            VallaliaDataConnector.ExecuteNonQuery(con, "UPDATE Gliederung SET Suchname=@suchname, Gliederungstext=@gliederungstext,Alternativtext1=@alternativtext1, Alternativtext2=@alternativtext2,Zuordnungsart=@zuordnungsart,ZuordnungsKrit = @zuordnungskrit,TextID=@textid,xbrlID=@xbrlid" +
                                " WHERE Auswertung=@aw AND Gliederung.ID=@id", pos.Suchname, pos.Gliederungstext, pos.Alternativtext1, pos.Alternativtext2, (short)pos.Zuordnungsart, pos.ZuordnungKrit, pos.TextID, pos.XbrlID, (int)aw.Nummer, (int)pos.ID);
                        }
                    }
                }
                else {
                    // Thrown inside the scope, so nothing written earlier in this call is
                    // committed.
                    throw new System.ApplicationException("Speichern nicht möglich. Es kann keine neue BWA angelegt werden!");
                }

                // Commits only after the header and every existing line have been updated.
                tScope.Complete();
            }
        }

        /// <summary>
        /// gibt eine BWA-Auswertung in der VALLALIA-Datenklasse zurueck
        /// </summary>
        /// <param name="Mandant">Mandantennummer</param>
        /// <param name="Auswertung">Auswertungsnummer</param>
        /// <returns>die passende Auswertung</returns>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static AuswertungBWA GetBWAAuswertung(uint Mandant, uint Auswertung)
        {
            // Error-level obsolete. It forwards with the central drive.
            return GetBWAAuswertung(Vallalia.Config.Winmenue.ZentralesLaufwerk, Mandant, Auswertung);
        }

        /// <summary>
        /// gibt eine BWA-Auswertung in der VALLALIA-Datenklasse zurueck
        /// </summary>
        /// <param name="Mandant">Mandantennummer</param>
        /// <param name="Auswertung">Auswertungsnummer</param>
        /// <returns>die passende Auswertung</returns>
        public static AuswertungBWA GetBWAAuswertung(string laufwerk, uint Mandant, uint Auswertung)
        {
            // The drive is passed on as well, because the client record is read from the
            // organisation database on that drive.
            using (VallaliaDbConnection netc = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mandant, Mandant))
            {
                return GetBWAAuswertung(laufwerk, netc, Auswertung);
            }
        }

        /// <summary>
        /// gibt eine BWA-Auswertung in der VALLALIA-Datenklasse zurueck
        /// </summary>
        /// <param name="netc">Datenbankverbindung zum Mandanten</param>
        /// <param name="Auswertung">Auswertungsnummer</param>
        /// <returns>die passende Auswertung</returns>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static AuswertungBWA GetBWAAuswertung(VallaliaDbConnection netc, uint Auswertung)
        {
            // Error-level obsolete. It forwards with the central drive.
            return GetBWAAuswertung(Vallalia.Config.Winmenue.ZentralesLaufwerk, netc, Auswertung);
        }

        /// <summary>
        /// gibt eine BWA-Auswertung in der VALLALIA-Datenklasse zurueck
        /// </summary>
        /// <param name="netc">Datenbankverbindung zum Mandanten</param>
        /// <param name="Auswertung">Auswertungsnummer</param>
        /// <returns>die passende Auswertung</returns>
        public static AuswertungBWA GetBWAAuswertung(string laufwerk, VallaliaDbConnection netc, uint Auswertung)
        {
            // Stays null for connections that are not client databases. GetBWAAuswertung then
            // takes the accounts from the stored chart of accounts if the connection is an
            // accounting database.
            MandantBase mandant = null;

            if (netc.DbTyp == VallaliaDbTypEnum.Mandant)
            {
                // The client's settings are kept in the organisation database, so a second
                // short-lived connection loads the client by the number tied to netc.
                using (VallaliaDbConnection netCentral = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
                {
                    mandant = MandantenManager.LoadMandant(netCentral, netc.MandantVorgangsNummer);
                }
            }
            return GetBWAAuswertung(netc, mandant, Auswertung);
        }

        /// <summary>
        /// Reads one BWA with all its lines and their accounts, and returns null when no kind-1
        /// header has this number. The mandant argument is used only to supply ledger accounts and
        /// the account digit count when netc is not an accounting database.
        /// </summary>
        public static AuswertungBWA GetBWAAuswertung(VallaliaDbConnection netc, MandantBase mandant, uint Auswertung)
        {
            AuswertungBWA result = null;

            string sql = "SELECT " + auswertungBaseColumns +
                " FROM AuswertungBezeichnung WHERE Art=1 AND Auswertung=@Auswertung";

            using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(netc, sql, Auswertung))
            {
                if (dataReader.Read())
                {
                    // The client is not passed here, so for a BWA the header's closing type is not
                    // set from the client.
                    result = AuswertungFromReader<AuswertungBWA>(netc, dataReader, null);
                    // Closed before the lines are read on the same connection (PostgreSQL runs one reader at a time).
                    dataReader.Close();
                    // Digit count and account set stay 0 and null unless a branch below supplies
                    // them. With null accounts, PositionFromReader gives each line an empty
                    // account list.
                    uint stellenSachkonten = 0;
                    Konten sachkonten = null;
                    // In the accounting database, the chart of accounts named in the header is
                    // loaded and its archived accounts are used.
                    if (netc.DbTyp == VallaliaDbTypEnum.Rew)
                    {
                        Kontenplan kontenplan = new Kontenplan(result.Kontenplan, string.Empty, 0);
                        // If the chart cannot be loaded, no accounts are attached, but the lines
                        // still load.
                        if (!KontenplanManager.LoadKontenplan(netc, kontenplan))
                        {
                            kontenplan = null;
                        }
                        else
                        {
                            stellenSachkonten = (uint)kontenplan.StellenSachkonten;
                            sachkonten = KontenManager.GetKontenArchiv(netc, kontenplan.Nummer, null);
                        }
                    }
                    else if (mandant != null)
                    {
                        // For any other connection with a known client, the client's own ledger
                        // accounts and digit count are used.
                        stellenSachkonten = mandant.Rechnungswesen.StellenSachkonten;
                        sachkonten = mandant.Rechnungswesen.Sachkonten;
                    }

                    // Erzeuge Collection, die intern Bescheid weiß, welchem Objekt sie gehört.
                    result.list = new PositionBWACollection(result);
                    // The mapping is stored on the collection before the lines are built, and the
                    // same object is handed to the line builder, so lines assigned by mapping
                    // resolve against it.
                    result.list.Zuordnungen = GetKontenZuordnung(netc, Auswertung);
                    result.list.AddRange(GetBWApositionen(netc, Auswertung, sachkonten, stellenSachkonten, result.list.Zuordnungen));
                }
            }
            return result;
        }

        /// <summary>
        /// Loads only the lines of a BWA, without accounts. Ledger accounts are passed as null, so
        /// GetKonten is never reached and the null mapping is never read. Each line gets an empty
        /// account list, and the collection's Zuordnungen is not set.
        /// </summary>
        public static void LoadBWAPositionen(VallaliaDbConnection rew, AuswertungBWA bwa)
        {
            if (rew == null)
                throw new ArgumentNullException("rew");
            if (bwa == null)
                throw new ArgumentNullException("bwa");

            // Erzeuge Collection, die intern Bescheid weiß, welchem Objekt sie gehört. 
            bwa.list = new PositionBWACollection(bwa);
            bwa.list.AddRange(GetBWApositionen(rew, bwa.Nummer, null, 0, null));
        }
        /// <summary>
        /// gibt die Positionen einer BWA-Auswertung zurueck
        /// </summary>
        /// <param name="netCr">Datenbankverbindung</param>
        /// <param name="auswertung">Auswertung</param>
        /// <param name="sachkonten">Sachkontenmodell</param>
        /// <param name="stellenSachkonten">stellenanzahl sachkonten im mandanten kontenplan</param>
        /// <param name="kontenZuordnung">Mapping für Zuordnung zur Kontenzuordnung Gliederungszeile</param>
        /// <returns>die Positionen der BWA-Auswertung</returns>
        private static List<PositionBWA> GetBWApositionen(VallaliaDbConnection netCr, uint auswertung, Konten sachkonten, uint stellenSachkonten, KontenZuordnungen kontenZuordnung)
        {
            // Builds one PositionBWA per Gliederung row of the evaluation, in ascending
            // Gliederungsnummer order.
            List<PositionBWA> datenListe = new List<PositionBWA>();

            // The LEFT JOIN keeps lines that have no GliederungBwa row. Their BWA-specific columns
            // come back empty, and PositionFromReader then falls back to its default fonts.
            string sql = "SELECT " +
                positionBaseColumns +
                  ", GliederungBwa.Vorzeichenwechsel" +
                  ", GliederungBwa.DruckartTextSchriftart" +
                  ", GliederungBwa.DruckartTextSchriftgroesse" +
                  ", GliederungBwa.DruckartTextEigenschaft" +
                  ", GliederungBwa.DruckartWertSchriftart" +
                  ", GliederungBwa.DruckartWertSchriftgroesse" +
                  ", GliederungBwa.DruckartWertEigenschaft" +
                  ", GliederungBwa.Wert" +
                  ", GliederungBwa.ZeileNichtdrucken" +
                  ", GliederungBwa.ZeilezwingendDrucken" +
                  ", GliederungBwa.Rechenformel" +
                  ", GliederungBwa.Numerierung" +
                  ", GliederungBwa.einrueckungincm" +
                  ", GliederungBwa.Folgetext" +
                  ", GliederungBwa.LeerzeilenvorPosition" +
                  ", GliederungBwa.LeerzeilennachPosition" +
                  ", GliederungBwa.LinievorPosition" +
                  ", GliederungBwa.LinienachPosition" +
                  ", GliederungBwa.Kennzeichen100Prozent" +
               " FROM Gliederung " +
               " LEFT JOIN GliederungBwa ON " +
               "(Gliederung.Auswertung = GliederungBwa.Auswertung) " +
               "AND (Gliederung.ID = GliederungBwa.Gliederungsnummer)  " +
               " WHERE Gliederung.Auswertung = @Auswertung " +
               " ORDER BY Gliederung.Gliederungsnummer ASC";

            using (DbDataReader resultsetPositionen = VallaliaDataConnector.ExecuteReader(netCr, sql, auswertung))
            {
                while (resultsetPositionen.Read())
                {
                    // Passing true selects the BWA default text size of 8 in PositionFromReader.
                    PositionBWA bwpos = PositionFromReader<PositionBWA>(resultsetPositionen, true, sachkonten, stellenSachkonten, kontenZuordnung);
                    // The BWA fields are read by column name, so they depend on the aliases in the
                    // SELECT above, not on column order.
                    bwpos.Vorzeichenwechsel = VallaliaSQLValues.GetBoolean(resultsetPositionen, "Vorzeichenwechsel");
                    bwpos.Wert = VallaliaSQLValues.GetString(resultsetPositionen, "Wert");
                    bwpos.ZeileNichtdrucken = VallaliaSQLValues.GetBoolean(resultsetPositionen, "ZeileNichtdrucken");
                    bwpos.ZeileZwingendDrucken = VallaliaSQLValues.GetBoolean(resultsetPositionen, "ZeilezwingendDrucken");
                    bwpos.Rechenformel = VallaliaSQLValues.GetString(resultsetPositionen, "Rechenformel");
                    bwpos.Kennzeichen100Prozent = VallaliaSQLValues.GetBoolean(resultsetPositionen, "Kennzeichen100Prozent");
                    bwpos.Numerierung = VallaliaSQLValues.GetInt(resultsetPositionen, "Numerierung");
                    bwpos.EinrueckungInCm = VallaliaSQLValues.GetDecimal(resultsetPositionen, "einrueckungincm");
                    bwpos.Folgetext = VallaliaSQLValues.GetString(resultsetPositionen, "Folgetext");
                    bwpos.LeerzeilenvorPosition = VallaliaSQLValues.GetInt(resultsetPositionen, "LeerzeilenvorPosition");
                    bwpos.LeerzeilennachPosition = VallaliaSQLValues.GetInt(resultsetPositionen, "LeerzeilennachPosition");
                    bwpos.LinievorPosition = VallaliaSQLValues.GetString(resultsetPositionen, "LinievorPosition");
                    bwpos.LinienachPosition = VallaliaSQLValues.GetString(resultsetPositionen, "LinienachPosition");
                    datenListe.Add(bwpos);
                }
            }

            return datenListe;
        }
        #endregion BWA

        #region Bilanz
        /// <summary>
        /// gibt die Bilanz-Auswertungen des aktuellen Mandanten zurueck
        /// </summary>
        /// <returns>die Bilanz-Auswertungen</returns>
        [Obsolete("Nicht mehr benutzen.")]
        public static AuswertungBase[] GetBilanzauswertungen(uint Mandant)
        {
            // Copies into an array. This member is obsolete only as a warning, so calls still
            // compile.
            return new List<AuswertungBase>(GetBilanzauswertungen<AuswertungBase>(Mandant)).ToArray();
        }

        /// <summary>
        /// Liefert eine Liste aller im Mandanten vorhandener Bilanzauswertungen.
        /// Dies sind die Auswertungen mit Art=2.
        /// Die Liste ist sowohl sortiert als auch indiziert. Die Sortierdefinition
        /// ist eine ZAHL und über die Eigenschaft Nummer zugreifbar. Die Gliederung
        /// selbst ist als String (KontenplanNummer) nach Mandant und Auswertung unter
        /// der Eigenschaft Keys auslesbar.  
        /// </summary>
        /// <returns>Liste der Gliederungen</returns>
        [Obsolete("LoadBilanzAuswertungen nutzen")]
        public static AuswertungCollection<T> GetBilanzauswertungen<T>(uint Mandant) where T : AuswertungBase, new()
        {
            // Uses the connection constructor without a drive argument and delegates to the
            // connection overload.
            using (VallaliaDbConnection netc = new VallaliaDbConnection(VallaliaDbTypEnum.Mandant, Mandant))
            {
                return GetBilanzauswertungen<T>(netc);
            }
        }

        /// <summary>
        /// Liefert eine Liste aller im Mandanten vorhandener Bilanzauswertungen.
        /// Dies sind die Auswertungen mit Art=2.
        /// Die Liste ist sowohl sortiert als auch indiziert. Die Sortierdefinition
        /// ist eine ZAHL und über die Eigenschaft Nummer zugreifbar. Die Gliederung
        /// selbst ist als String (KontenplanNummer) nach Mandant und Auswertung unter
        /// der Eigenschaft Keys auslesbar.
        /// </summary>
        /// <param name="netc">permanente Datenbankverbindung zum Mandanten</param>
        /// <returns>Liste der Gliederungen</returns>
        [Obsolete("LoadBilanzAuswertungen nutzen")]
        public static AuswertungCollection<T> GetBilanzauswertungen<T>(VallaliaDbConnection netc) where T : AuswertungBase, new()
        {
            // Wraps the plain list from LoadBilanzAuswertungen in an AuswertungCollection.
            return new AuswertungCollection<T>(LoadBilanzAuswertungen<T>(netc));
        }
        /// <summary>
        /// Liefert eine Liste aller im Mandanten vorhandener Bilanzauswertungen.
        /// Dies sind die Auswertungen mit Art=2.
        /// Die Liste ist sowohl sortiert als auch indiziert. Die Sortierdefinition
        /// ist eine ZAHL und über die Eigenschaft Nummer zugreifbar. Die Gliederung
        /// selbst ist als String (KontenplanNummer) nach Mandant und Auswertung unter
        /// der Eigenschaft Keys auslesbar.
        /// </summary>
        /// <param name="vallaliaLw">Laufwerk</param>
        /// <param name="mandant">Mandantennummer</param>
        /// <returns>Liste der Gliederungen</returns>
        public static List<T> LoadBilanzAuswertungen<T>(string vallaliaLw, uint mandant) where T : AuswertungBase, new()
        {
            // The client connection is scoped to this call.
            using (VallaliaDbConnection netCl = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
            {
                return LoadBilanzAuswertungen<T>(netCl);
            }
        }
        /// <summary>
        /// Liefert eine Liste aller im Mandanten vorhandener Bilanzauswertungen.
        /// Dies sind die Auswertungen mit Art=2.
        /// Die Liste ist sowohl sortiert als auch indiziert. Die Sortierdefinition
        /// ist eine ZAHL und über die Eigenschaft Nummer zugreifbar. Die Gliederung
        /// selbst ist als String (KontenplanNummer) nach Mandant und Auswertung unter
        /// der Eigenschaft Keys auslesbar.
        /// </summary>
        /// <param name="netc">permanente Datenbankverbindung zum Mandanten</param>
        /// <returns>Liste der Gliederungen</returns>
        public static List<T> LoadBilanzAuswertungen<T>(VallaliaDbConnection netc) where T : AuswertungBase, new()
        {
            // Reads headers of kind 2 only, in ascending number, without lines. No client is
            // passed, so the closing type is not set from a client.
            List<T> list = new List<T>();

            string sql = "SELECT " + auswertungBaseColumns +
                " FROM AuswertungBezeichnung WHERE Art=2 ORDER BY Auswertung";

            using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(netc, sql))
            {
                while (dataReader.Read())
                {
                    list.Add((T)AuswertungFromReader<T>(netc, dataReader, null));
                }
            }

            return list;
        }

        /// <summary>
        /// Liest eine Bilanz-Auswertung vom Mandanten Mandant mit Gliederungsnr. Auswertung. Ergebnis ist die Gliederungsklasse 
        /// </summary>
        /// <param name="Mandant">Mandantennummer</param>
        /// <param name="Auswertung">Auswertungsnummer</param>
        /// <returns>die gewünschte Auswertung</returns>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static AuswertungBilanz GetBilanzAuswertung(uint Mandant, uint Auswertung)
        {
            // Error-level obsolete. It forwards with the central drive.
            return GetBilanzAuswertung(Vallalia.Config.Winmenue.ZentralesLaufwerk, Mandant, Auswertung);
        }

        /// <summary>
        /// Liest eine Bilanz-Auswertung vom Mandanten Mandant mit Gliederungsnr. Auswertung. Ergebnis ist die Gliederungsklasse 
        /// </summary>
        /// <param name="Mandant">Mandantennummer</param>
        /// <param name="Auswertung">Auswertungsnummer</param>
        /// <returns>die gewünschte Auswertung</returns>
        public static AuswertungBilanz GetBilanzAuswertung(string laufwerk, uint Mandant, uint Auswertung)
        {
            // Uses the same client-loading path as the BWA reader.
            using (VallaliaDbConnection netc = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mandant, Mandant))
            {
                return GetBilanzAuswertung(laufwerk, netc, Auswertung);
            }
        }

        /// <summary>
        /// Liest eine Bilanz-Auswertung vom Mandanten Mandant mit Gliederungsnr. Auswertung. Ergebnis ist die Gliederungsklasse 
        /// </summary>
        /// <param name="netc">Datenbankverbindung zum Mandanten</param>
        /// <param name="Auswertung">Auswertungsnummer</param>
        /// <returns>die gewünschte Auswertung</returns>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static AuswertungBilanz GetBilanzAuswertung(VallaliaDbConnection netc, uint Auswertung)
        {
            // Error-level obsolete. It forwards with the central drive.
            return GetBilanzAuswertung(Vallalia.Config.Winmenue.ZentralesLaufwerk, netc, Auswertung);
        }

        /// <summary>
        /// Liest eine Bilanz-Auswertung vom Mandanten Mandant mit Gliederungsnr. Auswertung. Ergebnis ist die Gliederungsklasse 
        /// </summary>
        /// <param name="netc">Datenbankverbindung zum Mandanten</param>
        /// <param name="Auswertung">Auswertungsnummer</param>
        /// <returns>die gewünschte Auswertung</returns>
        [SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers")]
        public static AuswertungBilanz GetBilanzAuswertung(string laufwerk, VallaliaDbConnection netc, uint Auswertung)
        {
            // Stays null for connections that are not client databases. The header's closing type
            // is then not set from a client, which affects the account filter in
            // GetBilanzpositionen.
            MandantBase mandant = null;

            if (netc.DbTyp == VallaliaDbTypEnum.Mandant)
            {
                using (VallaliaDbConnection netCentral = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
                {
                    // Loads the client from the organisation database by the number tied to netc,
                    // as in the BWA reader.
                    mandant = MandantenManager.LoadMandant(netCentral, netc.MandantVorgangsNummer);
                }
            }

            return GetBilanzAuswertung(netc, mandant, Auswertung);
        }
        /// <summary>
        /// Reads one balance-sheet structure with its lines, accounts and info texts, and returns
        /// null when no kind-2 header has this number. Unlike the BWA reader, it passes mandant to
        /// AuswertungFromReader, which sets Mandantabschluss and so enables the per-area account
        /// filter.
        /// </summary>
        public static AuswertungBilanz GetBilanzAuswertung(VallaliaDbConnection netc, MandantBase mandant, uint Auswertung)
        {
            AuswertungBilanz result = null;

            // Flags for the two GuV total rows, evaluated after all lines are loaded.
            bool gefunden1USGUV = false;
            bool gefunden2USGUV = false;
            // No space is needed before FROM because auswertungBaseColumns ends with one.
            string sql = "SELECT " + auswertungBaseColumns +
              "FROM AuswertungBezeichnung WHERE Art=2 AND Auswertung=@Auswertung";

            using (DbDataReader datenReader = VallaliaDataConnector.ExecuteReader(netc, sql, Auswertung))
            {
                if (datenReader.Read())
                {
                    result = AuswertungFromReader<AuswertungBilanz>(netc, datenReader, mandant);
                    // Closed before the lines are read on the same connection (PostgreSQL runs one reader at a time).
                    datenReader.Close();
                    // The account source is chosen exactly as in GetBWAAuswertung: the stored
                    // chart in an accounting database, otherwise the client's ledger if a client
                    // is known.
                    uint stellenSachkonten = 0;
                    Konten sachkonten = null;
                    if (netc.DbTyp == VallaliaDbTypEnum.Rew)
                    {
                        Kontenplan kontenplan = new Kontenplan(result.Kontenplan, string.Empty, 0);
                        if (!KontenplanManager.LoadKontenplan(netc, kontenplan))
                        {
                            kontenplan = null;
                        }
                        else
                        {
                            stellenSachkonten = (uint)kontenplan.StellenSachkonten;
                            sachkonten = KontenManager.GetKontenArchiv(netc, kontenplan.Nummer, null);
                        }
                    }
                    else if (mandant != null)
                    {
                        stellenSachkonten = mandant.Rechnungswesen.StellenSachkonten;
                        sachkonten = mandant.Rechnungswesen.Sachkonten;
                    }

                    // Erzeuge Collection, die intern Bescheid weiß, welchem Objekt sie gehört.
                    result.list = new PositionBilanzCollection(result);
                    // The mapping is loaded first, then the lines, as in the BWA reader, so
                    // mapping-based lines can resolve.
                    result.list.Zuordnungen = GetKontenZuordnung(netc, Auswertung);
                    // The whole header is passed rather than its number, because line loading also
                    // needs its Mandantabschluss.
                    result.list.AddRange(GetBilanzpositionen(netc, result, sachkonten, stellenSachkonten, result.list.Zuordnungen));

                    // Positionale Eigenschaften prüfen. 
                    if (result.GZKapital > 0 && !result.Positionen.ExistsID(result.GZKapital))
                    {
                        result.GZKapital = 0;
                    }
                    if (result.GZJahresfehlbetrag > 0 && !result.Positionen.ExistsID(result.GZJahresfehlbetrag))
                    {
                        result.GZJahresfehlbetrag = 0;
                    }
                    if (result.GZJahresueberschuss > 0 && !result.Positionen.ExistsID(result.GZJahresueberschuss))
                    {
                        result.GZJahresueberschuss = 0;
                    }

                    // Bilanzkontrolle: 
                    //  Prüfen, ob es beide GuV-Summenzeilen gibt
                    // 
                    foreach (PositionBilanz pos in result.Positionen)
                    {
                        // A row counts only if it is a GuV total. It then matches 99998 or 99999
                        // by either its ID or its Gliederungsposition.
                        if (pos.Summenzeile == BilanzSummenzeile.SUMME_GUV)
                        {
                            if (pos.ID == 99998 || pos.Gliederungsposition == 99998)
                                gefunden1USGUV = true;
                        }

                        if (pos.Summenzeile == BilanzSummenzeile.SUMME_GUV)
                        {
                            if (pos.ID == 99999 || pos.Gliederungsposition == 99999)
                                gefunden2USGUV = true;
                        }
                    }

                    // True only when both rows were found. A structure whose only GuV total is
                    // 99998 gives false.
                    result.HasBothGuVSummenzeilen = gefunden1USGUV && gefunden2USGUV;
                }
            }

            return result;
        }

        /// <summary>
        /// holt Bilanzpositionen
        /// </summary>
        private static List<PositionBilanz> GetBilanzpositionen(VallaliaDbConnection netCr, AuswertungBilanz ausw, Konten sachkonten, uint stellenSachkonten, KontenZuordnungen kontenZuordnung)
        {
            // Lines are built in Gliederungsnummer order, and AktuellerBereich carries over
            // between rows. A begin row sets the area for itself and every following row until the
            // next begin row. Rows before the first begin row stay UNBEKANNT.
            List<PositionBilanz> datenListe = new List<PositionBilanz>();

            PositionBilanz bpos;
            BilanzBereich AktuellerBereich = BilanzBereich.UNBEKANNT;

            // The WHERE condition on Gliederung.Auswertung drops GliederungBil rows without a
            // matching Gliederung row, so only matched rows are returned.
            string sql = "SELECT " + positionBaseColumns +
              ", Gliederung.Gliederungsposition" +
              ", GliederungBil.Numerierung" +
              ", GliederungBil.BilanzBereich" +
              ", GliederungBil.Summenzeile" +
              ", GliederungBil.Formel" +
              ", GliederungBil.Kennzeichen100Prozent" +
              ", GliederungBil.Verdichtung" +
              ", GliederungBil.DavonPositionen" +
              ", GliederungBil.Gliederungswechsel" +
              ", GliederungBil.Folgetext" +
              ", GliederungBil.Rechenformel" +
              ", GliederungBil.NichtWeiterNummerieren" +
              ", GliederungBil.Vorzeichenwechsel" +
              ", GliederungBil.Zusatzauswertung" +
              ", GliederungBil.DruckartTextSchriftart" +
              ", GliederungBil.DruckartTextSchriftgroesse" +
              ", GliederungBil.DruckartTextEigenschaft" +
              ", GliederungBil.DruckartWertSchriftart" +
              ", GliederungBil.DruckartWertSchriftgroesse" +
              ", GliederungBil.DruckartWertEigenschaft" +
              ", GliederungBil.LeerzeilenGruppenverdichtnach" +
              ", GliederungBil.LeerzeilenGruppenverdichtvor" +
              ", GliederungBil.LeerzeilenHauptverdichtnach" +
              ", GliederungBil.LeerzeilenHauptverdichtvor" +
              ", GliederungBil.LeerzeilenohneVerdichtungnach" +
              ", GliederungBil.LeerzeilenohneVerdichtungvor" +
              ", GliederungBil.NummerierungUnterdruecken" +
              ", GliederungBil.RFWertInSummeAkPas" +
              ", GliederungBil.WertAusGruppensumme" +
              ", GliederungBil.WertAusRF" +
              " FROM GliederungBil Left JOIN Gliederung ON GliederungBil.Gliederungsnummer=Gliederung.ID" +
              " WHERE GliederungBil.Auswertung=@Auswertung AND Gliederung.Auswertung=GliederungBil.Auswertung" +
              " ORDER BY Gliederung.Gliederungsnummer ASC";

            using (DbDataReader resultsetPositionen = VallaliaDataConnector.ExecuteReader(netCr, sql, ausw.Nummer))
            {
                while (resultsetPositionen.Read())
                {
                    // Passing false selects the balance-sheet default text size of 10.
                    bpos = PositionFromReader<PositionBilanz>(resultsetPositionen, false, sachkonten, stellenSachkonten, kontenZuordnung);
                    bpos.Numerierung = VallaliaSQLValues.GetUInt(resultsetPositionen, "Numerierung");
                    bpos.Gliederungsposition = VallaliaSQLValues.GetUInt(resultsetPositionen, "Gliederungsposition");
                    // Keeps the stored area number as read. The area used for account filtering is
                    // the one derived from the begin rows below.
                    bpos.DatenBereich = (ushort)VallaliaSQLValues.GetShort(resultsetPositionen, "BilanzBereich");
                    bpos.Formel = VallaliaSQLValues.GetBoolean(resultsetPositionen, "Formel");
                    bpos.Kennzeichen100Prozent = VallaliaSQLValues.GetBoolean(resultsetPositionen, "Kennzeichen100Prozent");
                    bpos.Verdichtung = VallaliaSQLValues.GetBoolean(resultsetPositionen, "Verdichtung");
                    bpos.DavonPositionen = VallaliaSQLValues.GetBoolean(resultsetPositionen, "DavonPositionen");
                    bpos.Gliederungswechsel = VallaliaSQLValues.GetInt(resultsetPositionen, "Gliederungswechsel");
                    bpos.Folgetext = VallaliaSQLValues.GetString(resultsetPositionen, "Folgetext");
                    bpos.Rechenformel = VallaliaSQLValues.GetString(resultsetPositionen, "Rechenformel");
                    bpos.RechenformelWertInSummeAkPas = VallaliaSQLValues.GetBoolean(resultsetPositionen, "RFWertInSummeAkPas");
                    bpos.NichtWeiterNummerieren = VallaliaSQLValues.GetBoolean(resultsetPositionen, "NichtWeiterNummerieren");
                    bpos.Vorzeichenwechsel = VallaliaSQLValues.GetBoolean(resultsetPositionen, "Vorzeichenwechsel");
                    bpos.Zusatzauswertung = VallaliaSQLValues.GetString(resultsetPositionen, "Zusatzauswertung");
                    bpos.LeerGruppenNach = VallaliaSQLValues.GetUInt(resultsetPositionen, "LeerzeilenGruppenverdichtnach");
                    bpos.LeerGruppenVor = VallaliaSQLValues.GetUInt(resultsetPositionen, "LeerzeilenGruppenverdichtvor");
                    bpos.LeerHauptNach = VallaliaSQLValues.GetUInt(resultsetPositionen, "LeerzeilenHauptverdichtnach");
                    bpos.LeerHauptVor = VallaliaSQLValues.GetUInt(resultsetPositionen, "LeerzeilenHauptverdichtvor");
                    bpos.LeerOhneNach = VallaliaSQLValues.GetUInt(resultsetPositionen, "LeerzeilenohneVerdichtungnach");
                    bpos.LeerOhneVor = VallaliaSQLValues.GetUInt(resultsetPositionen, "LeerzeilenohneVerdichtungvor");
                    bpos.NummerierungUnterdruecken = VallaliaSQLValues.GetBoolean(resultsetPositionen, "NummerierungUnterdruecken");
                    // The stored integers are cast directly to WertUebernahme without a range
                    // check.
                    bpos.WertAusGruppensumme = (WertUebernahme)VallaliaSQLValues.GetInt(resultsetPositionen, "WertAusGruppensumme");
                    bpos.WertAusRF = (WertUebernahme)VallaliaSQLValues.GetInt(resultsetPositionen, "WertAusRF");

                    // Matched after ToLower, so case does not matter, but spelling, abbreviations
                    // and spaces must match exactly. Any unlisted text becomes KEINE_BELEGUNG.
                    switch (VallaliaSQLValues.GetString(resultsetPositionen, "Summenzeile").ToLower())
                    {
                        case "gruppensumme":
                            bpos.Summenzeile = BilanzSummenzeile.GRUPPENSUMME;
                            break;
                        case "gruppensum.zwingend":
                            bpos.Summenzeile = BilanzSummenzeile.GRUPPENSUMME_ZWINGEND;
                            break;
                        case "zwischensumme":
                            bpos.Summenzeile = BilanzSummenzeile.ZWISCHENSUMME;
                            break;
                        case "zwischensum.zwingend":
                            bpos.Summenzeile = BilanzSummenzeile.ZWISCHENSUMME_ZWINGEND;
                            break;
                        case "textzeile":
                            bpos.Summenzeile = BilanzSummenzeile.TEXTZEILE;
                            break;
                        case "textzeile zwingend":
                            bpos.Summenzeile = BilanzSummenzeile.TEXTZEILE_ZWINGEND;
                            break;
                        case "beginn aktiva":
                            bpos.Summenzeile = BilanzSummenzeile.BEGINN_AKTIVA;
                            AktuellerBereich = BilanzBereich.AKTIVA;
                            break;
                        case "beginn passiva":
                            bpos.Summenzeile = BilanzSummenzeile.BEGINN_PASSIVA;
                            AktuellerBereich = BilanzBereich.PASSIVA;
                            break;
                        case "beginn aufwand":
                            bpos.Summenzeile = BilanzSummenzeile.BEGINN_AUFWAND;
                            AktuellerBereich = BilanzBereich.AUFWAND;
                            break;
                        case "beginn ertrag":
                            bpos.Summenzeile = BilanzSummenzeile.BEGINN_ERTRAG;
                            AktuellerBereich = BilanzBereich.ERTRAG;
                            break;
                        case "summe aktiva":
                            bpos.Summenzeile = BilanzSummenzeile.SUMME_AKTIVA;
                            break;
                        case "summe passiva":
                            bpos.Summenzeile = BilanzSummenzeile.SUMME_PASSIVA;
                            break;
                        case "summe guv":
                            bpos.Summenzeile = BilanzSummenzeile.SUMME_GUV;
                            break;
                        case "zeile verlust":
                            bpos.Summenzeile = BilanzSummenzeile.ZEILE_VERLUST;
                            break;
                        case "zeile gewinn":
                            bpos.Summenzeile = BilanzSummenzeile.ZEILE_GEWINN;
                            break;
                        case "jahresüberschuss guv":
                            bpos.Summenzeile = BilanzSummenzeile.ZEILE_JAHRESUEBERSCHUSSGUV;
                            break;
                        default:
                            bpos.Summenzeile = BilanzSummenzeile.KEINE_BELEGUNG;
                            break;
                    }

                    // Assigned after the switch, so a "beginn passiva" row itself already belongs
                    // to PASSIVA.
                    bpos.BilanzBereich = AktuellerBereich;

                    #region Anpassung der Konten an die Pg.-Zuordnung im Mandanten
                    // When the client's closing type is known, accounts are filtered by their
                    // assignment. Balance sheet areas keep balance sheet accounts and profit and
                    // loss areas keep profit and loss accounts. For this, balance sheet preparers use the
                    // original assignment and cash basis (GuV) clients use the second assignment.
                    // Rows outside a known area keep all of their accounts.
                    if (ausw.Mandantabschluss.HasValue && bpos.Konten != null && bpos.Konten.Count > 0)
                    {
                        // The line's accounts are replaced by a filtered list. With a closing type
                        // other than Bilanzierer or GuV, no account passes in a known area, and
                        // the line ends up empty. Example: for a Bilanzierer, an account whose
                        // KontoZuordnungOrg assigns it to Bilanz stays in an AKTIVA line but is
                        // dropped from an AUFWAND line.
                        Konten konten = new Konten();

                        foreach (Konto itm in bpos.Konten)
                        {
                            switch (AktuellerBereich)
                            {
                                case BilanzBereich.AKTIVA:
                                case BilanzBereich.PASSIVA:
                                    // An account with no assignment object for the client's
                                    // closing type is dropped from asset and liability lines.
                                    if (ausw.Mandantabschluss.Value == MandantAbschluss.Bilanzierer && itm.KontoZuordnungOrg != null && itm.KontoZuordnungOrg.ZuordnungPg == Kontenzuordnung.Bilanz)
                                        konten.AddKonto(itm);
                                    else if (ausw.Mandantabschluss.Value == MandantAbschluss.GuV && itm.KontoZuordnungOrg43 != null && itm.KontoZuordnungOrg43.ZuordnungPg == Kontenzuordnung.Bilanz)
                                        konten.AddKonto(itm);
                                    break;
                                case BilanzBereich.AUFWAND:
                                case BilanzBereich.ERTRAG:
                                    if (ausw.Mandantabschluss.Value == MandantAbschluss.Bilanzierer && itm.KontoZuordnungOrg != null && itm.KontoZuordnungOrg.ZuordnungPg == Kontenzuordnung.GuV)
                                        konten.AddKonto(itm);
                                    else if (ausw.Mandantabschluss.Value == MandantAbschluss.GuV && itm.KontoZuordnungOrg43 != null && itm.KontoZuordnungOrg43.ZuordnungPg == Kontenzuordnung.GuV)
                                        konten.AddKonto(itm);
                                    break;
                                default:
                                    // Rows in the UNBEKANNT area keep every account unchanged.
                                    konten.AddKonto(itm);
                                    break;
                            }
                        }

                        // Only lines that already had at least one account get here. Lines without
                        // accounts keep their empty list.
                        bpos.Konten = konten;
                    }
                    #endregion Korrektur Mandantenzuordnung

                    datenListe.Add(bpos);
                }
            }

            // Infotexte nachladen
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netCr, "SELECT ZeilenID, infotext FROM GliederungInfoTexte WHERE Auswertung=@Auswertung", ausw.Nummer))
            {
                // The line reader has already been disposed at this point, so this second query
                // can run on the same connection.
                while (reader.Read())
                {
                    // Each info text goes to the first line with that ID. Texts for IDs with no
                    // line are ignored, and a later row for the same ID overwrites an earlier one.
                    var match = datenListe.Find(item => 
                        item.ID == VallaliaSQLValues.GetLong(reader, 0));
                    if (match != null)
                        match.Infotext = VallaliaSQLValues.GetString(reader, 1);
                }
            }

            return datenListe;
        }

        #endregion Bilanz

        /// <summary>
        /// Builds one header from the current reader row without advancing it, so the caller must
        /// already have called Read successfully.
        /// </summary>
        private static T AuswertungFromReader<T>(VallaliaDbConnection netc, DbDataReader reader, MandantBase mandant) where T : AuswertungBase, new()
        {
            T result = new T();
            // A header counts as the client's own when it is read from a client database, and only
            // then does it receive the client number.
            result.IsMandantAuswertung = netc.DbTyp == VallaliaDbTypEnum.Mandant;
            if (result.IsMandantAuswertung)
            {
                result.Mandantennummer = netc.MandantVorgangsNummer;
            }
            // The closing type is set only when a client is given. Otherwise it is not set from
            // the client, and GetBilanzpositionen then skips its account filter if no value is
            // present.
            if (mandant != null)
            {
                result.Mandantabschluss = mandant.Rechnungswesen.Abschluss;
            }
            result.Nummer = VallaliaSQLValues.GetUInt(reader, "Auswertung");
            result.Bezeichnung = VallaliaSQLValues.GetString(reader, "Bezeichnung");
            result.Kontenplan = VallaliaSQLValues.GetUInt(reader, "Kontenplan");
            result.Kontenpruefung = VallaliaSQLValues.GetUInt(reader, "Kontenpruefung");
            result.GZKapital = VallaliaSQLValues.GetUInt(reader, "GZKapital");
            result.GZJahresfehlbetrag = VallaliaSQLValues.GetUInt(reader, "GZJahresfehlbetrag");
            result.GZJahresueberschuss = VallaliaSQLValues.GetUInt(reader, "GZJahresueberschuss");

            // The stored letter is mapped regardless of case: G becomes VierDreiRechner, A or B
            // becomes Bilanzierer, and empty text or any other letter becomes Unbekannt. For
            // example, "b" gives Bilanzierer.
            string abschlussArt = VallaliaSQLValues.GetString(reader, "Abschluss");
            if (string.IsNullOrEmpty(abschlussArt))
            {
                result.AbschlussArt = AbschlussArt.Unbekannt;
            }
            else
            {
                switch (abschlussArt)
                {
                    case "G":
                    case "g":
                        result.AbschlussArt = AbschlussArt.VierDreiRechner;
                        break;
                    case "A":
                    case "a":
                    case "B":
                    case "b":
                        result.AbschlussArt = AbschlussArt.Bilanzierer;
                        break;
                    default:
                        result.AbschlussArt = AbschlussArt.Unbekannt;
                        break;
                }
            }

            result.SolmerexStandard = VallaliaSQLValues.GetBoolean(reader, "SolmerexStandard");
            result.BilMoG = VallaliaSQLValues.GetBoolean(reader, "BilMoG");
            result.KorrespGliederung = VallaliaSQLValues.GetUInt(reader, "KorrespGliederung");

            return result;
        }

        /// <summary>
        /// Builds the part of a line shared by BWA and balance sheet: identity, texts, the two
        /// fonts and the accounts. The bwaPos flag changes only the default text size.
        /// </summary>
        private static T PositionFromReader<T>(DbDataReader reader, bool bwaPos, Konten sachkonten, uint stellenSachkonten, KontenZuordnungen kontenZuordnung) where T : PositionBase, new()
        {
            T result = new T();

            result.ID = VallaliaSQLValues.GetUInt(reader, "ID");
            result.Gliederungstext = VallaliaSQLValues.GetString(reader, "GliederungsText");
            result.Zuordnungsart = (ZuordnungsArt)(byte)VallaliaSQLValues.GetInt(reader, "ZuordnungsArt");
            result.ZuordnungKrit = VallaliaSQLValues.GetString(reader, "ZuordnungsKrit");
            result.TextID = VallaliaSQLValues.GetString(reader, "TextID");
            result.XbrlID = VallaliaSQLValues.GetString(reader, "xbrlID");
            result.Suchname = VallaliaSQLValues.GetString(reader, "Suchname");
            result.Alternativtext1 = VallaliaSQLValues.GetString(reader, "Alternativtext1");
            result.Alternativtext2 = VallaliaSQLValues.GetString(reader, "Alternativtext2");

            // An empty text font name falls back to Arial.
            string schriftart = VallaliaSQLValues.GetString(reader, "DruckartTextSchriftart");
            if (String.IsNullOrEmpty(schriftart))
            {
                schriftart = "Arial";
            }

            float groesse = VallaliaSQLValues.GetFloat(reader, "DruckartTextSchriftgroesse");
            // A size of 0 or below uses a default: 8 for BWA lines and 10 for balance-sheet lines.
            // A stored 0 on a BWA line therefore gives 8, and on a balance-sheet line gives 10.
            if (bwaPos && groesse <= 0)
            {
                groesse = 8;
            }
            else if(groesse <= 0)
            {
                groesse = 10;
            }
            
            PositionFontStyle style = (PositionFontStyle)(byte)VallaliaSQLValues.GetInt(reader, "DruckartTextEigenschaft");

            // Druckart des Textes
            result.FontText = new PositionFont(schriftart, groesse, style);

            // The value font name falls back to the text font's family, so a line with neither
            // name set uses Arial for both.
            schriftart = VallaliaSQLValues.GetString(reader, "DruckartWertSchriftart");
            if (String.IsNullOrEmpty(schriftart))
            {
                schriftart = result.FontText.FamilyName;
            }

            // The value font size defaults to 10 for both kinds of line.
            groesse = VallaliaSQLValues.GetFloat(reader, "DruckartWertSchriftgroesse");
            if (groesse <= 0)
            {
                groesse = 10;
            }
            style = (PositionFontStyle)(byte)VallaliaSQLValues.GetInt(reader, "DruckartWertEigenschaft");

            // Druckart der Spalte mit den Wertangaben
            result.FontWert = new PositionFont(schriftart, groesse, style);

            #region Konten in der Position und deren Eigenschaften
            // Without a set of ledger accounts, no accounts are matched at all.
            if (sachkonten != null)
                result.Konten = GetKonten(result, sachkonten, kontenZuordnung, stellenSachkonten);

            // Ensures Konten is never null: assignment kinds for which GetKonten returns null get
            // an empty list.
            if(result.Konten == null)
                result.Konten = new Konten();
            #endregion Konten in der Position

            return result;
        }

        /// <summary>
        /// Chooses the matching strategy from the line's assignment kind and returns null for any
        /// other kind. The sachkonten argument must be non-null, and for mapping-based assignment
        /// so must zuordnung.
        /// </summary>
        public static Konten GetKonten(PositionBase position, Konten sachkonten, KontenZuordnungen zuordnung, uint stellenSachkonten)
        {
            if (position.Zuordnungsart == ZuordnungsArt.Kontenart)
            {
                return GetKontenByKontenArt(sachkonten, position);
            }
            else if (position.Zuordnungsart == ZuordnungsArt.Kontenbereich)
            {
                return GetKontenByKontenBereich(sachkonten, position);
            }
            else if (position.Zuordnungsart == ZuordnungsArt.KontenZuordnung)
            {
                return GetKontenByKontenZuordnung(sachkonten, zuordnung, position);
            }
            else if (position.Zuordnungsart == ZuordnungsArt.KontenKlasse)
            {
                return GetKontenByKontenKlasse(sachkonten, stellenSachkonten, position);
            }
            return null;
        }

        /// <summary>
        /// Selects every account whose number lies in the class given by ZuordnungKrit. With
        /// 4-digit accounts, von = 10^4 / 10 = 1000 and bis = 999. Class "3" then makes von 3000
        /// and bis 3999, so accounts 3000 to 3999 are taken, and class "0" gives 0 to 999. A
        /// criterion that does not parse yields an empty list.
        /// </summary>
        private static Konten GetKontenByKontenKlasse(Konten mandantSachkonten, uint stellenSachkonten, PositionBase pb)
        {
            Konten konten = new Konten();

            uint anz = stellenSachkonten;
            decimal von = (decimal)Math.Pow(10, anz) / 10;
            decimal bis = von - 1;

            decimal klasse;

            if (decimal.TryParse(pb.ZuordnungKrit, out klasse))
            {
                // The order matters: von is scaled first and then added to bis, so bis lands on
                // the last number of the class.
                von *= klasse;
                bis += von;

                // Every ledger account is tested against the bounds in a linear scan.
                foreach (Konto kto in mandantSachkonten)
                {
                    if (kto.Nummer >= (ulong)von && kto.Nummer <= (ulong)bis)
                    {
                        konten.AddKonto(kto);
                    }
                }
            }

            return konten;
        }

        /// <summary>
        /// Takes the accounts that the mapping lists for this line's ID. Numbers with no ledger
        /// account are skipped, and a line with no mapping entry gets an empty list.
        /// </summary>
        private static Konten GetKontenByKontenZuordnung(Konten mandantSachkonten, KontenZuordnungen zuordnungen, PositionBase pb)
        {
            Konten konten = new Konten();

            List<KontenZuordnung> result;

            // Gives back all mapping entries stored for this line number; the exchange-account
            // flag and ordering number are not used here.
            if (zuordnungen.TryGetGliederungszeile(pb.ID, out result))
            {
                foreach (KontenZuordnung zuordnung in result)
                {
                    Konto kto = mandantSachkonten.GetKonto(zuordnung.Kontonummer);
                    if (kto != null)
                    {
                        konten.AddKonto(kto);
                    }
                }
            }
            return konten;
        }

        /// <summary>
        /// Parses ZuordnungKrit as a kind index, maps it to a short code, and keeps the accounts
        /// whose kind code equals it. For example, "2" gives "b". Non-numeric or negative text
        /// yields an empty list.
        /// </summary>
        private static Konten GetKontenByKontenArt(Konten mandantSachkonten, PositionBase pb)
        {
            Konten konten = new Konten();

            uint idx;

            if (uint.TryParse(pb.ZuordnungKrit, out idx))
            {
                string kb = GetKontenartFromIndex(idx);

                foreach (Konto kto in mandantSachkonten)
                {
                    // Passing true to string.Compare ignores case, so a kind code stored as "B"
                    // matches "b".
                    if (string.Compare(kto.KontoArt.Kuerzel, kb, true) == 0)
                    {
                        konten.AddKonto(kto);
                    }
                }
            }

            return konten;
        }

        /// <summary>
        /// ZuordnungKrit is a list separated by ";" of single numbers and "from-to" ranges. For
        /// example, "1000;1200-1299" takes account 1000 and every existing account from 1200 to
        /// 1299. Entries that do not parse, or that contain more than one "-", are skipped, and
        /// empty text gives an empty list.
        /// </summary>
        private static Konten GetKontenByKontenBereich(Konten mandantSachkonten, PositionBase pb)
        {
            Konten konten = new Konten();

            if (string.IsNullOrEmpty(pb.ZuordnungKrit))
                return konten;

            string[] bereiche = pb.ZuordnungKrit.Split(';');

            foreach (string krit in bereiche)
            {
                string[] splitted = krit.Split('-');

                if (splitted.GetLength(0) == 1)
                {
                    ulong kontonummer;
                    if (ulong.TryParse(splitted[0], out kontonummer))
                    {
                        // A single number is added only if the ledger holds that account.
                        Konto findKonto = mandantSachkonten.GetKonto(kontonummer);
                        if (findKonto != null)
                            konten.AddKonto(findKonto);
                    }
                }
                else if (splitted.GetLength(0) == 2)
                {
                    ulong von;
                    ulong bis;
                    if (ulong.TryParse(splitted[0], out von) && ulong.TryParse(splitted[1], out bis))
                    {
                        // Reversed ranges are swapped, so "1299-1200" selects the same accounts as
                        // "1200-1299".
                        if (bis < von)
                        {
                            ulong tmp = von;
                            von = bis;
                            bis = tmp;
                        }

                        // Each number in the range is looked up on its own, so the cost grows with
                        // the width of the range, not with the number of accounts.
                        for (ulong x = von; x <= bis; x++)
                        {
                            Konto findKonto = mandantSachkonten.GetKonto(x);
                            if (findKonto != null)
                                konten.AddKonto(findKonto);
                        }
                    }
                }
            }

            return konten;
        }

        /// <summary>
        /// gibt das kürzel für einen kontoartenindex zurück
        /// </summary>
        private static string GetKontenartFromIndex(uint idx)
        {
            // Indexes 1 to 18 have fixed codes. Index 0 and anything above 18 fall to the default
            // code.
            switch (idx)
            {
                case 1: // Kostenkonten
                    return "k";
                case 2: // Bestandskonten
                    return "b";
                case 3: // Innenkonten
                    return "i";
                case 4: // Verrechnungskonten
                    return "v";
                case 5: // Unbekannt
                    return "u";
                case 6: // Debitoren
                    return "d";
                case 7: // Kreditoren
                    return "c";
                case 8: // Konten für Anlagen im Bau
                    return "j";
                case 9: // Schlussbilanzkonto
                    return "sv";
                case 10: // Debitoren und Schlussbilanzkonto
                    return "dv";
                case 11: // Kreditoren und Schlussbilanzkonto
                    return "cv";
                case 12: // Kasse
                    return "a";
                case 13: // Gewinn- und Verlustkonto
                    return "g";
                case 14: // Gewinnvortragskonto
                    return "gw";
                case 15: // Gewinnrücklagenkonto
                    return "gr";
                case 16: // GuV und Schlussbilanzkonto
                    return "gv";
                case 17: // Eröffnungsbilanzkonto und Konto für Kursdifferenzen
                    return "uv";
                case 18: // Kostenkonto und Schlussbilanzkonto
                    return "kv";
                default: // Bankkonto
                    return "kb";
            }
        }
    }
}
