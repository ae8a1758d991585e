using Vallalia.Data;
using Vallalia.Data.DAL;
using Vallalia.Stamm;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace Vallalia.Steuern.EUeR
{
    /// <summary>
    /// Zugriff auf die EUeR-Daten (Zuordnung des ESt-Mandanten und Buchungszuordnungen)
    /// </summary>
    [CLSCompliant(false)]
    public static class EUeRDataManager
    {
        /// <summary>
        /// Hole EStMandant aus der Zuordung. Überladung um die Übergabe des zentralen Laufwerks nicht erzwingen zu müssen.
        /// Prüfungables vormaligem Aufruf von Mandant.GetSteuerMandant()
        /// </summary>
        /// <param name="FibuMandant">der Fibu-Mandant</param>
        /// <param name="EStMandant">der EStMandant wenn vorhanden</param>
        /// <returns>EUeRMandantStatus</returns>
        [EditorBrowsable(EditorBrowsableState.Never),Obsolete("Überladung mit Laufwerk verwenden.",true)]
        public static EUeRMandantStatusEnum SetEStMandant(Mandant FibuMandant, out Mandant EStMandant)
        {
            // Forwards to the overload with the central drive from the configuration. The method
            // is marked obsolete as an error, so callers must pass the drive themselves.
            return SetEStMandant(Config.Winmenue.ZentralesLaufwerk,FibuMandant,out EStMandant);
        } // public static EUeRMandantStatusEnum SetEStMandant(Mandant FibuMandant, out Mandant EStMandant)

        /// <summary>
        /// Hole EStMandant aus der Zuordung
        /// Prüfung ables vormaligem Aufruf von Mandant.GetSteuerMandant()
        /// </summary>
        /// <param name="laufwerk">Laufwerk des zentralen Datenverzeichnisses</param>
        /// <param name="FibuMandant"></param>
        /// <param name="EStMandant">der EStMandant wenn vorhanden</param>
        /// <returns>EUeRMandantStatus</returns>
        public static EUeRMandantStatusEnum SetEStMandant(string laufwerk, Mandant FibuMandant, out Mandant EStMandant)
        {
            // The drive is checked before the out parameter is set. A caller that catches this
            // exception therefore gets no defined value in EStMandant.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            } // if (string.IsNullOrEmpty(laufwerk))

            EStMandant = null;
            DbDataReader dr = null;

            // The argument is named FibuMandant, but this check runs only after EStMandant has
            // been set to null.
            if (FibuMandant == null)
            {
                throw new ArgumentNullException("FibuMandant darf nicht NULL sein!");
            } // if (FibuMandant == null)


            // Opens the central DrariRia database, where the mapping table MandantenEUeR lives; the
            // per-client tax data is in a different database.
            using (var DbCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
            {
                try
                {
                    double eStMandant = 0;
                    bool zeileGelesen = false;

                    string cmdText = "SELECT Mandantennummer FROM MandantenEUeR WHERE FibuMandant=@MandNr";

                    // The client number is passed as double to match the decimal column
                    // Mandantennummer, which is read back through GetDecimal below.
                    dr = VallaliaDataConnector.ExecuteReader(DbCon, cmdText, (double)FibuMandant.Nummer);
                    // No row at all means the accounting client is missing from the mapping table.
                    // This is reported as its own status, different from a row that holds 0.
                    if (dr.HasRows)
                    {
                        while (dr.Read())
                        {
                            // More than one row for the same accounting client makes the link
                            // ambiguous, so the second row is enough to stop. The early return
                            // leaves the reader to the finally block.
                            if (zeileGelesen)
                            {
                                return EUeRMandantStatusEnum.UngueltigeZuordnung;
                            } // if (zeileGelesen)
                            // The decimal is turned into a double. Any fraction stays until the
                            // uint cast below, which drops it; for example 12.7 looks up client
                            // 12.
                            eStMandant = (double)VallaliaSQLValues.GetDecimal(dr, 0);
                            zeileGelesen = true;
                        } // while (dr.Read())
                    }
                    else
                    {
                        return EUeRMandantStatusEnum.KeinFibuMandant;
                    } // if (dr.HasRows)
                    dr.Close();

                    // A stored 0 means the row exists but no income-tax client is linked yet.
                    if (eStMandant == 0)
                    {
                        return EUeRMandantStatusEnum.KeineZuordnung;
                    } // if (EStMandant == 0)
                    else if (eStMandant < 0)
                    {
                        return EUeRMandantStatusEnum.OhneEStMandant;
                    } // if (EStMandant < 0)

                    // Here the number is positive. A number that points to a client that does not
                    // exist counts as an invalid link, not as a missing one.
                    EStMandant = MandantenManager.GetMandant(laufwerk, (uint)eStMandant);

                    if (EStMandant == null)
                    {
                        return EUeRMandantStatusEnum.UngueltigeZuordnung;
                    } // if (EStMandant == null)

                    return EUeRMandantStatusEnum.EStMandantGefunden;
                } // try
                catch
                {
                    // Rethrows unchanged; the finally block still closes the reader before the
                    // connection is disposed.
                    throw;
                } // catch
                finally
                {
                    if (dr != null)
                    {
                        if (!dr.IsClosed)
                        {
                            dr.Close();
                        } // if (!dr.IsClosed)
                    } // if (dr != null)
                } // finally
            } // using (var DbCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
        } // public static EUeRMandantStatusEnum SetEStMandant(string laufwerk, Mandant FibuMandant, out Mandant EStMandant)

        /// <summary>
        /// Hole alle Buchungszuordnungen aus StfDaten.mdb für einen bestimmten Zeitraum
        /// </summary>
        /// <param name="FibuMandant">Fibu-Mandant</param>
        /// <param name="zrNummer">Zeitraumnummer</param>
        /// <returns>Liste der EUeRBuchzuordnung</returns>
        public static EUeRBuchZuordnungen GetBuchZuordnungen(Mandant FibuMandant, uint zrNummer)
        {
            // Makes sure the mapping table exists in the client's tax database before it is read,
            // so a new client does not fail on a missing table.
            string[] sCheckTables = {"EUeRZuordnungSachverhalt"};
            DbChecker.CheckTables(Config.Winmenue.ZentralesLaufwerk,VallaliaDbTypEnum.Steuern,
                                  FibuMandant.Nummer, sCheckTables);
            // The list holds the period number. Rows are loaded only for that period, so the list
            // never mixes periods.
            EUeRBuchZuordnungen list = new EUeRBuchZuordnungen(zrNummer);

            using (var DbCon = new VallaliaDbConnection(Config.Winmenue.ZentralesLaufwerk,
                                                   VallaliaDbTypEnum.Steuern, FibuMandant.Nummer, true))
            {
                string cmdText = "SELECT Konto, Zeitraum, Bereich, Erfassung, Steuersatz";
                cmdText += " FROM EUeRZuordnungSachverhalt WHERE Zeitraum = @zeitraum";

                using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(DbCon, cmdText, zrNummer))
                {
                    while (dr.Read())
                    {
                        EUeRBuchZuordnung BuchZuordnung = new EUeRBuchZuordnung();

                        BuchZuordnung.Konto = (ulong)VallaliaSQLValues.GetDecimal(dr, 0);
                        // The stored short values are cast to narrower types without a check. A
                        // rate or area above 255 would wrap silently in the byte casts.
                        BuchZuordnung.Zeitraum = (uint)VallaliaSQLValues.GetShort(dr, 1);
                        BuchZuordnung.ErfassungsBereich = (byte)VallaliaSQLValues.GetShort(dr, 2);
                        BuchZuordnung.ErfassungsNummer = (uint)VallaliaSQLValues.GetInt(dr, 3);
                        BuchZuordnung.Steuersatz = (byte)VallaliaSQLValues.GetShort(dr, 4);

                        list.Add(BuchZuordnung);
                    } // while (dr.Read())
                } // using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(DbCon, cmdText, zrNummer))
            } // using (var DbCon = new VallaliaDbConnection(Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Steuern, FibuMandant.Nummer, true))

            return list;
        } // GetBuchZuordnungen(Mandant FibuMandant, uint zrNummer)

        /// <summary>
        /// Speichere alle Buchungszuordnungen in StfDaten.mdb
        /// </summary>
        /// <param name="ZrNummer">Zeitraumnummer</param>
        /// <param name="Liste">gefundene Zuordnungen</param>
        [Obsolete("Überladung mit Laufwerk verwenden.")]
        public static void SaveBuchZuordnungen(Mandant FibuMandant, uint ZrNummer, EUeRBuchZuordnungen Liste)
        {
            // Obsolete shortcut that uses the configured central drive.
            SaveBuchZuordnungen(Config.Winmenue.ZentralesLaufwerk,FibuMandant,ZrNummer,Liste);
        } // public static void SaveBuchZuordnungen(Mandant FibuMandant,uint ZrNummer, EUeRBuchZuordnungen Liste)

        /// <summary>
        /// Speichere alle Buchungszuordnungen in StfDaten.mdb
        /// </summary>
        /// <param name="laufwerk">Laufwerk des zentralen Datenverzeichnisses</param>
        /// <param name="FibuMandant">Fibu-Mandant</param>
        /// <param name="ZrNummer">Zeitraumnummer</param>
        /// <param name="Liste">gefundene Zuordnungen</param>
        public static void SaveBuchZuordnungen(string laufwerk,Mandant FibuMandant, uint ZrNummer, EUeRBuchZuordnungen Liste)
        {
            // Unlike the read path, this connection is opened with false and does not check the
            // table first, so the table must already exist.
            using (var DbCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Steuern, FibuMandant.Nummer, false))
            {
                try
                {
                    string cmdText = "SELECT Konto, Zeitraum, Bereich, Erfassung, Steuersatz";
                    cmdText += " FROM EUeRZuordnungSachverhalt WHERE Zeitraum = @zeitraum";

                    DbCommand DbCmd = DbCon.CreateCommand();
                    DbDataAdapter DbDtAdapter = VallaliaConnection.GetDataAdapter(DbCmd.Connection);
                    DbCommandBuilder DbCmBuilder = VallaliaConnection.GetCommandBuilder(DbCmd.Connection);

                    DataSet DbDataset = new DataSet();
                    DbCmd.CommandText = cmdText;
                    DbParameter ZeitraumParam = DbCmd.CreateParameter();
                    ZeitraumParam.ParameterName = "@zeitraum";
                    // The period is passed as int; a uint above int.MaxValue would wrap to a
                    // negative number.
                    ZeitraumParam.Value = (int)ZrNummer;
                    DbCmd.Parameters.Add(ZeitraumParam);
                    DbDtAdapter.SelectCommand = DbCmd;
                    DbDtAdapter.Fill(DbDataset);

                    // The brackets let the command builder quote column names that might clash
                    // with reserved words in the generated INSERT, UPDATE and DELETE statements.
                    DbCmBuilder.QuotePrefix = "[";
                    DbCmBuilder.QuoteSuffix = "]";
                    DbCmBuilder.DataAdapter = DbDtAdapter;

                    // Account, period, area and entry number form the key, with the rate as the
                    // only data column. Rows.Find needs this primary key, and the column order
                    // must match the SELECT.
                    DataColumn[] Keys = new DataColumn[4];
                    Keys[0] = DbDataset.Tables[0].Columns[0];
                    Keys[1] = DbDataset.Tables[0].Columns[1];
                    Keys[2] = DbDataset.Tables[0].Columns[2];
                    Keys[3] = DbDataset.Tables[0].Columns[3];
                    DbDataset.Tables[0].PrimaryKey = Keys;

                    foreach (EUeRBuchZuordnung Zuordnung in Liste)
                    {
                        object[] Values = {Zuordnung.Konto, Zuordnung.Zeitraum, Zuordnung.ErfassungsBereich, Zuordnung.ErfassungsNummer};

                        // A rate of 0 means no assignment. An existing row is deleted, and a
                        // missing row is skipped, so saving 0 twice is harmless.
                        if (Zuordnung.Steuersatz == 0)
                        {
                            DataRow DeleteZeile = DbDataset.Tables[0].Rows.Find(Values);
                            if (DeleteZeile != null)
                            {
                                DeleteZeile.Delete();
                            } // if (DeleteZeile != null)
                        }
                        else
                        {
                            DataRow ZuordnungsZeile = DbDataset.Tables[0].Rows.Find(Values);
                            if (ZuordnungsZeile == null)
                            {
                                // A new row takes only the four key values; the rate is set on the
                                // next line for both new and existing rows.
                                ZuordnungsZeile = DbDataset.Tables[0].Rows.Add(Values);
                            }

                            ZuordnungsZeile[4] = Zuordnung.Steuersatz;
                        }
                    } // foreach (EUeRBuchZuordnung Zuordnung in Liste)

                    // Writes all deletes, inserts and updates for this period in one call; rows
                    // not named in the list stay as they are.
                    DbDtAdapter.Update(DbDataset);
                }
                catch
                {
                    throw;
                } // catch
            } // using (var DbCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Steuern, FibuMandant.Nummer, false))
        } // SaveBuchZuordnungen(string laufwerk, Mandant FibuMandant, uint ZrNummer, EUeRBuchZuordnungen Liste)
    }  // public static class EUeRDataManager

    } // namespace Vallalia.Steuern.EUeR
