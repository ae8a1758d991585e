using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Threading;
using MySql.Data.MySqlClient;
using Npgsql;

namespace Vallalia.Data
{
    /// <summary>
    /// Allgemeine Methoden für Datenbanken
    /// </summary>
    public static class VallaliaDbUtils
    {
        /// <summary>
        /// Seeded from the tick count on first use and then only ever incremented, so names stay
        /// distinct across calls within one process.
        /// </summary>
        private static volatile int lastParamCounter;

        /// <summary>
        /// Erzeugt ein Mehrfachargument für das übergebene Objektarray.
        /// </summary>
        [Obsolete("JoinCollection ist bei vielen Parameter besser."), EditorBrowsable(EditorBrowsableState.Never)]
        public static string CreateParamStringForArray(object[] parameters)
        {
            // Only the array length matters here, so the element values are never read.
            return CreateParamString(parameters.Length);
        }

        /// <summary>
        /// Erzeugt ein Mehrfachargument für SQL-Server.
        /// </summary>
        /// <param name="parameterCount">Anzahl der Argumente.</param>
        [Obsolete("JoinCollection ist bei vielen Parameter besser."), EditorBrowsable(EditorBrowsableState.Never)]
        public static string CreateParamString(int parameterCount)
        {
            string[] retval = new string[parameterCount];
            if (lastParamCounter == 0) {
                // Math.Abs keeps the seed non-negative, so names look like "@param123" and never
                // "@param-123".
                Interlocked.CompareExchange(ref lastParamCounter, Math.Abs(Environment.TickCount), 0);
            }
            // The prefix increment means the seeded value itself is never used. With the counter
            // at 100 and a count of 3, the result is "(@param101,@param102,@param103)". A count of
            // 0 yields "()".
            for (int i = 0; i < retval.Length; i++) {
                retval[i] = "@param" + (Interlocked.Increment(ref lastParamCounter) & int.MaxValue);
            }
            return "(" + string.Join(",", retval) + ")";
        }

        /// <summary>
        /// Stellt fest, ob eine Datenbanktabelle vorhanden ist.
        /// </summary>
        /// <param name="con">Die zu prüfende Datenbankverbindung. Sie muss geöffnet sein.</param>
        /// <param name="Tablename">Der Tabellenname.</param>
        /// <exception cref="ArgumentNullException"> Es wurde keine Datenbankverbindung uebergeben.</exception>
        [Obsolete("IsTableInDatabase(VallaliaDbConnection,string) verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsTableInDatabase(DbConnection con, string Tablename)
        {
            // The connection is opened if needed and left open. The caller keeps ownership and
            // must close it.
            if (con == null)
                throw new ArgumentNullException("con");
            if (con.State != ConnectionState.Open)
                con.Open();

            // Alle Tabellen auslesen 
            DataTable Tabellen = con.GetSchema("Tables", new string[] { null, null, Tablename, null }); 

            // Restriction order is catalog, schema, table, table type, so only the name is
            // filtered. It counts as present only when exactly one row matches, so the same name
            // in two schemas reports false.
            if (Tabellen.Rows.Count == 1) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gibt den Datumswert für die SQL-Abfrage erfoderlich formtiert zurück.
        /// </summary>
        /// <param name="dt">Das zu formatierende Datum.</param>
        [Obsolete("DateToSQL(DateTime, ServerTypes) verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static string DateToSQL(DateTime dt)
        {
            // Access literal in US order, date only, e.g. "#3/7/2011#". The escaped slashes stay
            // literal regardless of the current culture's date separator.
            return dt.ToString("#M\\/d\\/yyyy#");
        }

        /// <summary>
        /// Bereitet einen String für die direkte Zuweisung bei einem Vergleich vor.
        /// </summary>
        /// <param name="param">Die zu formatierenden Text.</param>
        /// <param name="addQuotes">Gibt an, ob das Ergebnis mit doppelten Anführungszeichen eingeschlossen werden soll. </param>
        [Obsolete("Überladung mit ServerTypes verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static string StringToSQL(string param, bool addQuotes)
        {
            // Forwards with lowerCase false and Access as the target. The private overload takes
            // serverType second, so watch argument order between overloads.
            return StringToSQL(param, addQuotes, false, ServerTypes.Access);
        }

        /// <summary>
        /// Bereitet einen String für die direkte Zuweisung bei einem Vergleich vor.
        /// </summary>
        /// <param name="param">Die zu formatierenden Text.</param>
        /// <param name="addQuotes">Gibt an, ob das Ergebnis mit doppelten Anführungszeichen eingeschlossen werden soll. </param>
        /// <param name="lowerCase">Gibt an, ob die Kleintschreibung oder Nichtunterscheidung von Groß- und Kleinschreibung unterstützt werden soll.</param>
        [Obsolete("Überladung mit ServerTypes verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static string StringToSQL(string param, bool addQuotes, bool lowerCase)
        {
            return StringToSQL(param, addQuotes, lowerCase, ServerTypes.Access);
        }

        /// <summary>
        /// Stellt fest wieviele Datensätze in der Tabelle vorhanden sind.
        /// </summary>
        /// <param name="con">Die zu befragende Verbindung.</param>
        /// <param name="Tablename">Der Tabellenname.</param>
        [Obsolete("RecordCount(VallaliaDbConnection, string) verwenden.", true), CLSCompliant(false), EditorBrowsable(EditorBrowsableState.Never)]
        public static uint RecordCount(DbConnection con, string Tablename)
        {
            if (con == null)
                throw new ArgumentNullException("con");
            if (con.State != ConnectionState.Open)
                con.Open();

            if (IsTableInDatabase(con, Tablename)) {
                // The table name is concatenated as-is, so it must be a valid identifier for the
                // target server.
                using (DbDataReader DR = VallaliaDataConnector.ExecuteReader(con, CommandBehavior.SingleRow, "SELECT COUNT(*) FROM " + Tablename)) {
                    if (DR.Read()) {
                        // Null-safe only if GetUInt handles DBNull. COUNT(*) itself always yields
                        // a row with a value.
                        return VallaliaSQLValues.GetUInt(DR, 0);
                    }
                }
            }
            // Also returned when the table does not exist, so 0 cannot tell "empty" from
            // "missing".
            return 0;
        }

        /// <summary>
        /// Überprüft das Vorhandensein einer Datenbank.
        /// </summary>
        /// <param name="dbTyp">Der Datenbanktyp.</param>
        /// <param name="mandantenVorgangsnummer">Die Mandantenummer oder Vorgangsnummer.</param>
        [Obsolete("Überladung mit Laufwerk verwenden.", true), CLSCompliant(false), EditorBrowsable(EditorBrowsableState.Never)]
        public static bool DatabaseExists(VallaliaDbTypEnum dbTyp, uint mandantenVorgangsnummer)
        {
            String laufwerk = Vallalia.Config.Winmenue.ZentralesLaufwerk;
            // An empty central drive short-circuits to false without touching the file system.
            return laufwerk.Length > 0 && DatabaseExists(dbTyp, laufwerk, mandantenVorgangsnummer);
        }

        /// <summary>
        /// Legt die Datenbank an, wenn diese nicht vorhanden ist.
        /// </summary>
        /// <param name="dbTyp">Der Datenbanktyp.</param>
        /// <param name="mandantenVorgangsnummer">Die Mandantennummer oder Vorgangsnummer, die angelegt werden soll.</param>
        [Obsolete("Überladung mit Laufwerk verwenden.", true), CLSCompliant(false), EditorBrowsable(EditorBrowsableState.Never)]
        public static bool CreateDatabase(VallaliaDbTypEnum dbTyp, uint mandantenVorgangsnummer)
        {
            return CreateDatabase(dbTyp, Vallalia.Config.Winmenue.ZentralesLaufwerk, mandantenVorgangsnummer);
        }

        /// <summary>
        /// Erzeugt ein Mehrfachargument (VALUES) aus den übergebenen Elementen.
        /// </summary>
        /// <param name="items">Die Werte, mit denen das Mehfachargument initialisiert werden soll.</param>
        /// <exception cref="ArgumentNullException"> Items ist null.</exception>
        /// <exception cref="ArgumentException"> Items enthält keine Elemente.</exception>
        [Obsolete("Überladung mit ServerTypes verwenden, zumindest bei Strings wichtig.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static string JoinCollection(System.Collections.IEnumerable items)
        {
            // Comma is the default separator for IN lists and VALUES lists.
            return JoinCollection(items, ",");
        }

        /// <summary>
        /// Erzeugt ein Mehrfachargument (VALUES) aus den übergebenen Elementen.
        /// </summary>
        /// <param name="items">Die Werte, mit denen das Mehfachargument initialisiert werden soll.</param>
        /// <param name="separator">Das Trennzeichen, das zwischen den einzelnen Parametern eingefügt werden soll.</param>
        /// <exception cref="ArgumentNullException"> Items ist null.</exception>
        [Obsolete("Überladung mit ServerTypes verwenden, zumindest bei Strings wichtig.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static string JoinCollection(System.Collections.IEnumerable items, string separator)
        {
            // Access quoting is applied to string elements. Other element types are unaffected by
            // the server type.
            return JoinCollection(items, separator, ServerTypes.Access);
        }

        /// <summary>
        /// Stellt fest, ob eine Datenbanktabelle vorhanden ist.
        /// </summary>
        /// <param name="con">Die Benutzerverbindung.</param>
        /// <param name="tablename">Der Tabellenname.</param>
        public static bool IsTableInDatabase(VallaliaDbConnection con, string tablename)
        {
            if (con == null)
                throw new ArgumentNullException("con");

            // MySQL takes a separate path using SHOW TABLE STATUS with the name bound as a
            // parameter. A single row read means the table exists.
            if (con.ServerType == ServerTypes.MySQL) {
                using (DbDataReader r = VallaliaDataConnector.ExecuteReader(con, "SHOW TABLE STATUS LIKE @Name", tablename)) {
                    return r.Read();
                }
            } else {
                // Alle Tabellen auslesen
                using (DataTable Tabellen = con.GetSchema("Tables", new string[] { null, null, tablename, null })) {
                    // Exactly one match is required, as in the older overload.
                    return Tabellen.Rows.Count == 1;
                }
            }
        }

        /// <summary>
        /// Erzeugt einen Ausdruck, der den letzten Tag eines Monats für den übergebenen Wert ermittelt.
        /// </summary>
        public static string LastDateOfMonthPostgre(string columnOrParameter)
        {
            // Adds one month, then subtracts that result's day-of-month as an interval, which
            // lands on the last day of the original month. For a value on the 15th of a 30-day
            // month: adding a month gives the 15th of the next month, and subtracting 15 days
            // gives the 30th. The argument appears twice in the text, so it must be a column or
            // parameter valid in both places.
            return "((" + columnOrParameter + " + INTERVAL '1 MONTH') - (date_part('day', (" + columnOrParameter + " + INTERVAL '1 MONTH')) || ' DAY')::interval)";
        }

        /// <summary>
        /// Gibt den Datumswert für die SQL-Abfrage erfoderlich formtiert zurück.
        /// </summary>
        public static string DateToSQL(DateTime datum, ServerTypes serverType)
        {
            // Every branch formats with invariant literal separators (quoted ':' '/' '-'), so
            // output does not depend on the current culture. Seconds are kept, fractions are
            // dropped.
            switch (serverType) {
                // Access takes #MM/dd/yyyy HH:mm:ss# with month first.
                case ServerTypes.Access: return datum.ToString("#MM'/'dd'/'yyyy HH':'mm':'ss#");
                // MSSQL gets an ODBC timestamp escape, which is independent of the server's date
                // format setting.
                case ServerTypes.MSSQL: return "{ts '" + datum.ToString("yyyy'-'MM'-'dd HH':'mm':'ss") + "'}";
                case ServerTypes.MySQL: return "'" + datum.ToString("yyyy'-'MM'-'dd HH':'mm':'ss") + "'";
                // The explicit cast makes PostgreSQL treat the literal as timestamp instead of
                // unknown or text.
                case ServerTypes.PostgreSQL: return "'" + datum.ToString("yyyy'-'MM'-'dd HH':'mm':'ss") + "'::timestamp";
                // Known but unsupported types fail with ArgumentException. Undefined enum values
                // fail with InvalidEnumArgumentException.
                case ServerTypes.None:
                case ServerTypes.Firebird:
                    throw new ArgumentException(string.Format("Servertyp {0} nicht unterstützt.", serverType));
                default:
                    throw new InvalidEnumArgumentException("serverType", (int)serverType, typeof(ServerTypes));
            }
        }

        /// <summary>
        /// Bereitet einen String für die direkte Zuweisung bei einem Vergleich mit einem Vokommnissenal.
        /// </summary>
        /// <param name="param">Der zu vearbeitende Text.</param>
        /// <param name="serverType">Der Datenbanktyp für den Text vorbereitet werden soll.</param>
        public static string StringToSQL(string param, ServerTypes serverType)
        {
            // Always quotes, which is the only form allowed for PostgreSQL.
            return StringToSQL(param, serverType, true, false);
        }

        /// <summary>
        /// Bereitet einen String für die direkte Zuweisung bei einem Vergleich mit einem Vokommnissenal.
        /// </summary>
        /// <param name="param">Der zu vearbeitende Text.</param>
        /// <param name="serverType">Der Datenbanktyp für den Text vorbereitet werden soll.</param>
        /// <param name="lowerCase">Gibt an, ob die Kleintschreibung oder Nichtunterscheidung von Gro- und Kleinschreibung unterstützt werden soll. </param>
        public static string StringToSQL(string param, ServerTypes serverType, bool lowerCase)
        {
            return StringToSQL(param, serverType, true, lowerCase);
        }

        /// <summary>
        /// Bereitet einen String für die direkte Zuweisung bei einem Vergleich mit einem Vorkommnisfeld vor.
        /// </summary>
        /// <param name="param">Der zu verarbeitende Text.</param>
        /// <param name="addQuotes">Gibt an, ob das Ergebnis mit doppelten Anführungszeichen eingeschlossen werden soll.</param>
        /// <param name="serverType">Der Datenbanktyp, für den der Text vorbereitet werden soll.</param>
        /// <exception cref="NotSupportedException">Es wurde angefordert, Ausdrücke ohne Anführungszeichen für PostgreSQL zu verarbeiten.</exception>
        [Obsolete("NotSupportedException, wenn addQuotes false ist und serverType PostgreSQL ist. Für PostgreSQL LIKE-Abfragen siehe EscapeStringForPsqlLike(string).", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string StringToSQL(string param, bool addQuotes, ServerTypes serverType)
        {
            // The public four-argument overload below maps onto the private one with a different
            // parameter order.
            return StringToSQL(param, addQuotes, false, serverType);
        }

        /// <summary>
        /// Bereitet einen String für die direkte Zuweisung bei einem Vergleich mit einem Vorkommnisfeld vor.
        /// </summary>
        /// <param name="param">Der zu verarbeitende Text.</param>
        /// <param name="addQuotes">Gibt an, ob das Ergebnis mit doppelten Anführungszeichen eingeschlossen werden soll.</param>
        /// <param name="lowerCase">Gibt an, ob die Kleintschreibung oder Nichtunterscheidung von Groß- und Kleinschreibung unterstützt werden soll.</param>
        /// <param name="serverType">Der Datenbanktyp, für den der Text vorbereitet werden soll.</param>
        /// <exception cref="NotSupportedException">Es wurde angefordert, Ausdrücke ohne Anführungszeichen für PostgreSQL zu verarbeiten.</exception>
        [Obsolete("NotSupportedException, wenn addQuotes false ist und serverType PostgreSQL ist. Für PostgreSQL LIKE-Abfragen siehe EscapeStringForPsqlLike(string).", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string StringToSQL(string param, bool addQuotes, bool lowerCase, ServerTypes serverType)
        {
            return StringToSQL(param, serverType, addQuotes, lowerCase);
        }

        /// <summary>
        /// This is the single implementation behind every StringToSQL overload.
        /// </summary>
        private static string StringToSQL(string param, ServerTypes serverType, bool addQuotes, bool lowerCase)
        {
            // Null becomes the bare keyword NULL without quotes, even when addQuotes is true, so
            // it can be placed directly in SQL.
            if (param == null)
                return "NULL";

            // Lowercasing happens before escaping, so it uses the current culture. Quotes and
            // backslashes are unaffected by it.
            if (lowerCase)
                param = param.ToLower();

            if (serverType == ServerTypes.PostgreSQL)
            {
                // Unquoted text is rejected for PostgreSQL because the backslash handling below
                // only works inside an E'' literal.
                if (!addQuotes)
                    throw new NotSupportedException("Zeichenfolgen können für PostgreSQL nicht ohne Anführungszeichen vorbereitet werden.");

                // Only text that contains a backslash switches to E'' form. There backslashes are
                // doubled before quotes, e.g. a\b'c becomes E'a\\b''c'. Text without a backslash
                // falls through to the plain quoted form.
                if (param.Contains("\\"))
                    return "E'" + param.Replace("\\", "\\\\").Replace("'", "''") + "'";
            }
            // Standard quoting doubles single quotes, so O'Brien becomes 'O''Brien'.
            if (addQuotes)
                return "'" + param.Replace("'", "''") + "'";
            // Unquoted output still doubles quotes, so the caller can embed it in a literal of
            // their own.
            return param.Replace("'", "''");
        }

        /// <summary>
        /// Schützt die bekannten Steuerkennungen eines LIKE-Vergleichs in einem PostgreSQL-Ausdruck, so dass er in Single-quotes (einfachen Anführungszeichen) eingeschlossen werden kann.
        /// </summary>
        /// <param name="searchText">Der zu escapende Such-Text.</param>
        public static string EscapeStringForPsqlLike(string searchText)
        {
            // Null and empty are returned unchanged, so null is not turned into the text NULL
            // here.
            if (string.IsNullOrEmpty(searchText))
                return searchText;

            // Backslashes are replaced first. Otherwise the backslashes added before % and _ would
            // be doubled again. Each backslash becomes four characters, and % and _ each get two
            // backslashes in front, e.g. 50%_x becomes 50\\%\\_x. Quotes are doubled last. The
            // caller adds the surrounding quotes.
            return searchText.Replace("\\", "\\\\\\\\").Replace("%", "\\\\%").Replace("_", "\\\\_").Replace("'", "''");
        }

        /// <summary>
        /// Stellt fest wieviele Datensätze in der Tabelle vorhanden sind.
        /// </summary>
        /// <param name="con">Die zu befragende Verbindung.</param>
        /// <param name="tablename">Der Tabellenname.</param>
        [CLSCompliant(false)]
        public static uint RecordCount(VallaliaDbConnection con, string tablename)
        {
            // Checks existence first so that a missing table returns 0 instead of raising a
            // provider error.
            if (IsTableInDatabase(con, tablename)) {
                // The table name is concatenated into the text and is not bound as a parameter.
                using (DbDataReader r = VallaliaDataConnector.ExecuteReader(con, CommandBehavior.SingleRow, "SELECT COUNT(*) FROM " + tablename)) {
                    if (r.Read()) {
                        return VallaliaSQLValues.GetUInt(r, 0);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Überprüft das Vorhandensein einer Datenbank.
        /// </summary>
        /// <param name="dbTyp">Der Datenbanktyp.</param>
        /// <param name="mandantenVorgangsnummer">Die Mandanten- oder Bereichsnummer.</param>
        [CLSCompliant(false)]
        public static bool DatabaseExists(VallaliaDbTypEnum dbTyp, String laufwerk, uint mandantenVorgangsnummer)
        {
            // The range check runs before the int cast, so values above Int32.MaxValue are
            // rejected here instead of wrapping negative.
            if (mandantenVorgangsnummer > Int32.MaxValue)
                throw new ArgumentOutOfRangeException("mandantenVorgangsnummer", mandantenVorgangsnummer, "Die Mandanten- oder Bereichsnummer ist zu groß.");
            string dbPfad = GetDatabasePath(dbTyp, laufwerk, (int)mandantenVorgangsnummer, false);
            // Null or empty means the path could not be determined, for example an area without an
            // access drive. That is reported as "not present".
            if (string.IsNullOrEmpty(dbPfad))
                return false;
            return File.Exists(dbPfad);
        }

        /// <summary>
        /// Ermittelt den vollen Dateinamen einer Datenbank.
        /// </summary>
        /// <param name="dbTyp">Der Datenbanktyp.</param>
        /// <param name="laufwerk">Das Hauptlaufwerk der Vorgangsverwaltung.</param>
        /// <param name="mandantenVorgangsnummer">Die Mandantenummer oder Vorgangsnummer.</param>
        /// <remarks>Bei einer zentralen Datenbank wird für Mandantennummer 0, bei einem Vorgang ohne Zugriffslaufwerk null zurückgegeben.</remarks>
        /// <exception cref="Data.BereichNotFoundException">Der Bereich wurde nicht gefunden.</exception>
        /// <exception cref="Data.MandantNotFoundException">Der Mandant wurde nicht gefunden.</exception>
        /// <exception cref="System.NotSupportedException">Benutzerdefinierte Datenbanken werden nicht unterstützt.</exception>
        /// <exception cref="System.IO.FileNotFoundException">hmdcfg.dat wurde nicht gefunden.</exception>
        [CLSCompliant(false)]
        public static string GetDatabasePath(VallaliaDbTypEnum dbTyp, String laufwerk, uint mandantenVorgangsnummer)
        {
            // No range check before this cast. Values above Int32.MaxValue turn negative and are
            // then rejected by the negative-number check with ArgumentException.
            return GetDatabasePath(dbTyp, laufwerk, (int)mandantenVorgangsnummer, false);
        }

        /// <summary>
        /// Ermittelt den vollen Dateinamen einer Datenbank.
        /// </summary>
        /// <param name="dbTyp">Der Datenbanktyp.</param>
        /// <param name="laufwerk">Das Hauptlaufwerk der Vorgangsverwaltung.</param>
        /// <param name="mandantenVorgangsnummer">Die Mandantenummer oder Vorgangsnummer.</param>
        /// <param name="throwIfIncomplete">Gibt an, ob eine Ausnahme ausgelöst werden soll, wenn die Datenbank nicht vollständig konfiguriert ist. Andernfalls wird stattdessen null zurückgegeben.</param>
        /// <remarks>Bei einer zentralen Datenbank wird für Mandantennummer 0, bei einem Vorgang ohne Zugriffslaufwerk null zurückgegeben.</remarks>
        /// <exception cref="Data.BereichNotFoundException">Der Bereich wurde nicht gefunden.</exception>
        /// <exception cref="Data.MandantNotFoundException">Der Mandant wurde nicht gefunden.</exception>
        /// <exception cref="System.InvalidOperationException">Pfad enthält keinen Dateinamen.</exception>
        /// <exception cref="System.NotSupportedException">Benutzerdefinierte Datenbanken werden nicht unterstützt.</exception>
        /// <exception cref="FileNotFoundException">hmdcfg.dat wurde nicht gefunden.</exception>
        public static string GetDatabasePath(VallaliaDbTypEnum dbTyp, string laufwerk, int mandantenVorgangsnummer, bool throwIfIncomplete)
        {
            // The drive is required even for central databases because configuration and area or
            // client lookups are keyed by it.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");

            if (mandantenVorgangsnummer < 0)
                throw new ArgumentException("Mandanten- oder Bereichsnummer kann nicht negativ sein.", "mandantenVorgangsnummer");

            // Custom types have no fixed definition to resolve, so they are rejected before the
            // lookup.
            if (dbTyp == VallaliaDbTypEnum.Custom) {
                throw new NotSupportedException("Benutzerdefinierte Datenbanken können nicht mit dieser Methode verwendet werden.");
            }

            VallaliaDbDefinition dbDef = VallaliaDbDefinition.GetDefinition(dbTyp);

            string pfad = null;
            // Branches on the definition's category, not on dbTyp itself. Several dbTyp values can
            // share one category.
            switch (dbDef.DbTyp) {
                case VallaliaDatenbankTyp.ZentraleDatenbank: {
                        // A central-type database with a number greater than 0 lives in that
                        // area's central path. Number 0 means the global central data directory.
                        if (mandantenVorgangsnummer > 0) {
                            Vorgangsbereich bereich = DbInfoCache.GetBereich(laufwerk, mandantenVorgangsnummer);
                            if (bereich == null)
                                throw new BereichNotFoundException((uint)mandantenVorgangsnummer);

                            // An incomplete area yields null, or throws when throwIfIncomplete is
                            // true. Either way pfad stays null and the final check returns null.
                            if (bereich.Complete) {
                                pfad = bereich.ZentralerPfad;
                            } else if (throwIfIncomplete) {
                                throw new InvalidOperationException($"Im Vorgangsbereich {mandantenVorgangsnummer} ist kein Zugriffslaufwerk hinterlegt.");
                            }
                        } else {
                            // Number 0 resolves through the configuration and never consults the
                            // area cache.
                            pfad = VallaliaCfgCache.GetCfg(laufwerk).CentralDataDir;
                            // The definition's subdirectory is appended only in this global case.
                            // The area's central path is used as-is.
                            pfad = Path.Combine(pfad, dbDef.Verzeichnis);
                        }
                    }
                    break;
                case VallaliaDatenbankTyp.MandantenDatenbank: {
                        // Client databases have no global form, so 0 is an error and not a
                        // fallback to the central directory.
                        if (mandantenVorgangsnummer == 0)
                            throw new ArgumentException("Keine Mandantennummer angegeben");
                        // An unknown client throws, but a known client without a valid home
                        // directory is treated as incomplete.
                        MandantLaufwerk mandantenLaufwerk = DbInfoCache.GetMandant(laufwerk, mandantenVorgangsnummer);
                        if (mandantenLaufwerk == null)
                            throw new MandantNotFoundException((uint)mandantenVorgangsnummer);

                        if (mandantenLaufwerk.IsValid) {
                            pfad = Path.Combine(mandantenLaufwerk.HomeDir, dbDef.Verzeichnis);
                        } else if (throwIfIncomplete) {
                            throw new InvalidOperationException($"Kein Datenverzeichnis für den Mandanten {mandantenVorgangsnummer} hinterlegt.");
                        }
                    }
                    break;
                case VallaliaDatenbankTyp.Vorgangsdatenbank: {
                        // Unlike the central branch, number 0 is looked up here as an area as
                        // well.
                        Vorgangsbereich bereich = DbInfoCache.GetBereich(laufwerk, mandantenVorgangsnummer);
                        if (bereich == null)
                            throw new BereichNotFoundException((uint)mandantenVorgangsnummer);
                        if (bereich.Complete) {
                            pfad = bereich.Bereichspfad;
                        } else if (throwIfIncomplete) {
                            throw new InvalidOperationException($"Im Vorgangsbereich {mandantenVorgangsnummer} ist kein Zugriffslaufwerk hinterlegt.");
                        }
                    }
                    break;
                default:
                    throw new ArgumentException($"Unbekannter Datenbanktyp {dbTyp} {dbDef.DbTyp}.");
            }

            // Every incomplete case without an exception ends here, so callers must handle null.
            if (string.IsNullOrEmpty(pfad)) {
                return null;
            }

            // The file name is always the definition's name plus ".mdb", regardless of the folder
            // chosen above.
            return Path.Combine(pfad, dbDef.DatenbankName + ".mdb");
        }

        /// <summary>
        /// Legt eine Datenbank an, wenn diese noch nicht existiert.
        /// </summary>
        /// <param name="databaseFullName">Der volle Pfad der Datenbank.</param>
        /// <exception cref="ArgumentException">databaseFullName ist null oder leer.</exception>
        /// <exception cref="InvalidOperationException">Die Datenbankdatei existiert bereits.</exception>
        /// <exception cref="UnauthorizedAccessException">Die aufrufende App hat nicht die erforderlichen Berechtigungen.</exception>
        /// <exception cref="System.Security.SecurityException">Eine nativeCode-Berechtigung fehlt.</exception>
        /// <exception cref="NotSupportedException">databaseFullName ist ungültig.</exception>
        /// <exception cref="ArgumentException">databaseFullName enthält ungültige Zeichen.</exception>
        /// <exception cref="PathTooLongException">Der angegebene Pfad , Dateiname oder beide sind zu lange. Die vom System definierte maximale Länge beträgt 260 Zeichen.</exception>
        /// <exception cref="DirectoryNotFoundException">Das angegebene Verzeichnis ist ungültig (weil es beispielsweise nicht zugeordnet ist oder sich in einem nicht vorhandenen Laufwerk befindet).</exception>
        public static void CreateDatabase(string databaseFullName)
        {
            // Refuses to overwrite an existing file. The check and the later create are not
            // atomic.
            if (string.IsNullOrEmpty(databaseFullName))
                throw new ArgumentException("Kein Datenbankdateiname angegeben.", "databaseFullName");

            if (File.Exists(databaseFullName))
                throw new InvalidOperationException("Datenbank " + databaseFullName + " bereits vorhanden.");
            // Creates any missing parent folders. It does nothing if they already exist.
            Directory.CreateDirectory(Path.GetDirectoryName(databaseFullName));

            // JET40 bzw. ACE12 cached offenbar die DDF, selbst wenn zuvor eine Datenbankdatei gelöscht wird.
            // Das neue Anlegen einer Datenbankdatei hilft nicht, erst wenn man die interne *.hci-Datei löscht, funktioniert das Anlegen.
            // Deshalb verwenden wir hier wieder den alten Weg und kopieren eine leere MDB vom Setup.
            byte[] file = new byte[Properties.Resources.EmptyMDB.Length];
            // Copies the embedded empty MDB into a new buffer instead of creating the file through
            // the provider.
            Properties.Resources.EmptyMDB.CopyTo(file, 0);
            // FileMode.Create would truncate an existing file, but the Exists check above already
            // ruled that case out.
            using (FileStream fs = new FileStream(databaseFullName, FileMode.Create, FileAccess.Write)) {
                fs.Write(file, 0, Properties.Resources.EmptyMDB.Length);
            }

            // hci wieder löschen
            var hciName = DbChecker.GetHciName(databaseFullName);
            if (File.Exists(hciName))
                File.Delete(hciName);
        }

        /// <summary>
        /// Erzeugt eine neue Datenbank, wenn eine zu erzeugende Datenbank noch nicht vorhanden ist.
        /// </summary>
        /// <param name="dbTyp">Der Datenbanktyp.</param>
        /// <param name="laufwerk">Das Hauptlaufwerk der Vorgangsverwaltung.</param>
        /// <param name="mandantenVorgangsnummer">Die Mandantennummer oder VorgangsnummerVorgangsnummer.</param>
        /// <remarks>Bei einem Vorgang ohne Zugriffslaufwerk wird false zurückgegeben.</remarks>
        /// <returns>true, wenn die Datenbank vorhanden ist oder angelegt werden konnte, andernfalls false.</returns>
        /// <exception cref="Data.BereichNotFoundException">Der Bereich wurde nicht gefunden.</exception>
        /// <exception cref="Data.MandantNotFoundException">Der Mandant wurde nicht gefunden.</exception>
        /// <exception cref="ArgumentException">databaseFullName ist null oder leer.</exception>
        /// <exception cref="InvalidOperationException">Die Datenbankdatei existiert bereits.</exception>
        /// <exception cref="UnauthorizedAccessException">Die aufrufende App hat nicht die erforderlichen Berechtigungen.</exception>
        /// <exception cref="System.Security.SecurityException">Eine nativeCode-Berechtigung fehlt.</exception>
        /// <exception cref="NotSupportedException">databaseFullName ist ungültig.</exception>
        /// <exception cref="ArgumentException">databaseFullName enthält ungültige Zeichen.</exception>
        /// <exception cref="PathTooLongException">Der angegebene Pfad , Dateiname oder beide sind zu lange. Die vom System definierte maximale Länge beträgt 260 Zeichen.</exception>
        /// <exception cref="DirectoryNotFoundException">Das angegebene Verzeichnis ist ungültig (weil es beispielsweise nicht zugeordnet ist oder sich in einem nicht vorhandenen Laufwerk befindet).</exception>
        [CLSCompliant(false)]
        public static bool CreateDatabase(VallaliaDbTypEnum dbTyp, string laufwerk, uint mandantenVorgangsnummer)
        {
            // The uint overload is used, so numbers above Int32.MaxValue end in ArgumentException.
            string databasePath = GetDatabasePath(dbTyp, laufwerk, mandantenVorgangsnummer);
            // A null path, such as an area without an access drive, returns false and not an
            // exception.
            if (!string.IsNullOrEmpty(databasePath)) {
                if (!File.Exists(databasePath)) {
                    CreateDatabase(databasePath);
                    // Checks again after creating, so true means the file is really on disk.
                    return File.Exists(databasePath);
                } else {
                    return true;
                }
            } else {
                return false;
            }
        }

        /// <summary>
        /// Ermittelt den nächsten verfügbaren Primärschlüssel für die Tabelle.
        /// </summary>
        /// <param name="conn">Die zu verwendende Datenbankverbindung</param>
        /// <param name="tableName">Der Name der Tabelle.</param>
        [CLSCompliant(false)]
        public static uint GetNewID(VallaliaDbConnection conn, string tableName)
        {
            // Shorthand for key field "ID" and a minimum of 1, without a transaction.
            return GetNewID(conn, null, tableName, "ID", 1U);
        }

        /// <summary>
        /// Ermittelt den nächsten verfügbaren Primärschlüssel für die Tabelle.
        /// </summary>
        /// <param name="conn">Die zu verwendende Datenbankverbindung</param>
        /// <param name="transaction">Die aktuelle Transaktion, in die der Befehl eingeschlossen ist. Sie müssen zuvor eine Transaktion gestartet haben, und die Transaktion muss dieser VallaliaDbCommand zugeordnet sein. Wenn diese VallaliaDbCommand einer Transaktion zugeordnet ist, aber die Transaktions-Eigenschaft nicht explizit auf die Transaktion festgelegt ist, wird eine Ausnahme ausgelöst.</param>
        /// <param name="tableName">Der Name der Tabelle.</param>
        /// <param name="fieldName">Der Name des Schlüsselfeldes.</param>
        /// <param name="minId">Die Id, die zurückgegeben werden soll, wenn die Tabelle keine Datensätze enthält.</param>
        [CLSCompliant(false)]
        public static uint GetNewID(VallaliaDbConnection conn, DbTransaction transaction, string tableName, string fieldName, uint minId)
        {
            // Field and table names go straight into the SQL text.
            string cmdText = string.Format("SELECT MAX({0}) FROM {1}", fieldName, tableName);
            object result = VallaliaDataConnector.ExecuteScalar(conn, transaction, cmdText);
            // DBNull means the table has no rows, so the minimum is returned.
            if (result is DBNull)
                return (uint)minId;
            // The next id is the maximum plus one. With MAX = 5 and minId 1 the result is 6.
            // Convert.ToUInt32 throws on a negative maximum.
            uint id = Convert.ToUInt32(result) + 1;
            // Keeps the result at or above minId. With MAX = 3 and minId 10 the result is 10, not
            // 4.
            if (id <= minId)
                return (uint)minId;
            return id;
        }

        /// <summary>
        /// Bestimmt, ob die Exception des Datenbankprovider einen Autorisierungsfehler darstellt.
        /// </summary>
        /// <param name="ex">Die Exception, die untersucht werden soll.</param>
        /// <returns>true, wenn die Exception einen Autorisierungfehler darstellt, andernfalls false</returns>
        public static bool IsAuthorizationException(this DbException ex)
        {
            // For PostgreSQL, the whole error class "28" counts, per this method's purpose, not
            // one single code.
            PostgresException pgEx = ex as PostgresException;
            if (pgEx != null)
                return NpgsqlErrorCodes.GetErrorClass(pgEx) == "28";

            SqlException sqlEx = ex as SqlException;
            if (sqlEx != null) {
                // Any one of several SQL Server errors carrying number 18456 is enough.
                foreach (SqlError error in sqlEx.Errors) {
                    if (error.Number == 18456)
                        return true;
                }
                return false;
            }

            // Other providers, including OleDb and MySQL, are never classified as authorization
            // errors.
            return false;
        }

        /// <summary>
        /// Bestimmt, ob die Exception des Datenbankprovider einen Integritätsfehler darstellt.
        /// </summary>
        /// <param name="ex">Die Exception, die untersucht werden soll.</param>
        /// <returns>true, wenn die Exception ein Integritätsfehler darstellt, andernfalls false</returns>
        public static bool IsConstraintException(this DbException ex)
        {
            // OleDb matches on the SQLState of any contained error. Only the Access code 3022 is
            // treated as a constraint error here.
            OleDbException oleEx = ex as OleDbException;
            if (oleEx != null) {
                foreach (OleDbError error in oleEx.Errors) {
                    if (string.Equals(error.SQLState, "3022"))
                        return true;
                }
                return false;
            }

            PostgresException pgEx = ex as PostgresException;
            if (pgEx != null)
                return string.Equals(pgEx.SqlState, "23505", StringComparison.OrdinalIgnoreCase);

            return false;
        }

        /// <summary>
        /// Bestimmt, ob die Exception des Datenbankprovider einen 'Unique constraint violation error' - Fehler darstellt.
        /// </summary>
        /// <param name="ex">Die Exception, die untersucht werden soll.</param>
        /// <returns>true, wenn die Exception ein 'Unique constraint violation error' - Fehler darstellt, andernfalls false</returns>
        public static bool IsUniqueViolationException(this DbException ex)
        {
            PostgresException pgEx = ex as PostgresException;
            // Only PostgreSQL is recognized. Every other provider yields false.
            return pgEx != null && string.Equals(pgEx.SqlState, "23505", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Bestimmt, ob die Exception des Datenbankprovider einen 'Foreign key violation error' - Fehler darstellt.
        /// </summary>
        /// <param name="ex">Die Exception, die untersucht werden soll.</param>
        /// <returns>true, wenn die Exception ein 'Foreign key violation error' - Fehler darstellt, andernfalls false</returns>
        public static bool IsForeignKeyViolationException(this DbException ex)
        {
            PostgresException pgEx = ex as PostgresException;
            return pgEx != null && string.Equals(pgEx.SqlState, "23503", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Bestimmt, ob die Exception des Datenbankprovider einen Abbruch des Vorgangs anzeigt.
        /// </summary>
        /// <param name="ex">Die Exception, die untersucht werden soll.</param>
        /// <returns>true, wenn die Exception einen Abbruch des Vorgangs anzeigt, andernfalls false</returns>
        [Obsolete("Es ist einfacher, catch when (CancellationToken.IsCancellationRequested) zu verewnden. Aktuell können unterschiedliche Exceptions von Npgsql bei einem Abbreuch ausgelöst werden.")]
        public static bool IsCancellationException(this DbException ex)
        {
            PostgresException pgEx = ex as PostgresException;
            // First the PostgreSQL cancel state is checked, then a wrapped
            // OperationCanceledException. Npgsql can signal cancellation either way.
            if (pgEx != null && string.Equals(pgEx.SqlState, "57014", StringComparison.OrdinalIgnoreCase))
                return true;

            if (ex.InnerException is OperationCanceledException)
                return true;

            return false; 

        }

        /// <summary>
        /// Bestimmt, ob die Exception des Datenbankprovider einen SQL-Syntax Fehler darstellt.
        /// </summary>
        /// <param name="ex">Die Exception, die untersucht werden soll.</param>
        /// <returns>true, wenn die Exception ein SQL-Syntax Fehler darstellt, andernfalls false</returns>
        public static bool IsSyntaxError(this DbException ex)
        {
            PostgresException pgEx = ex as PostgresException;
            return pgEx != null && string.Equals(pgEx.SqlState, "42601", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gibt an, ob es sich um einen Fehler aufgrund einer nicht existieren Tabelle handelt.
        /// </summary>
        /// <param name="error">Exception, die ausgewertet werden soll.</param>
        public static bool IsNoSuchTableError(this DbException error)
        {
            // The null check is explicit because the method is an extension and can be called on
            // null.
            if (error == null)
                throw new ArgumentNullException("error");

            // Checks both the exception and its direct inner exception, because the provider error
            // can arrive wrapped. Only one level is checked.
            MySqlException myEx = error as MySqlException ?? error.InnerException as MySqlException;
            if (myEx != null)
                return myEx.Number == 1146;

            // A MySQL match returns early, so the PostgreSQL check runs only when no MySQL error
            // was found.
            PostgresException pgEx = error as PostgresException ?? error.InnerException as PostgresException;
            return pgEx != null && StringComparer.OrdinalIgnoreCase.Equals(pgEx.SqlState, "42P01");
        }

        /// <summary>
        /// Gibt an, ob es sich um einen Fehler aufgrund einer nicht existieren Spalte handelt.
        /// </summary>
        /// <param name="error">Exception, die ausgewertet werden soll.</param>
        public static bool IsUndefinedColumnError(this DbException error)
        {
            if (error == null)
                throw new ArgumentNullException("error");

            // Only PostgreSQL is recognized, both direct and one level wrapped.
            PostgresException pgEx = error as PostgresException ?? error.InnerException as PostgresException;
            return pgEx != null && StringComparer.OrdinalIgnoreCase.Equals(pgEx.SqlState, "42703");
        }

        /// <summary>
        /// Bestimmt, ob die Exception des Datenbankprovider einen 'Sperre nicht verfügbar' - Fehler darstellt.
        /// </summary>
        /// <param name="ex">Die Exception, die untersucht werden soll.</param>
        /// <returns>true, wenn die Exception ein 'Sperre nicht verfügbar' - Fehler darstellt, andernfalls false</returns>
        public static bool IsLockNotAvailableException(this DbException ex)
        {
            PostgresException pgEx = ex as PostgresException;
            return pgEx != null && string.Equals(pgEx.SqlState, "55P03", StringComparison.OrdinalIgnoreCase);
        }

        #region Join

        /// <summary>
        /// Erzeugt ein Mehrfachargument (VALUES) aus den übergebenen Elementen.
        /// </summary>
        /// <param name="items">Die Werte, mit denen das Mehfachargument initialisiert werden soll.</param>
        /// <param name="serverType">DBMS, für die die Zeichenfolgen vorbereitet werden.</param>
        /// <exception cref="ArgumentNullException">items ist null.</exception>
        /// <exception cref="ArgumentException">Die items mit gemischten Typen enthalten.</exception>
        /// <exception cref="ArgumentException">items enthält keine Elemente.</exception>
        public static string JoinCollection(IEnumerable items, ServerTypes serverType)
        {
            return JoinCollection(items, ",", serverType);
        }

        /// <summary>
        /// Erzeugt ein Mehrfachargument (VALUES) aus den übergebenen Elementen.
        /// </summary>
        /// <param name="items">Die Werte, mit denen das Mehfachargument initialisiert werden soll.</param>
        public static string JoinCollection(IEnumerable<int> items)
        {
            // The server type does not affect numeric elements. Access is only passed to choose
            // the overload.
            return JoinCollection(items, ",", ServerTypes.Access);
        }

        /// <summary>
        /// Erzeugt ein Mehrfachargument (VALUES) aus den übergebenen Elementen.
        /// </summary>
        /// <param name="items">Die Werte, mit denen das Mehfachargument initialisiert werden soll.</param>
        public static string JoinCollection(IEnumerable<long> items)
        {
            return JoinCollection(items, ",", ServerTypes.Access);
        }

        /// <summary>
        /// Erzeugt ein Mehrfachargument (VALUES) aus den übergebenen Elementen.
        /// </summary>
        /// <param name="items">Die Werte, mit denen das Mehfachargument initialisiert werden soll.</param>
        /// <param name="separator">Das Trennzeichen, das zwischen den einzelnen Parametern eingefügt werden soll.</param>
        /// <param name="serverType">DBMS, für die der Text vorbereitet werden soll.</param>
        /// <exception cref="ArgumentNullException">items ist null.</exception>
        /// <exception cref="ArgumentException">items enthält keine Elemente.</exception>
        /// <exception cref="ArgumentNullException">separator ist null.</exception>
        public static string JoinCollection(IEnumerable items, string separator, ServerTypes serverType)
        {
            // Null and an empty separator are handled differently: null throws, while empty joins
            // with nothing in between.
            if (items == null)
                throw new ArgumentNullException("items");

            if (separator == null)
                throw new ArgumentNullException("separator");

            Type collectionType = null;
            StringBuilder sb = new StringBuilder();

            TypeConverter converter = null;
            // The first element fixes the element type and its converter. Every later element must
            // have exactly the same runtime type, with no subtypes.
            foreach (object o in items) {
                if (collectionType == null) {
                    collectionType = o.GetType();
                    converter = TypeDescriptor.GetConverter(o);
                } else {
                    if (collectionType != o.GetType())
                        throw new ArgumentException("Alle Elemente der Liste müssen vom gleichen Typ sein.");
                }

                // Strings are quoted and escaped for the server. Everything else is converted with
                // the invariant culture, e.g. 1.5 stays "1.5" and never "1,5".
                if (collectionType == typeof(string))
                    sb.Append(StringToSQL((string)o, serverType));
                else
                    sb.Append(converter.ConvertToInvariantString(o));

                sb.Append(separator);
            }
            // Empty input is detected through the buffer length. Each element adds at least its
            // separator, so this only works with a non-empty separator or non-empty text.
            if (sb.Length == 0)
                throw new ArgumentException("Keine Elemente angegeben");

            // Cuts exactly one trailing separator, whatever its length. [1,2,3] with "," gives
            // "1,2,3", and ["a","b'"] gives "'a','b'''".
            return sb.ToString(0, sb.Length - separator.Length); // remove last comma
        }

        /// <summary>
        /// Erzeugt ein Mehrfachargument (VALUES) aus den übergebenen Elementen.
        /// </summary>
        /// <param name="items">Die Werte, mit denen das Mehfachargument initialisiert werden soll.</param>
        /// <param name="separator">Das Trennzeichen, das zwischen den einzelnen Parametern eingefügt werden soll.</param>
        /// <param name="serverType">DBMS, für die der Text vorbereitet werden soll.</param>
        /// <exception cref="ArgumentNullException">items ist null.</exception>
        /// <exception cref="ArgumentException">items enthält keine Elemente.</exception>
        /// <exception cref="ArgumentNullException">separator ist null.</exception>
        public static string JoinCollection(IEnumerable<string> items, string separator, ServerTypes serverType)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            if (separator == null)
                throw new ArgumentNullException("separator");

            StringBuilder sb = new StringBuilder();

            foreach (string item in items) {
                // Null items become the keyword NULL. Mixed null and non-null strings are allowed
                // here, unlike in the untyped overload.
                if (item == null)
                    sb.Append("NULL");
                else
                    sb.Append(StringToSQL(item, serverType));

                sb.Append(separator);
            }
            if (sb.Length == 0)
                throw new ArgumentException("Keine Elemente angegeben");

            // As above, exactly one separator is removed from the end.
            return sb.ToString(0, sb.Length - separator.Length); // remove last separator
        }
        #endregion
    }

}
