/*
 * Reads account rows from a client's Sachkonten table or from the Archivkontenplaene table into
 * Konto objects, builds a Konto from a Rechnungswesen Sachkonto, and writes a Konto back by UPDATE
 * or INSERT. Every read method selects the column list from GetSqlFields and passes each row to
 * FillKonto, which maps columns by position first and by name after that. A Konto gets its StSchl
 * object only when the caller supplies a Steuerschluessels set for the chart of accounts. The
 * class keeps no state of its own: each method either opens its own connections and disposes them,
 * or works on connections the caller owns. CopyArchivSachkontoToMandant copies one archive row
 * into a client's table inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Fibu;
using Vallalia.Rechnungswesen;
using Vallalia.Util;
using Steuerschluessel = Vallalia.Rechnungswesen.Steuerschluessel;
using SteuerschluesselArt = Vallalia.Stamm.SteuerschluesselArt;
using Steuerschluessels = Vallalia.Stamm.Steuerschluessels;
using Sachkonto = Vallalia.Rechnungswesen.Sachkonto;
using Sachkonten = Vallalia.Rechnungswesen.Sachkonten;
using SachkontenManager = Vallalia.Rechnungswesen.SachkontenManager;
using SteuerschluesselManager = Vallalia.Rechnungswesen.SteuerschluesselManager;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Static helper with no fields. Many public overloads only forward to a fuller overload. Every
    /// overload marked Obsolete with the error flag fails to compile when called. Those overloads
    /// fill in Config.Winmenue.ZentralesLaufwerk as the drive and then forward.
    /// </summary>
    [SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable")]
    [CLSCompliant(false)]
    public static class KontenManager
    {
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Konten GetKontenArchiv(uint ktoPlNummer)
        {
            // Forwards to the drive overload, using the central drive from the configuration.
            return GetKontenArchiv(Config.Winmenue.ZentralesLaufwerk, ktoPlNummer);
        }

        public static Konten GetKontenArchiv(string laufwerk, uint ktoPlNummer)
        {
            // A null filter means GetKontenArchiv reads every account of the chart, with no
            // restriction on Kontenzuordnung.
            return GetKontenArchiv(laufwerk, ktoPlNummer, null);
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Konten GetKontenArchiv(uint ktoPlNummer, KontoZuordnung filterKtoZuord)
        {
            // Same forwarding as the other obsolete overloads: the configured central drive is
            // inserted and the call continues with the filter unchanged.
            return GetKontenArchiv(Config.Winmenue.ZentralesLaufwerk, ktoPlNummer, filterKtoZuord);
        }

        public static Konten GetKontenArchiv(string laufwerk, uint ktoPlNummer, KontoZuordnung filterKtoZuord)
        {
            // Opens a connection of type Archiv for the given drive. The using block disposes it
            // after the reader overload has built the complete Konten collection, so the returned
            // objects do not depend on this connection.
            using (VallaliaDbConnection con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Archiv, true))
            {
                return GetKontenArchiv(con, ktoPlNummer, filterKtoZuord);
            }
        }

        public static Konten GetKontenArchiv(VallaliaDbConnection rewCon, uint ktoPlNummer, KontoZuordnung filterKtoZuord)
        {
            // Stays null unless a filter is given. It is passed as the second query argument,
            // after the chart number.
            string sqlFilter = null;
            // The chart number fills @Ktplan. The table has the same column names as Sachkonten,
            // so FillKonto can read its rows by the same positions.
            string sqlStatement = "SELECT " + GetSqlFields() + " FROM Archivkontenplaene WHERE Kontenplan = @Ktplan";
            if (filterKtoZuord != null)
            {
                // Adds the second placeholder only when there is a filter. The filter's Kuerzel is
                // then sent as the value of @ktoZuordnung.
                sqlStatement = sqlStatement + " AND Kontenzuordnung = @ktoZuordnung";
                sqlFilter = filterKtoZuord.Kuerzel;
            }

            // The tax keys for this chart are loaded once through the same archive connection.
            // FillKonto then resolves each account's key number against this set instead of making
            // one query per row.
            Steuerschluessels stSchls = new Steuerschluessels(ktoPlNummer, null, rewCon);

            Konten konten = new Konten();

            // Each row returned becomes one Konto. An empty result gives an empty Konten
            // collection, not null.
            using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(rewCon, sqlStatement, ktoPlNummer, sqlFilter))
            {
                while (rdr.Read())
                {
                    konten.AddKonto(FillKonto(rdr, stSchls));
                }
            }

            return konten;
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Konten GetKontenMandant(uint mandantenNummer)
        {
            // Obsolete forwarder. It supplies the configured central drive and keeps the client
            // number as given.
            return GetKontenMandant(Config.Winmenue.ZentralesLaufwerk, mandantenNummer);
        }

        public static Konten GetKontenMandant(string laufwerk, uint mandantenNummer)
        {
            // Opens the client's Rewe database for the given drive and client number. It is
            // disposed after the query has finished. No organisation connection is passed on, so
            // the full overload opens and closes one itself.
            using (VallaliaDbConnection mandRew = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rewe, mandantenNummer, true))
            {
                // Passes this drive along so that, if needed, the full overload can open the
                // Organisation database on the same drive.
                return GetKontenMandant(laufwerk, mandRew, mandantenNummer);
            }
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Konten GetKontenMandant(VallaliaDbConnection mandRew, uint mandantenNummer)
        {
            // Forwards to the drive overload using the configured central drive.
            return GetKontenMandant(Config.Winmenue.ZentralesLaufwerk, mandRew, mandantenNummer);
        }

        public static Konten GetKontenMandant(string laufwerk, VallaliaDbConnection mandRew, uint mandantenNummer)
        {
            // No organisation connection, no filter and no tax-key connection. The full overload
            // then opens its own organisation connection and reads every account.
            return GetKontenMandant(laufwerk, mandRew, mandantenNummer, null, null);
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Konten GetKontenMandant(uint mandantenNummer, KontoZuordnung filterKtoZuord)
        {
            // Forwarding only. The configured central drive is the sole value added.
            return GetKontenMandant(Config.Winmenue.ZentralesLaufwerk, mandantenNummer, filterKtoZuord);
        }

        public static Konten GetKontenMandant(string laufwerk, uint mandantenNummer, KontoZuordnung filterKtoZuord)
        {
            // Opens the client's Rewe database and the Organisation database (client number 0).
            // Both are passed in and disposed here. Because conOrg is not null, the full overload
            // does not open a second organisation connection.
            using (VallaliaDbConnection mandRew = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rewe, mandantenNummer, true))
            using (VallaliaDbConnection conOrg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Organisation, 0, true))
                return GetKontenMandant(laufwerk, mandRew, mandantenNummer, conOrg, filterKtoZuord);
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Konten GetKontenMandant(VallaliaDbConnection mandRew, uint mandantenNummer, VallaliaDbConnection conOrg, KontoZuordnung filterKtoZuord)
        {
            // Obsolete forwarder that inserts the configured central drive.
            return GetKontenMandant(Config.Winmenue.ZentralesLaufwerk, mandRew, mandantenNummer, conOrg, filterKtoZuord);
        }

        public static Konten GetKontenMandant(string laufwerk, VallaliaDbConnection mandRew, uint mandantenNummer, VallaliaDbConnection conOrg, KontoZuordnung filterKtoZuord)
        {
            // No tax-key connection is given. The Steuerschluessels set is then built with a null
            // connection.
            return GetKontenMandant(laufwerk, mandRew, mandantenNummer, conOrg, filterKtoZuord, null);
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Konten GetKontenMandant(VallaliaDbConnection mandRew, uint mandantenNummer, VallaliaDbConnection conOrg, KontoZuordnung filterKtoZuord, VallaliaDbConnection conRew)
        {
            // Forwards to the full overload with the configured central drive. All three
            // connections and the filter are passed unchanged.
            return GetKontenMandant(Config.Winmenue.ZentralesLaufwerk, mandRew, mandantenNummer, conOrg, filterKtoZuord, conRew);
        }

        /// <summary>
        /// Full loader. It returns an empty Konten in three cases: the client has no accounts at
        /// all, MandantenREW has no row for this client, or that row gives chart number 0.
        /// Otherwise it resolves the chart number, picks which Kontenzuordnung column to filter on,
        /// and reads the accounts.
        /// </summary>
        public static Konten GetKontenMandant(string laufwerk, VallaliaDbConnection mandRew, uint mandantenNummer, VallaliaDbConnection conOrg, KontoZuordnung filterKtoZuord, VallaliaDbConnection conRew)
        {
            // Quick existence check. If Sachkonten has no rows, the method returns before any
            // organisation or tax-key lookup is done.
            using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(mandRew, "SELECT TOP 1 kontonummer FROM sachkonten"))
            {
                if (!rdr.Read())
                {
                    return new Konten();
                }
            }

            // These three values are set while conOrg is in use, and are read only after conOrg
            // has been released.
            string sqlFilter = null;
            uint kontenplan = 0;
            string sqlStatement = "SELECT " + GetSqlFields() + " FROM Sachkonten";
            // Marks whether this method opened conOrg itself. The finally block disposes only a
            // connection created here and never one the caller passed in.
            bool createdConOrgConnection = false;
            try
            {
                if (conOrg == null)
                {
                    conOrg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Organisation, true);
                    createdConOrgConnection = true;
                }

                if (filterKtoZuord != null)
                {
                    // With a filter, both the closing type (Abschluss) and the chart number
                    // (Kontenrahmen) are read. The closing type decides which assignment column
                    // the filter applies to.
                    using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(conOrg, "SELECT Abschluss,Kontenrahmen FROM MandantenREW WHERE Mandantennummer=@MdNr", mandantenNummer))
                    {
                        if (rdr.Read())
                        {
                            kontenplan = VallaliaSQLValues.GetUInt(rdr, 1);
                            // Case-insensitive comparison, so "g" and "G" both choose the
                            // Kontenzuordnung43 path. Any other value, null included, takes the
                            // else branch.
                            if (string.Compare(VallaliaSQLValues.GetString(rdr, 0), "g", true) == 0)
                            {
                                // GetSqlFields(true) puts Kontenzuordnung43 at position 5.
                                // FillKonto therefore fills Konto.KontoZuordnung from that column
                                // for these clients.
                                sqlStatement = "SELECT " + GetSqlFields(true) + " FROM Sachkonten";
                                sqlStatement = sqlStatement + " WHERE Kontenzuordnung43 = @KtoZuord";
                                sqlFilter = filterKtoZuord.Kuerzel;
                            }
                            else
                            {
                                // Default path. It selects Kontenzuordnung at position 5 and
                                // filters on it.
                                sqlStatement = "SELECT " + GetSqlFields(false) + " FROM Sachkonten";
                                sqlStatement = sqlStatement + " WHERE Kontenzuordnung = @KtoZuord";
                                sqlFilter = filterKtoZuord.Kuerzel;
                            }
                        }
                    }
                }
                else
                {
                    // Without a filter, only the chart number is needed. The statement stays
                    // unfiltered and sqlFilter stays null.
                    using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(conOrg, "SELECT Kontenrahmen FROM MandantenREW WHERE Mandantennummer=@MdNr", mandantenNummer))
                    {
                        if (rdr.Read())
                        {
                            kontenplan = VallaliaSQLValues.GetUInt(rdr, 0);
                        }
                    }
                }
            }
            finally
            {
                // Runs even when a query above throws. An organisation connection that this method
                // opened is therefore not left open.
                if (conOrg != null && createdConOrgConnection)
                {
                    conOrg.Dispose();
                }
            }

            // kontenplan is unsigned, so this test matches only 0. That is the value left when
            // MandantenREW has no row for the client, and in that case the method returns an empty
            // collection even if a filter was given.
            if (kontenplan <= 0)
            {
                return new Konten();
            }

            // One tax-key set for the client's chart, shared by every account row read below.
            Steuerschluessels stSchls = new Steuerschluessels(kontenplan, null, conRew);

            Konten konten = null;

            // sqlFilter is the @KtoZuord value, or null when the statement has no placeholder.
            using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(mandRew, sqlStatement, sqlFilter))
            {
                konten = new Konten();
                // Guards against a null reader, so the method still returns an empty collection
                // instead of throwing.
                if (rdr != null)
                {
                    while (rdr.Read())
                    {
                        Konto konto = FillKonto(rdr, stSchls);
                        konten.AddKonto(konto);
                    }
                }
            }

            return konten;
        }

        /// <summary>
        /// Reads every client account whose Kontenart column equals the text form of kontenArt. No
        /// tax-key set is passed, so StSchl stays null on every Konto returned.
        /// </summary>
        public static Konten GetMandantKontenByArt(VallaliaDbConnection mandRew, VallaliaKontenArt kontenArt)
        {
            Konten konten = new Konten();
            string sqlStatement = "SELECT " + GetSqlFields() + " FROM Sachkonten";
            sqlStatement = sqlStatement + " WHERE Kontenart = @Kontenart";

            // KontenArtConverter turns the enum into the stored text code, and that code becomes
            // the @Kontenart parameter.
            using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(mandRew, sqlStatement, KontenArtConverter.ToString(kontenArt)))
            {
                if (rdr != null)
                {
                    while (rdr.Read())
                    {
                        Konto konto = FillKonto(rdr, null);
                        konten.AddKonto(konto);
                    }
                }
            }

            return konten;
        }


        /// <summary>
        /// Treats a number as taken if it appears in any of the three client tables: Sachkonten,
        /// Debitoren or Kreditoren. The checks run in that order, and the method returns true at
        /// the first table that has a match. CopyArchivSachkontoToMandant relies on this check so
        /// it does not copy onto a number already in use.
        /// </summary>
        public static bool IstKontoInMandant(DbConnection con, ulong kontonummer)
        {
            try
            {
                // The number is sent as a double, matching how FillKonto reads Kontonummer with
                // GetDouble. HasRows is enough here, so no row is actually read.
                using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(con, "SELECT * FROM Sachkonten WHERE Kontonummer=@KtoNr", (double)kontonummer))
                {
                    if (rdr.HasRows)
                    {
                        return true;
                    }
                }

                using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(con, "SELECT * FROM Debitoren WHERE Debitorennummer=@KtoNr", (double)kontonummer))
                {
                    if (rdr.HasRows)
                    {
                        return true;
                    }
                }

                using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(con, "SELECT * FROM Kreditoren WHERE Kreditorennummer=@KtoNr", (double)kontonummer))
                {
                    if (rdr.HasRows)
                    {
                        return true;
                    }
                }

                // False only when all three tables report no row for the number.
                return false;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the first Sachkonten row with this number, or null when there is none. StSchl
        /// stays null because no tax-key set is passed. The number is written into the SQL text as
        /// its decimal digits; for example, 4400 gives "WHERE Kontonummer=4400".
        /// </summary>
        public static Konto GetKontoMandant(DbConnection mandRew, ulong kontonummer)
        {
            using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(mandRew, "SELECT " + GetSqlFields() + " FROM Sachkonten WHERE Kontonummer=" + kontonummer))
            {
                if (rdr.Read())
                {
                    return FillKonto(rdr, null);
                }
            }

            return null;
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Konto GetKontoMandant(DbConnection mandRew, ulong kontonummer, uint kontenPlan)
        {
            // Forwards to the drive overload with the configured central drive.
            return GetKontoMandant(Config.Winmenue.ZentralesLaufwerk, mandRew, kontonummer, kontenPlan);
        }

        /// <summary>
        /// Like the two-argument lookup, but it also resolves the tax key. The Steuerschluessels
        /// set for kontenPlan is loaded from the drive, not from mandRew, and only after a matching
        /// row has been found. A miss therefore costs no tax-key load.
        /// </summary>
        public static Konto GetKontoMandant(string laufwerk, DbConnection mandRew, ulong kontonummer, uint kontenPlan)
        {
            using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(mandRew, "SELECT " + GetSqlFields() + " FROM Sachkonten WHERE Kontonummer=" + kontonummer))
            {
                if (rdr.Read())
                {
                    Steuerschluessels stSchls = new Steuerschluessels(kontenPlan, laufwerk);
                    return FillKonto(rdr, stSchls);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a new Konto with the given number from a Rechnungswesen Sachkonto and its current
        /// data. Linked accounts, which the Sachkonto holds as ids, are turned into account numbers
        /// in chart kontenplanNr by looking them up in pgSachkonten. Text fields are cut to the
        /// widths that SaveKontoMandant writes. Davon positions and the tax key are loaded through
        /// the ManagerPool when they are not yet present.
        /// </summary>
        public static Konto CreateKonto(ManagerPool mp, uint kontenplanNr, Vallalia.Rechnungswesen.Sachkonten pgSachkonten, Sachkonto pgKonto, ulong kontoNummer)
        {
            Konto konto = new Konto(kontoNummer);
            konto.BeginnKonto = pgKonto.BeginnKonto;
            konto.EndeKonto = pgKonto.EndeKonto;
            konto.Buchungssperre = pgKonto.Buchungssperre;
            konto.OposFreigabe = pgKonto.AnzeigeOpos;
            konto.Konteninfo = pgKonto.Konteninfo;
            // Remove(255) keeps characters 0 to 254. A 300-character info text is stored as its
            // first 255 characters; shorter text, empty text and null pass through unchanged.
            if (!string.IsNullOrEmpty(konto.Konteninfo) && konto.Konteninfo.Length > 255)
            {
                konto.Konteninfo = konto.Konteninfo.Remove(255);
            }

            konto.Kontenklasse = pgKonto.Kontenklasse;
            konto.Gegenstandswert43 = pgKonto.Gegenstandswerte43;
            konto.Gegenstandswert = pgKonto.GegenstandswerteBilanz;
            konto.BezeichnungFibu = pgKonto.BezeichnungFibu;
            // Same cut at 50 characters. A 64-character name keeps its first 50 characters.
            if (!string.IsNullOrEmpty(konto.BezeichnungFibu) && konto.BezeichnungFibu.Length > 50)
            {
                konto.BezeichnungFibu = konto.BezeichnungFibu.Remove(50);
            }

            konto.BezeichnungBilanz = pgKonto.BezeichnungJAB;
            if (!string.IsNullOrEmpty(konto.BezeichnungBilanz) && konto.BezeichnungBilanz.Length > 50)
            {
                konto.BezeichnungBilanz = konto.BezeichnungBilanz.Remove(50);
            }

            konto.FremdBezeichnungFibu = pgKonto.BezeichnungFremd;
            if (!string.IsNullOrEmpty(konto.FremdBezeichnungFibu) && konto.FremdBezeichnungFibu.Length > 50)
            {
                konto.FremdBezeichnungFibu = konto.FremdBezeichnungFibu.Remove(50);
            }

            konto.FremdBezeichnungBilanz = pgKonto.BezeichnungFremdJAB;
            if (!string.IsNullOrEmpty(konto.FremdBezeichnungBilanz) && konto.FremdBezeichnungBilanz.Length > 50)
            {
                konto.FremdBezeichnungBilanz = konto.FremdBezeichnungBilanz.Remove(50);
            }

            konto.Jahreswechsel = pgKonto.CurrentDaten.Jahreswechsel;
            konto.Privatkonto = pgKonto.CurrentDaten.Privatkonto;
            konto.Steuerbereich = pgKonto.CurrentDaten.Steuerbereich;
            KontoArt kontoArt;
            // An unknown or empty function value does not throw. It falls back to the
            // Keine_Belegung account type.
            if (!KontoArt.TryGetKontoArt(pgKonto.Funktion, out kontoArt))
            {
                KontoArt.TryGetKontoArt(KontoArtEnum.Keine_Belegung, out kontoArt); // set default der Kontenart
            }

            konto.KontoArt = kontoArt;
            KontoZuordnung kontoZuord;
            // The out variable is reused. The value the second TryGetKontoZuordnung call produces
            // replaces the first one only after that first value has been stored in
            // KontoZuordnungOrg.
            KontoZuordnung.TryGetKontoZuordnung(pgKonto.CurrentDaten.BilanzGuv, out kontoZuord);
            konto.KontoZuordnungOrg = kontoZuord;
            KontoZuordnung.TryGetKontoZuordnung(pgKonto.CurrentDaten.BilanzGuv43, out kontoZuord);
            konto.KontoZuordnungOrg43 = kontoZuord;
            ulong newKtoNr = 0;
            // Same pattern for each linked account: find the Sachkonto by id, take its number in
            // chart kontenplanNr, and parse it as ulong. A missing account or a non-numeric number
            // gives 0. For example, a number text of "1800" gives 1800, while an empty text gives
            // 0.
            Sachkonto pgSubkonto = pgSachkonten.FindKontoById(pgKonto.CurrentDaten.HauptKontoId);
            konto.UnterkontoVon = pgSubkonto != null && ulong.TryParse(pgSubkonto.GetKontonummer(kontenplanNr), out newKtoNr) && newKtoNr >= 0 ? newKtoNr : 0;
            // Reset before the next lookup so that a failed parse cannot leave the previous
            // account's number behind.
            newKtoNr = 0;
            pgSubkonto = pgSachkonten.FindKontoById(pgKonto.CurrentDaten.KonsoKontoId);
            konto.KonsoKonto = pgSubkonto != null && ulong.TryParse(pgSubkonto.GetKontonummer(kontenplanNr), out newKtoNr) && newKtoNr >= 0 ? newKtoNr : 0;
            newKtoNr = 0;
            pgSubkonto = pgSachkonten.FindKontoById(pgKonto.CurrentDaten.EbKontoId);
            konto.EbKonto = pgSubkonto != null && ulong.TryParse(pgSubkonto.GetKontonummer(kontenplanNr), out newKtoNr) && newKtoNr >= 0 ? newKtoNr : 0;
            newKtoNr = 0;
            pgSubkonto = pgSachkonten.FindKontoById(pgKonto.CurrentDaten.KontoAutoUmbId);
            konto.KontoAutoUmb = pgSubkonto != null && ulong.TryParse(pgSubkonto.GetKontonummer(kontenplanNr), out newKtoNr) && newKtoNr >= 0 ? newKtoNr : 0;
            newKtoNr = 0;
            pgSubkonto = pgSachkonten.FindKontoById(pgKonto.CurrentDaten.KontoLfdAfAId);
            konto.KontolfdAfa = pgSubkonto != null && ulong.TryParse(pgSubkonto.GetKontonummer(kontenplanNr), out newKtoNr) && newKtoNr >= 0 ? newKtoNr : 0;
            newKtoNr = 0;
            pgSubkonto = pgSachkonten.FindKontoById(pgKonto.CurrentDaten.KontoSonderAfAId);
            konto.KontoSonderAfa = pgSubkonto != null && ulong.TryParse(pgSubkonto.GetKontonummer(kontenplanNr), out newKtoNr) && newKtoNr >= 0 ? newKtoNr : 0;
            newKtoNr = 0;
            pgSubkonto = pgSachkonten.FindKontoById(pgKonto.CurrentDaten.KontoFoerdermittelId);
            konto.KontoFoerdermittel = pgSubkonto != null && ulong.TryParse(pgSubkonto.GetKontonummer(kontenplanNr), out newKtoNr) && newKtoNr >= 0 ? newKtoNr : 0;
            newKtoNr = 0;
            pgSubkonto = pgSachkonten.FindKontoById(pgKonto.CurrentDaten.InterimskontoId);
            konto.Interimskonto = pgSubkonto != null && ulong.TryParse(pgSubkonto.GetKontonummer(kontenplanNr), out newKtoNr) && newKtoNr >= 0 ? newKtoNr : 0;

            // Davon positions are loaded on demand through SachkontenManager for this one
            // Sachkonto, so the loop below sees the full list.
            if (!pgKonto.CurrentDaten.DavonPositionenLoaded)
            {
                mp.GetManager<SachkontenManager>().LoadSachkontodatenDavonPositionen(new[] { pgKonto });
            }

            // Starts from an empty string. Each DavonNr is then appended after Strings.AppendText
            // has handled the ";" separator. With no positions the result stays empty.
            konto.DavonPositionen = string.Empty;
            foreach (Vallalia.Rechnungswesen.DavonPositionen davonPosition in pgKonto.CurrentDaten.DavonPositionen)
            {
                konto.DavonPositionen = Strings.AppendText(konto.DavonPositionen, ";") + davonPosition.DavonNr;
            }

            // A positive id means a tax key is assigned. If it is not loaded yet, it is fetched
            // from SteuerschluesselManager.
            if (pgKonto.CurrentDaten.SteuerschluesselId > 0)
            {
                if (pgKonto.CurrentDaten.Steuerschluessel == null)
                {
                    // The Changed flag is saved and restored around the load. Otherwise attaching
                    // the tax key would mark the source record as edited when nothing was changed.
                    bool oldChanged = pgKonto.CurrentDaten.Changed;
                    pgKonto.CurrentDaten.Steuerschluessel = mp.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(pgKonto.CurrentDaten.SteuerschluesselId);
                    pgKonto.CurrentDaten.Changed = oldChanged;
                }

                // Stays unset if the load returned null. In that case StSchlNrOrg keeps the value
                // the new Konto started with.
                if (pgKonto.CurrentDaten.Steuerschluessel != null)
                {
                    konto.StSchlNrOrg = (uint)pgKonto.CurrentDaten.Steuerschluessel.Nummer;
                }
            }

            return konto;
        }

        /// <summary>
        /// Stores a Konto in the client's Sachkonten table. It first tries an UPDATE by
        /// Kontonummer, and only if that reports 0 affected rows does it INSERT a new row with the
        /// same values. Before any database work it throws if the drive is empty, if mandRew or
        /// konto is null, or if the account number is 0.
        /// </summary>
        public static void SaveKontoMandant(string laufwerk, VallaliaDbConnection mandRew, Konto konto)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }

            if (mandRew == null)
            {
                throw new ArgumentNullException("mandRew");
            }

            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }

            if (konto.Nummer == 0)
            {
                throw new ArgumentException("Ungültige Nummer beim Konto gesetzt.", "konto");
            }

            // "kb" is stored as the account type when the Konto has no KontoArt.
            string strKontenart = konto.KontoArt != null ? konto.KontoArt.Name : "kb";
            string strKontenklasse = KontenConverter.ConvertFromKontenklasse(konto.Kontenklasse);
            // Both asset-value settings are turned into their stored integer form by
            // KontenConverter.
            int gegenstandswert43 = KontenConverter.ConvertFromGegenstandswert(konto.Gegenstandswert43);
            int gegenstandswert = KontenConverter.ConvertFromGegenstandswert(konto.Gegenstandswert);
            // A missing assignment is stored as an empty string, not as NULL.
            string strKontoZuOrg = konto.KontoZuordnungOrg != null ? konto.KontoZuordnungOrg.Kuerzel : string.Empty;
            string strKontoZuOrg43 = konto.KontoZuordnungOrg43 != null ? konto.KontoZuordnungOrg43.Kuerzel : string.Empty;

            // Converts the tax area into the text that FillKonto reads back through
            // StringToSteuerBereichPg.
            string kontoBereich = SteuerBereichKonverter.SteuerBereichToStringPg(konto.Steuerbereich);
            // The values are passed in the order of the placeholders: Kontonummer comes last here,
            // for the WHERE clause, but first in the INSERT below. Aenderung is set to Now() by
            // the database. Linked account numbers are cast from ulong to long before they are
            // sent.
            if (VallaliaDataConnector.ExecuteNonQuery(mandRew,
                                                "UPDATE sachkonten " +
                                                " SET BeginnKonto = @BeginnKonto, EndeKonto = @EndeKonto, Buchungssperre = @Buchungssperre, Kontenart = @Kontenart, Oposfreigabe = @Oposfreigabe, Info = @Info, Kontenklasse = @Kontenklasse, Gegenstandswert43 = @Gegenstandswert43, Gegenstandswert = @Gegenstandswert, " +
                                                "     Kontobezeichnungfibu = @Kontobezeichnungfibu, Kontobezeichnungbilanz = @Kontobezeichnungbilanz, Fremdbezeichnungfibu = @Fremdbezeichnungfibu, UnterKontoVon = @UnterKontoVon, Konsolidierungskonto = @Konsolidierungskonto, " +
                                                "     Kontenzuordnung = @Kontenzuordnung, Kontenzuordnung43 = @Kontenzuordnung43, Jahreswechsel = @Jahreswechsel, KontoEbWert = @KontoEbWert, Privatkonto = @Privatkonto, DavonPositionen = @DavonPositionen, " +
                                                "     steuerschluessel = @steuerschluessel, steuerbereich = @steuerbereich, KontoAutomatischeUmbuchung = @KontoAutomatischeUmbuchung, Aenderung = Now(), KontolfdAfa = @KontolfdAfa, KontoSonderAfa = @KontoSonderAfa, KontoFoerdermittel = @KontoFoerdermittel, Interimskonto = @Interimskonto " +
                                                " WHERE Kontonummer = @Kontonummer",
                                                konto.BeginnKonto,
                                                konto.EndeKonto,
                                                konto.Buchungssperre,
                                                strKontenart,
                                                konto.OposFreigabe,
                                                konto.Konteninfo,
                                                strKontenklasse,
                                                gegenstandswert43,
                                                gegenstandswert,
                                                konto.BezeichnungFibu,
                                                konto.BezeichnungBilanz,
                                                konto.FremdBezeichnungFibu,
                                                (long)konto.UnterkontoVon,
                                                (long)konto.KonsoKonto,
                                                strKontoZuOrg,
                                                strKontoZuOrg43,
                                                konto.Jahreswechsel,
                                                (long)konto.EbKonto,
                                                konto.Privatkonto,
                                                konto.DavonPositionen,
                                                konto.StSchlNrOrg,
                                                kontoBereich,
                                                (long)konto.KontoAutoUmb,
                                                (long)konto.KontolfdAfa,
                                                (long)konto.KontoSonderAfa,
                                                (long)konto.KontoFoerdermittel,
                                                (long)konto.Interimskonto,
                                                (long)konto.Nummer) == 0)
            {
                // Reached only when no row with this number exists. ErstAnlage is set to Now(),
                // and every other column gets the same value the UPDATE would have written.
                VallaliaDataConnector.ExecuteNonQuery(mandRew,
                                                "INSERT INTO sachkonten " +
                                                "(Kontonummer, BeginnKonto, EndeKonto, Buchungssperre, Kontenart, Oposfreigabe, Info, Kontenklasse, Gegenstandswert43, Gegenstandswert, Kontobezeichnungfibu, Kontobezeichnungbilanz, Fremdbezeichnungfibu, UnterKontoVon, Konsolidierungskonto, Kontenzuordnung, Kontenzuordnung43, Jahreswechsel, KontoEbWert, Privatkonto, DavonPositionen, steuerschluessel, steuerbereich, KontoAutomatischeUmbuchung, ErstAnlage, KontolfdAfa, KontoSonderAfa, KontoFoerdermittel, Interimskonto) " +
                                                "VALUES(@Kontonummer,@BeginnKonto,@EndeKonto,@Buchungssperre,@Kontenart,@Oposfreigabe,@Info,@Kontenklasse,@Gegenstandswert43,@Gegenstandswert,@Kontobezeichnungfibu,@Kontobezeichnungbilanz,@Fremdbezeichnungfibu,@UnterKontoVon,@Konsolidierungskonto,@Kontenzuordnung,@Kontenzuordnung43,@Jahreswechsel,@KontoEbWert,@Privatkonto,@DavonPositionen,@steuerschluessel,@steuerbereich,@KontoAutomatischeUmbuchung,Now(),@KontolfdAfa,@KontoSonderAfa,@KontoFoerdermittel,@Interimskonto) ",
                                                (long)konto.Nummer,
                                                konto.BeginnKonto,
                                                konto.EndeKonto,
                                                konto.Buchungssperre,
                                                strKontenart,
                                                konto.OposFreigabe,
                                                konto.Konteninfo,
                                                strKontenklasse,
                                                gegenstandswert43,
                                                gegenstandswert,
                                                konto.BezeichnungFibu,
                                                konto.BezeichnungBilanz,
                                                konto.FremdBezeichnungFibu,
                                                (long)konto.UnterkontoVon,
                                                (long)konto.KonsoKonto,
                                                strKontoZuOrg,
                                                strKontoZuOrg43,
                                                konto.Jahreswechsel,
                                                (long)konto.EbKonto,
                                                konto.Privatkonto,
                                                konto.DavonPositionen,
                                                konto.StSchlNrOrg,
                                                kontoBereich,
                                                (long)konto.KontoAutoUmb,
                                                (long)konto.KontolfdAfa,
                                                (long)konto.KontoSonderAfa,
                                                (long)konto.KontoFoerdermittel,
                                                (long)konto.Interimskonto);
            }
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static bool CopyArchivSachkontoToMandant(ulong archivKontonummer, ulong mandantenKontonummer, uint mandantennummer, uint kontenplan)
        {
            // Obsolete forwarder. It uses the configured central drive and an empty name, so the
            // archive name is kept.
            return CopyArchivSachkontoToMandant(Config.Winmenue.ZentralesLaufwerk, archivKontonummer, mandantenKontonummer, mandantennummer, kontenplan, "");
        }

        /// <summary>
        /// Opens the client's Rewe database for writing and the Archiv database for reading. The
        /// copy keeps the archive's FIBU name because an empty name is passed.
        /// </summary>
        public static bool CopyArchivSachkontoToMandant(string laufwerk, ulong archivKontonummer, ulong mandantenKontonummer, uint mandantennummer, uint kontenplan)
        {
            using (VallaliaDbConnection conMandWrite = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rewe, mandantennummer, false))
            using (VallaliaDbConnection conRewRead = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Archiv, 0, true))
            return CopyArchivSachkontoToMandant(laufwerk, conMandWrite, conRewRead, archivKontonummer, mandantenKontonummer, kontenplan, "");
        }

        /// <summary>
        /// Like the previous overload, but a non-empty mandantenkontenbezeichnung replaces the
        /// archive row's KontobezeichnungFibu in the copy.
        /// </summary>
        public static bool CopyArchivSachkontoToMandant(string laufwerk, ulong archivKontonummer, ulong mandantenKontonummer, uint mandantennummer, uint kontenplan, string mandantenkontenbezeichnung)
        {
            using (VallaliaDbConnection conMandWrite = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rewe, mandantennummer, false))
            using (VallaliaDbConnection conRewRead = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Archiv, 0, true))
            return CopyArchivSachkontoToMandant(laufwerk, conMandWrite, conRewRead, archivKontonummer, mandantenKontonummer, kontenplan, mandantenkontenbezeichnung);
        }

        /// <summary>
        /// Copies the archive row for archivKontonummer in chart kontenplan into the client's
        /// Sachkonten under mandantenKontonummer. It returns true only after a commit. It returns
        /// false without writing when the target number already exists as a Sachkonto, debtor or
        /// creditor, or when the archive has no such row.
        /// </summary>
        public static bool CopyArchivSachkontoToMandant(string laufwerk, VallaliaDbConnection conMandWrite, VallaliaDbConnection conRewRead, ulong archivKontonummer, ulong mandantenKontonummer, uint kontenplan, string mandantenkontenbezeichnung)
        {
            if (!IstKontoInMandant(conMandWrite, mandantenKontonummer))
            {
                string sqlStatementArchiv = "SELECT * FROM Archivkontenplaene WHERE Kontenplan=@Ktpl AND Kontonummer=@KtoNr";
                string sqlStatementMandant = "SELECT * FROM Sachkonten WHERE Kontonummer=@KtoNr";

                // The transaction is opened on the write connection only; the archive is read
                // outside it. If anything below throws before Commit, disposing the transaction
                // rolls back the uncommitted insert.
                using (DbTransaction dbTrans = conMandWrite.BeginTransaction(IsolationLevel.ReadUncommitted))
                {
                    // The chart number and the account number (as a double) become the two
                    // parameters of the archive query.
                    using (DbCommand cmdArchiv = VallaliaConnection.CreateCommand(conRewRead, sqlStatementArchiv, kontenplan, (double)archivKontonummer))
                    {
                        using (DbDataAdapter daArchiv = VallaliaConnection.GetDataAdapter(cmdArchiv.Connection))
                        {
                            using (DataSet dsArchiv = new DataSet())
                            {
                                daArchiv.SelectCommand = cmdArchiv;
                                daArchiv.Fill(dsArchiv);
                                // Only the first archive row is copied, even if the query returns
                                // more than one.
                                if (dsArchiv.Tables[0].Rows.Count > 0)
                                {
                                    // This selects the target number, which IstKontoInMandant has
                                    // just shown to be absent. The filled table therefore has the
                                    // Sachkonten schema but no rows, and it serves as the template
                                    // for the new row.
                                    using (DbCommand cmdMandant = VallaliaConnection.CreateCommand(conMandWrite, sqlStatementMandant, (double)mandantenKontonummer))
                                    {
                                        using (DbCommandBuilder cmdBldMandant = VallaliaConnection.GetCommandBuilder(conMandWrite))
                                        {
                                            // The select command must join the open transaction,
                                            // so that the command builder's INSERT runs inside it.
                                            cmdMandant.Transaction = dbTrans;
                                            // Square-bracket quoting for the generated INSERT, so
                                            // that column names are quoted in the SQL it builds.
                                            cmdBldMandant.QuotePrefix = "[";
                                            cmdBldMandant.QuoteSuffix = "]";
                                            using (DbDataAdapter daMandant = VallaliaConnection.GetDataAdapter(cmdMandant.Connection))
                                            {
                                                using (DataSet dsMandant = new DataSet())
                                                {
                                                    daMandant.SelectCommand = cmdMandant;
                                                    daMandant.Fill(dsMandant);
                                                    DataRow drArchiv = dsArchiv.Tables[0].Rows[0];
                                                    DataRow drMandant = dsMandant.Tables[0].NewRow();
                                                    // Copies each archive column into the same-named
                                                    // client column. Kontenplan exists only in the
                                                    // archive and is skipped. Every other archive column
                                                    // must also exist in Sachkonten, or the DataRow
                                                    // indexer throws.
                                                    foreach (DataColumn dcArchiv in dsArchiv.Tables[0].Columns)
                                                    {
                                                        if (string.Compare(dcArchiv.ColumnName, "Kontenplan", true) != 0)
                                                        {
                                                            if (string.Compare(dcArchiv.ColumnName, "Kontonummer", true) == 0)
                                                            {
                                                                // The stored number is replaced by the target
                                                                // number, as a double like the other Kontonummer
                                                                // values.
                                                                drMandant[dcArchiv.ColumnName] = (double)mandantenKontonummer;
                                                            }
                                                            else if (string.Compare(dcArchiv.ColumnName, "KontobezeichnungFibu", true) == 0 && !string.IsNullOrEmpty(mandantenkontenbezeichnung))
                                                            {
                                                                drMandant[dcArchiv.ColumnName] = mandantenkontenbezeichnung;
                                                            }
                                                            else
                                                            {
                                                                drMandant[dcArchiv.ColumnName] = drArchiv[dcArchiv.ColumnName];
                                                            }
                                                        }
                                                    }

                                                    dsMandant.Tables[0].Rows.Add(drMandant);
                                                    // Attaching the builder to the adapter lets Update
                                                    // generate the INSERT for the added row.
                                                    cmdBldMandant.DataAdapter = daMandant;
                                                    daMandant.Update(dsMandant);
                                                    dbTrans.Commit();
                                                    return true;
                                                }
                                            } // using DbDataAdapter
                                        } // using DbCommandBuilder
                                    } // using DbCommand
                                }
                                else
                                {
                                    return false;
                                }
                            } // using DataSet
                        } // using DbDataAdapter
                    } // using DbCommand
                } // DbTransaction
            }

            return false;
        }

        #region Povate Methods

        /// <summary>
        /// Builds one Konto from the current reader row. Positions 0 to 35 must follow the column
        /// order of GetSqlFields; the later columns are read by name. Any exception is written to
        /// the console and rethrown, so the caller's read loop stops at the row that failed.
        /// </summary>
        private static Konto FillKonto(DbDataReader dbReader, Steuerschluessels stSch)
        {
            Konto konto;
            try
            {
                // Kontonummer is read as a double and cast to ulong.
                konto = new Konto((ulong)dbReader.GetDouble(0));
                if (!dbReader.IsDBNull(1))
                {
                    konto.UnterkontoVon = (ulong)dbReader.GetInt32(1);
                }
                else
                {
                    konto.UnterkontoVon = 0;
                }

                if (!dbReader.IsDBNull(2))
                {
                    konto.BezeichnungFibu = dbReader.GetString(2);
                }
                else
                {
                    // A NULL FIBU name becomes "[unbekannt]" so that lists always have a label. A
                    // NULL Bilanz name is simply left unset.
                    konto.BezeichnungFibu = "[unbekannt]";
                }

                if (!dbReader.IsDBNull(3))
                {
                    konto.BezeichnungBilanz = dbReader.GetString(3);
                }

                string funktion = null;
                if (!dbReader.IsDBNull(4))
                {
                    funktion = dbReader.GetString(4);
                }

                KontoArt kontoArt;
                // An unknown or NULL Kontenart falls back to KontoArt.Default.
                if (!KontoArt.TryGetKontoArt(funktion, out kontoArt))
                {
                    kontoArt = KontoArt.Default;
                }

                konto.KontoArt = kontoArt;
                string kontoZuOrdkuerzel = null;
                if (!dbReader.IsDBNull(5))
                {
                    kontoZuOrdkuerzel = dbReader.GetString(5);
                }

                // Position 5 holds Kontenzuordnung, or Kontenzuordnung43 when GetSqlFields(true)
                // was used. The same property is filled from whichever of the two was selected.
                konto.KontoZuordnung = KontoZuordnung.FromKuerzel(kontoZuOrdkuerzel);
                string davonPos = null;
                if (!dbReader.IsDBNull(6))
                {
                    davonPos = dbReader.GetString(6);
                }

                konto.DavonPositionen = davonPos;
                // Position 7 is the Steuerbereich column. The same text is read twice: here it is
                // parsed as a SteuerschluesselArt, and below it is converted to a Steuerbereich.
                // If the text is NULL or does not parse, the tax type is Undefiniert.
                if (!dbReader.IsDBNull(7))
                {
                    SteuerschluesselArt steuerArt;
                    if (SteuerschluesselArt.TryGetSteuerArt(dbReader.GetString(7), out steuerArt))
                    {
                        konto.SteuerArt = steuerArt.Enum;
                    }
                    else
                    {
                        konto.SteuerArt = SteuerschluesselSteuerart.Undefiniert;
                    }
                }
                else
                {
                    konto.SteuerArt = SteuerschluesselSteuerart.Undefiniert;
                }

                konto.Steuerbereich = SteuerBereichKonverter.StringToSteuerBereichPg(VallaliaSQLValues.GetString(dbReader, 7));
                // The key number is always kept in StSchlNrOrg. A StSchl object is looked up only
                // when a tax-key set was supplied and the number is neither 0 nor 99.
                konto.StSchlNrOrg = VallaliaSQLValues.GetUInt(dbReader, 8);
                if (stSch != null)
                {
                    if (konto.StSchlNrOrg != 0 && konto.StSchlNrOrg != 99)
                    {
                        konto.StSchl = stSch.GetSteuerschluessel(konto.StSchlNrOrg);
                    }
                    else
                    {
                        konto.StSchl = null;
                    }
                }
                else
                {
                    konto.StSchl = null;
                }

                konto.Suchname = VallaliaSQLValues.GetString(dbReader, 9);
                konto.Selektion = VallaliaSQLValues.GetString(dbReader, 10);
                if (!dbReader.IsDBNull(11))
                {
                    konto.FremdBezeichnungFibu = dbReader.GetString(11);
                }

                if (!dbReader.IsDBNull(12))
                {
                    konto.FremdBezeichnungBilanz = dbReader.GetString(12);
                }

                if (!dbReader.IsDBNull(13))
                {
                    konto.ZusatzText = dbReader.GetString(13);
                }

                konto.OposFreigabe = VallaliaSQLValues.GetBoolean(dbReader, 14);
                konto.StammkostenStelle = VallaliaSQLValues.GetDouble(dbReader, 15);
                konto.StammkostenTraeger = VallaliaSQLValues.GetDouble(dbReader, 16);
                // From here on, the VallaliaSQLValues helpers read positions 17 to 35 and the
                // named columns.
                konto.KontolfdAfa = VallaliaSQLValues.GetULong(dbReader, 17);
                konto.KontoSonderAfa = VallaliaSQLValues.GetULong(dbReader, 18);
                konto.TextbausteinId = VallaliaSQLValues.GetLong(dbReader, 19);
                konto.BeginnKonto = VallaliaSQLValues.GetDateTime(dbReader, 20);
                konto.EndeKonto = VallaliaSQLValues.GetDateTime(dbReader, 21);
                konto.Buchungssperre = VallaliaSQLValues.GetBoolean(dbReader, 22);
                konto.Konteninfo = VallaliaSQLValues.GetString(dbReader, 23);
                konto.Kontenklasse = KontenConverter.ConvertToKontenklasse(VallaliaSQLValues.GetString(dbReader, 24));
                konto.Gegenstandswert43 = KontenConverter.ConvertToGegenstandswert(VallaliaSQLValues.GetInt(dbReader, 25));
                konto.Gegenstandswert = KontenConverter.ConvertToGegenstandswert(VallaliaSQLValues.GetInt(dbReader, 26));
                konto.KontoZuordnungOrg = KontoZuordnung.FromKuerzel(VallaliaSQLValues.GetString(dbReader, 27));
                konto.KontoZuordnungOrg43 = KontoZuordnung.FromKuerzel(VallaliaSQLValues.GetString(dbReader, 28));
                konto.Jahreswechsel = VallaliaSQLValues.GetBoolean(dbReader, 29);
                konto.Privatkonto = VallaliaSQLValues.GetBoolean(dbReader, 30);
                konto.KonsoKonto = VallaliaSQLValues.GetULong(dbReader, 31);
                konto.EbKonto = VallaliaSQLValues.GetULong(dbReader, 32);
                konto.KontoAutoUmb = VallaliaSQLValues.GetULong(dbReader, 33);
                konto.KontoFoerdermittel = VallaliaSQLValues.GetULong(dbReader, 34);
                konto.Interimskonto = VallaliaSQLValues.GetULong(dbReader, 35);
                // Read by column name, so these columns must stay in the select list. Their place
                // in the list does not matter.
                konto.Abstimmen = VallaliaSQLValues.GetBoolean(dbReader, "abstimmen");

                konto.Verdichtung = VallaliaSQLValues.GetString(dbReader, "Verdichtung");
                konto.Verdichtungskonto = VallaliaSQLValues.GetULong(dbReader, "Verdichtungskonto");

                // Only one transfer account is set. The first non-zero of Netto, Vorsteuer and
                // Brutto wins, and the percentage is taken from the matching column. For example,
                // Netto 0 and Vorsteuer 1576 give the Vorsteuer type with
                // VorsteuerUmbuchungProzent. If all three are 0, the Umb fields are not set.
                ulong ktoNummer = VallaliaSQLValues.GetULong(dbReader, "KontoNettoUmbuchung");
                if (ktoNummer > 0)
                {
                    konto.UmbKonto = ktoNummer;
                    konto.UmbKontoTyp = SachkontoUmbKontotyp.Netto;
                    konto.UmbKontoProzent = VallaliaSQLValues.GetDecimal(dbReader, "NettoUmbuchungProzent");
                }
                else if ((ktoNummer = VallaliaSQLValues.GetULong(dbReader, "KontoVorsteuerUmbuchung")) > 0)
                {
                    konto.UmbKonto = ktoNummer;
                    konto.UmbKontoTyp = SachkontoUmbKontotyp.Vorsteuer;
                    konto.UmbKontoProzent = VallaliaSQLValues.GetDecimal(dbReader, "VorsteuerUmbuchungProzent");
                }
                else if ((ktoNummer = VallaliaSQLValues.GetULong(dbReader, "KontoBruttoUmbuchung")) > 0)
                {
                    konto.UmbKonto = ktoNummer;
                    konto.UmbKontoTyp = SachkontoUmbKontotyp.Brutto;
                    konto.UmbKontoProzent = VallaliaSQLValues.GetDecimal(dbReader, "BruttoUmbuchungProzent");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("KontenManager.fillKonto: " + ex.Message);
                throw;
            }

            return konto;
        }

        /// <summary>
        /// The two column lists differ only at position 5. True selects Kontenzuordnung43 there and
        /// false selects Kontenzuordnung. The list order is what FillKonto depends on, so a column
        /// added or moved in one list must be matched in the others and in FillKonto.
        /// </summary>
        private static string GetSqlFields(bool bKontozuordnung43)
        {
            string sqlFields;
            if (bKontozuordnung43)
            {
                sqlFields = " Kontonummer, UnterkontoVon, KontobezeichnungFibu, KontobezeichnungBilanz, Kontenart, Kontenzuordnung43, DavonPositionen,Steuerbereich,Steuerschluessel,Suchname,Selektion,FremdbezeichnungFibu,FremdbezeichnungBilanz,Zusatztext,Oposfreigabe,Stammkostenstelle,Stammkostentraeger,KontolfdAfa,KontoSonderAfa,Textbaustein, beginnkonto, endekonto, buchungssperre, info, kontenklasse, Gegenstandswert43, Gegenstandswert, kontenzuordnung, kontenzuordnung43, jahreswechsel, privatkonto, konsolidierungskonto, kontoebwert, KontoAutomatischeUmbuchung, KontoFoerdermittel, Interimskonto,  KontoNettoUmbuchung, NettoUmbuchungProzent, KontoVorsteuerUmbuchung, VorsteuerUmbuchungProzent, KontoBruttoUmbuchung, BruttoUmbuchungProzent, abstimmen, Verdichtung, Verdichtungskonto ";
            }
            else
            {
                sqlFields = " Kontonummer, UnterkontoVon, KontobezeichnungFibu, KontobezeichnungBilanz, Kontenart, Kontenzuordnung, DavonPositionen,Steuerbereich,Steuerschluessel,Suchname,Selektion,FremdbezeichnungFibu,FremdbezeichnungBilanz,Zusatztext,Oposfreigabe,Stammkostenstelle,Stammkostentraeger,KontolfdAfa,KontoSonderAfa,Textbaustein, beginnkonto, endekonto, buchungssperre, info, kontenklasse, Gegenstandswert43, Gegenstandswert, kontenzuordnung, kontenzuordnung43, jahreswechsel, privatkonto, konsolidierungskonto, kontoebwert, KontoAutomatischeUmbuchung, KontoFoerdermittel, Interimskonto,  KontoNettoUmbuchung, NettoUmbuchungProzent, KontoVorsteuerUmbuchung, VorsteuerUmbuchungProzent, KontoBruttoUmbuchung, BruttoUmbuchungProzent, abstimmen, Verdichtung, Verdichtungskonto ";
            }

            return sqlFields;
        }

        /// <summary>
        /// Same list as GetSqlFields(false). This is the default for every query that does not
        /// switch to Kontenzuordnung43.
        /// </summary>
        private static string GetSqlFields()
        {
            return " Kontonummer, UnterkontoVon, KontobezeichnungFibu, KontobezeichnungBilanz, Kontenart, Kontenzuordnung, DavonPositionen,Steuerbereich,Steuerschluessel,Suchname,Selektion,FremdbezeichnungFibu,FremdbezeichnungBilanz,Zusatztext,Oposfreigabe,Stammkostenstelle,Stammkostentraeger,KontolfdAfa,KontoSonderAfa,Textbaustein, beginnkonto, endekonto, buchungssperre, info, kontenklasse, Gegenstandswert43, Gegenstandswert, kontenzuordnung, kontenzuordnung43, jahreswechsel, privatkonto, konsolidierungskonto, kontoebwert, KontoAutomatischeUmbuchung, KontoFoerdermittel, Interimskonto,  KontoNettoUmbuchung, NettoUmbuchungProzent, KontoVorsteuerUmbuchung, VorsteuerUmbuchungProzent, KontoBruttoUmbuchung, BruttoUmbuchungProzent, abstimmen, Verdichtung, Verdichtungskonto ";
        }

        #endregion
    }
}
