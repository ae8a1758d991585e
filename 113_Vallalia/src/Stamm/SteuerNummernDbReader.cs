/*
 * Reads the tax numbers of one client from MandantenFinanzamt, joined with Finanzaemter for office
 * name, address, bank data and state, and turns each row into a SteuerNummer or SteuerIdNummer.
 * The constructor prepares a single command with one input parameter. Each GetSteuerNummern call
 * only sets that parameter's value and runs the same command again on the caller's connection.
 * After Dispose the parameter field is null, so a later read throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Vallalia.Data;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Die Datenbank implementierung eines Steuernummern-Datenbank-Lesers
    /// </summary>
    [System.CLSCompliant(false)]
    public class SteuerNummernDbReader : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Owned by this instance: created in the constructor and disposed in Dispose(true).
        /// </summary>
        private readonly DbCommand cmd;
        private DbParameter mdNrParam;

        /// <summary>
        /// Initialisiert eine neue Instanz der SteuerNummernDbReader Klasse.
        /// </summary>
        /// <param name="org">Die Datenbankverbindung</param>
        public SteuerNummernDbReader(VallaliaDbConnection org)
        {
            this.cmd = org.CreateCommand();
            // Column indexes used below follow this select list: 0 is the office number, 1 the
            // kind, 2 the number, 3 to 8 office data from the join, and 9 IdNrStatus. The LEFT
            // JOIN keeps rows whose office is missing from Finanzaemter.
            this.cmd.CommandText = "SELECT MandantenFinanzamt.Finanzamtnummer, MandantenFinanzamt.Steuerart, MandantenFinanzamt.Steuernummer, Finanzaemter.FinanzamtsName, Finanzaemter.Adresscode, Finanzaemter.Bankverbindung, Finanzaemter.Bankbezeichnung, Finanzaemter.Kontonummer, Finanzaemter.Bundesland, MandantenFinanzamt.IdNrStatus " +
                "FROM MandantenFinanzamt LEFT JOIN Finanzaemter ON MandantenFinanzamt.Finanzamtnummer = Finanzaemter.Finanzamtsnummer " +
                "WHERE MandantenFinanzamt.Mandantennummer = @MdNr ORDER BY MandantenFinanzamt.Finanzamtnummer, MandantenFinanzamt.Steuerart, MandantenFinanzamt.Steuernummer";
            this.mdNrParam = this.cmd.CreateParameter();
            this.mdNrParam.Direction = ParameterDirection.Input;
            this.mdNrParam.DbType = DbType.Double;
            this.cmd.Parameters.Add(this.mdNrParam);
        }

        ~SteuerNummernDbReader()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Liest die Steuernummern des Mandanten aus der bestehenden Verbindung
        /// </summary>
        /// <param name="mandantennummer">Die Mandantennummer</param>
        /// <returns>Eine SteuerNummern-Liste der angegebenen Mandantennnummer</returns>
        public List<SteuerNummer> GetSteuerNummern(uint mandantennummer)
        {
            var result = new List<SteuerNummer>();
            // Replaces the value from any earlier call, so calls on one instance must not overlap.
            this.mdNrParam.Value = mandantennummer;
            using (DbDataReader reader = this.cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var steuerart = VallaliaSQLValues.GetString(reader, 1);

                    SteuerNummer sn;
                    // Exactly "IdNr" or "IdNr (weitere)", in any letter case, gives a
                    // SteuerIdNummer; any other kind gives a plain SteuerNummer.
                    if (string.Equals(steuerart, "IdNr", StringComparison.OrdinalIgnoreCase) || string.Equals(steuerart, "IdNr (weitere)", StringComparison.OrdinalIgnoreCase))
                    {

                        // Arguments are not in column order: column 8, Bundesland, comes before
                        // column 5, Bankverbindung, which is read as an unsigned number. Only this
                        // type also gets column 9 as text.
                        sn = new SteuerIdNummer(VallaliaSQLValues.GetUInt(reader, 0),
                            steuerart,
                            VallaliaSQLValues.GetString(reader, 2),
                            VallaliaSQLValues.GetString(reader, 3),
                            VallaliaSQLValues.GetString(reader, 4),
                            VallaliaSQLValues.GetString(reader, 8),
                            VallaliaSQLValues.GetUInt(reader, 5),
                            VallaliaSQLValues.GetString(reader, 6),
                            VallaliaSQLValues.GetDecimal(reader, 7),
                            VallaliaSQLValues.GetString(reader, 9));
                    }
                    else
                    {
                        sn = new SteuerNummer(VallaliaSQLValues.GetUInt(reader, 0),
                            steuerart,
                            VallaliaSQLValues.GetString(reader, 2),
                            VallaliaSQLValues.GetString(reader, 3),
                            VallaliaSQLValues.GetString(reader, 4),
                            VallaliaSQLValues.GetString(reader, 8),
                            VallaliaSQLValues.GetUInt(reader, 5),
                            VallaliaSQLValues.GetString(reader, 6),
                            VallaliaSQLValues.GetDecimal(reader, 7));
                    }
                    result.Add(sn);
                }
            }
            // Rows keep the ORDER BY order, and a client without rows gives an empty list.
            return result;
        }

        /// <summary>
        /// Gibt die von der Klasse SteuerNummerDbReader verwendeten Ressourcen frei
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            // The finalizer passes false, so the command is released only through Dispose().
            if (disposing)
            {
                if (this.cmd != null)
                {
                    this.cmd.Dispose();
                    this.mdNrParam = null;
                }
            }
        }

        /// <summary>
        /// Gibt die von der Klasse SteuerNummerDbReader verwendeten Ressourcen frei
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            // Everything is already released, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }
    }
}
