using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Vallalia.Data;
using DrariRia;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Verwaltung von <see cref="Finanzamt"/>-Objekten. Der FinazamtManager verfügt über eigene interne
    /// Datenbankressourcen und muss daher mit <see cref="IDisposable.Dispose"/> freigegeben werden.
    /// </summary>
    public class FinanzamtManager : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Gibt die Liste der auszulesenden Spalten an.
        /// </summary>
        /// <remarks>
        /// Die Reihenfolge der Liste muss mit der <see cref="LoadFromReader"/>-Methode übereinstimmen. Wird
        /// diese Liste verändert, ist die <see cref="LoadFromReader"/>-Methode entsprechend anzupassen und
        /// umgekehrt!
        /// </remarks>
        protected internal const string FieldList =
            "Finanzamtsnummer, " +
            "FinanzamtsName, " +
            "Adresscode, " +
            "Bankverbindung, " +
            "Bankbezeichnung, " +
            "Kontonummer, " +
            "bic, " +
            "iban";

        #region Felder

        /// <summary>
        /// Arbeitsverbindung für OrgaReferenz.
        /// </summary>
        VallaliaDbConnection org;

        /// <summary>
        /// Datenbankkommando zum die Auslesung der Finanzamtsobjekte.
        /// </summary>
        DbCommand selectCommand;

        /// <summary>
        /// Parameter 1 des Datenbankkommandos (Finanzamtsnummer).
        /// </summary>
        DbParameter faNrParam;

        /// <summary>
        /// Zwischenspeicher der bereits gelesenen Finanzämter.
        /// </summary>
        readonly Dictionary<int, Finanzamt> cache;

        #endregion

        #region Methoden

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="FinanzamtManager"/>-Klasse.
        /// </summary>
        /// <param name="orgConn">Eine <see cref="VallaliaDbConnection"/> zum Zugriff auf die Datei OrgaReferenz.</param>
        /// <exception cref="ArgumentNullException">
        ///   <para><paramref name="orgConn"/> ist <see langword="null"/>.</para>
        /// </exception>
        public FinanzamtManager(VallaliaDbConnection orgConn)
        {
            // The connection is held but not owned. Dispose only drops the reference and never
            // closes it.
            if (orgConn == null)
                throw new ArgumentNullException(nameof(orgConn));

            org = orgConn;
            cache = new Dictionary<int, Finanzamt>();
        }

        /// <summary>
        /// Gibt das <see cref="Finanzamt"/>-Objekt mit der angegebenen Nummer zurück.
        /// </summary>
        /// <param name="nummer">Die Nummer des zurückzugebenden Finanzamts.</param>
        /// <returns>Wird das angegebene Finanzamt gefunden, gibt die Methode ein <see cref="Finanzamt"/>-Objekt
        /// zurück, andernfalls <see langword="null"/> (<c>Nothing</c> in Visual Basic).</returns>
        /// <exception cref="ArgumentException"><paramref name="nummer"/> hat einen nicht zulässigen Wert.</exception>
        /// <exception cref="ObjectDisposedException">Der Manager wurde bereits freigegeben.</exception>
        public Finanzamt GetFinanzamt(int nummer)
        {
            // Numbers below 1 are rejected before the cache or the database is touched.
            if (nummer < 1)
                throw new ArgumentException("Die Finanzamtsnummer muss positiv sein.", "nummer");

            // Misses are cached as null too. A number that was not found stays null for the
            // lifetime of this instance, even if the row is added later.
            if (cache.TryGetValue(nummer, out var result))
                return result;

            // Reading FaNummerParam creates and prepares the command on first use. It throws
            // ObjectDisposedException after Dispose.
            FaNummerParam.Value = nummer;
            // SingleRow means only the first matching row is read.
            using (DbDataReader reader = SelectCommand.ExecuteReader(CommandBehavior.SingleRow))
            {
                if (reader.Read())
                {
                    // The number comes from the argument, because LoadFromReader skips column 0.
                    result = new Finanzamt((uint)nummer);
                    LoadFromReader(result, reader);
                }
                else
                    result = null;
            }
            cache[nummer] = result;
            return result;
        }

        /// <summary>
        /// Gibt das Datenbankkommando zurück, das bei der Methode <see cref="GetFinanzamt"/> verwendet wird.
        /// Diese Eigenschaft ist geschützt erreichbar, da es abgeleiteten Objekten gestattet wird, den
        /// Primärschlüssel auszuwechseln.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Der Manager wurde bereits freigegeben.</exception>
        protected DbCommand SelectCommand
        {
            get
            {
                // The disposed check must come before EnsureDbObjects, which dereferences org.
                CheckDisposed();
                EnsureDbObjects();
                return selectCommand;
            }
        }

        /// <summary>
        /// Gibt den Finanzamtsnummer-Parameter des Datenbankkommandos zurück, das bei der Methode
        /// <see cref="SelectCommand"/> verwendet wird. Diese Eigenschaft ist geschützt erreichbar,
        /// da es abgeleiteten Objekten gestattet wird, den Primärschlüssel auszuwechseln.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Der Manager wurde bereits freigegeben.</exception>
        protected DbParameter FaNummerParam
        {
            get
            {
                CheckDisposed();
                EnsureDbObjects();
                return faNrParam;
            }
        }

        /// <summary>
        /// Lädt ein <see cref="Finanzamt"/>-Instanz mit Hilfe des angegebenen DbDataReader.
        /// </summary>
        /// <param name="amt">Das zu initialisierende <see cref="Finanzamt"/>-Objekt.</param>
        /// <param name="reader">Ein <see cref="DbDataReader"/>-Objekt mit der Abfrageliste
        /// aus <see cref="FieldList"/>.</param>
        /// <param name="offset">Versatzbereich für die Dateneingabe.</param>
        /// <exception cref="ArgumentNullException">
        ///   <para>Eines der übergebenen Argumente ist <see langword="null"/>.</para>
        /// </exception>
        protected internal static void LoadFromReader(Finanzamt amt, DbDataReader reader, int offset = 0)
        {
            if (amt == null)
                throw new ArgumentNullException(nameof(amt));
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));

            // Column 0, the tax office number, is not read here, so the caller must set it. The
            // offset lets a query with other columns placed before FieldList reuse this method;
            // with offset 3, the name is read from column 4.
            amt.Name = VallaliaSQLValues.GetString(reader, 1 + offset);
            amt.Adresscode = VallaliaSQLValues.GetString(reader, 2 + offset, null);
            amt.Bankleitzahl = VallaliaSQLValues.GetInt(reader, 3 + offset);
            amt.Bankbezeichnung = VallaliaSQLValues.GetString(reader, 4 + offset, null);
            amt.BankKontonummer = VallaliaSQLValues.GetLong(reader, 5 + offset);
            amt.BankBic = VallaliaSQLValues.GetString(reader, 6 + offset, null);
            amt.BankIban = VallaliaSQLValues.GetString(reader, 7 + offset, null);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Führt anwendungsbezogene Aufgaben in Zusammenhang mit Freigeben, Zurückgeben oder
        /// Zurücksetzen von nicht verwalteten Ressourcen aus.
        /// </summary>
        public void Dispose()
        {
            // Finalisation is suppressed once the command has been released, so the finaliser
            // never runs after an explicit Dispose.
            Dispose(true);
            // ReSharper disable once GCSuppressFinalizeForTypeWithoutDestructor
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalisiert diese Instanz der <see cref="FinanzamtManager"/>-Klasse.
        /// </summary>
        ~FinanzamtManager()
        {
            // The finaliser passes false, so the command is left alone and only the connection
            // reference is cleared.
            Dispose(false);
        }

        /// <summary>
        /// Gibt die von dieser Instanz verwendeten Betriebssystemressourcen frei.
        /// </summary>
        /// <param name="disposing">Der Wert ist <c>true</c>, wenn auch die Datenhalteressourcen von
        /// verwalteten Objekten freigegeben werden sollen, andernfalls <c>false</c>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The command is disposed only on the explicit path. Clearing org afterwards makes
            // every later access throw ObjectDisposedException.
            if (disposing && (selectCommand != null))
            {
                selectCommand.Dispose();
                selectCommand = null;
            }
            org = null;
        }

        /// <summary>
        /// Überprüft, ob die aktuelle Instanz des <see cref="FinanzamtManager"/>-Objekt bereits freigegeben
        /// wurde.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Das <see cref="FinanzamtManager"/>-Objekt ist bereits
        ///   freigegeben.</exception>
        private void CheckDisposed()
        {
            // ReSharper disable once UseNullPropagation
            if (org == null)
                throw new ObjectDisposedException(GetType().Name);
        }

        /// <summary>
        /// Vergewissert sich, dass Datenbankobjekte erstellt sind (sofern sie noch nicht erstellt worden sind).
        /// </summary>
        private void EnsureDbObjects()
        {
            // The command is built and prepared once, then reused for every cache miss.
            if (selectCommand == null)
            {
                // The single ? placeholder binds by position to faNrParam, the only parameter
                // added.
                this.selectCommand =
                    org.CreateCommand(System.Data.CommandType.Text,
                        "SELECT " + FieldList + " FROM Finanzaemter WHERE Finanzamtsnummer = ?");

                this.faNrParam = selectCommand.CreateParameter();
                this.faNrParam.DbType = DbType.Int32;
                this.faNrParam.Direction = ParameterDirection.Input;
                this.faNrParam.SourceColumn = "Finanzamtsnummer";
                selectCommand.Parameters.Add(this.faNrParam);
                selectCommand.Prepare();
            }
        }

        #endregion
    }
}
