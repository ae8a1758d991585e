/*
 * Loads and saves client master data (Mandanten) kept in the organisation database and in
 * per-client databases. Each client is read from one joined row, and its columns are used strictly
 * by position. GetSelectSql builds a SELECT over Mandanten, MandantenREW and MandantenREW2, and
 * optionally MandantenAfA. LoadFromReader then consumes the 78 base columns in the order of
 * mandBaseFieldList, and LoadAfaFromReader reads the next 23 from afaOffset, so the field lists
 * and both readers must change together. Two static caches, listMandanten and listFibuMands, are
 * filled on first use and shared by all callers; RemoveMandanten resets only the first. Writes
 * either run UPDATE-then-INSERT statements or make a DataAdapter/CommandBuilder round trip in a
 * transaction, and most stamp the change with the user from GetLoggedInUser.
 */
namespace Vallalia.Stamm
{
    using Vallalia.BusinessObjects;
    using Vallalia.ComponentModel;
    using Vallalia.Data;
    using Vallalia.IO;
    using Vallalia.Security;
    using Vallalia.Steuern;
    using Vallalia.Steuern.EUeR;
    using Microsoft.VisualBasic;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using static System.Environment;
    using System.Transactions;

    /// <summary>
    /// Verwaltung der Mandantenstammdaten.
    /// </summary>
    [CLSCompliant(false)]
    public class MandantenManager : IDisposable
    {
        /// <summary>
        /// Number of Mandanten-table columns at the start of mandBaseFieldList. Counting the list
        /// gives 21 (Mandantennummer to Land), so it is also the index of the first MandantenREW
        /// column in the SELECT built by GetSelectSql.
        /// </summary>
        private const int rewOffset = 21;
        /// <summary>
        /// Column index at which the MandantenAfA fields start. mandBaseFieldList names exactly 78
        /// columns (indices 0 to 77), so the 23 AfA columns appended by GetSelectSql(true) sit at
        /// indices 78 to 100. Adding or removing a base column shifts this index, and
        /// LoadAfaFromReader would then read the wrong fields without any error.
        /// </summary>
        private const int afaOffset = 78;

        #region Feldlisten
        /// <summary>
        /// LoadFromReader reads this column list strictly by position, fetching each field with an
        /// incrementing index rather than by name, so the order here must match the order of reads
        /// there. Mandanten columns come first, then MandantenREW, with the MandantenREW2 columns
        /// mixed in at fixed places. EuroDifferenzKonto has no table prefix, so the database
        /// resolves it among the joined tables.
        /// </summary>
        private const string mandBaseFieldList =
            @"Mandanten.Mandantennummer, Mandanten.Mandantenname, Mandanten.Laufwerk, 
Mandanten.Adresscode, Mandanten.Suchname, Mandanten.Rechtsform, Mandanten.Portaltransfer, 
Mandanten.SbStamm, Mandanten.LizenzKennung, Mandanten.Passwort, Mandanten.Austritt,
Mandanten.BMStammdaten, Mandanten.Lizenznehmer, Mandanten.AttOnServer, 
Mandanten.TeilnahmeBelegmaster, Mandanten.BMDebitorenschluessel, Mandanten.BMKeinFibufax, 
Mandanten.Erstanlage, Mandanten.SachbearbeiterErstanlage, Mandanten.UnterMandantVon, 
Mandanten.Land,
MandantenREW.ZeitraumFibu, MandantenREW.StellenSachkonten, MandantenREW.ZeitraumBilanz, 
MandantenREW.SammelkontoDebitor, MandantenREW.SammelkontoKreditor, EuroDifferenzKonto, 
MandantenREW.Kontenrahmen, MandantenREW.Versteuerung, MandantenREW.Abschluss, MandantenREW.StandardGliederung,
MandantenREW.UstBeraterdaten, MandantenREW.UStZeitraum, MandantenREW.UStScheckdruck, MandantenREW.UStFristverlaengerung,
MandantenREW.Kostenstellen, MandantenREW.Kostentraeger, MandantenREW.Mahnintervall1, MandantenREW.Mahnintervall2, 
MandantenREW.Mahnintervall3, MandantenREW.Mahnintervall4, MandantenREW.Adressenarchiv,
MandantenREW.AnzKomErf, MandantenREW.AnzKorErf, MandantenREW.BelegNummerDatum2, MandantenREW.BelegNummerDatum2Bilanz,
MandantenREW.ErfassungsTextMehrzeilig, MandantenREW.StandardAuswertung, MandantenREW.ObligoNummerFactoring, 
MandantenREW.OposDebitoren, MandantenREW.OposKreditoren, MandantenREW.OposSachkonten, MandantenREW.SOLMEREXWarnung, 
MandantenREW.etaxberaternr, MandantenREW.etaxmandantnr, MandantenREW.EDBilanz, MandantenREW.Periodenbuchung,
MandantenREW.BilanziererNichtNachHGB, MandantenREW.EDBNrFibu, MandantenREW.EDMNrFibu, MandantenREW.EDBNrLohn, 
MandantenREW.EDMNrLohn, MandantenREW.EDBNrDivers, MandantenREW.EDMNrDivers, MandantenREW.AnlagPro, 
MandantenREW.AnzSkontoDaten, MandantenREW2.EDPersonID, MandantenREW2.CreditorIdentifier, MandantenREW.AfAZugriff, 
MandantenREW.automatischeGewinnverteilung, MandantenREW2.MabexFlags, MandantenREW.ArchivDebitoren, 
MandantenREW.ArchivKreditoren, MandantenREW.UStIDNr, MandantenREW.Steuersperre, MandantenREW.UStHauptbetrieb,
MandantenREW.SteuerschluesselDebitor, MandantenREW.SteuerschluesselKreditor";

        /// <summary>
        /// AfA columns that are appended after the base list when GetSelectSql is called with true.
        /// LoadAfaFromReader reads each one at afaOffset plus its position in this list, so entry 0
        /// (Berechnung) is read at 78 and entry 22 (KontoAHKMinderungfuerKfz) at 100.
        /// </summary>
        private const string mandAfaFieldList =
            @"MandantenAfA.Berechnung, MandantenAfA.AfaRecht, MandantenAfA.Rundung, MandantenAfA.Einfach, MandantenAfA.Sonderafa,
MandantenAfA.Ford, MandantenAfA.KontoAfA, MandantenAfA.KontoSAfA, MandantenAfA.KontoFoerdermittel, MandantenAfA.KontoGWG,
MandantenAfA.KontoKalkAV, MandantenAfA.KontoKalkAfA, MandantenAfA.ZeitraumAfA, MandantenAfA.BuchenNurWj, MandantenAfA.BerechnenAuto,
MandantenAfA.BerechnenVorweg, MandantenAfA.EuroErinnerung, MandantenAfA.KontoSonstigeErtraege, MandantenAfA.Prueflauf,
MandantenAfA.ExportArtFibu, MandantenAfA.WertVollabgang, MandantenAfA.KontoAHKMinderungohneKfz, MandantenAfA.KontoAHKMinderungfuerKfz";
        #endregion

        /// <summary>
        /// Process-wide cache of all clients. GetMandanten(VallaliaDbConnection) fills it, and
        /// GetMandant(string, uint) adds to it while it exists; null means it has not been loaded.
        /// Being static, it is shared by every caller and every MandantenManager instance until
        /// RemoveMandanten sets it back to null.
        /// </summary>
        private static Mandanten listMandanten;
        /// <summary>
        /// Separate process-wide cache of the clients that have a MandantenREW row.
        /// GetFibuMandanten fills it once and GetFibuMandantenNachAbschluss resolves numbers
        /// against it. RemoveMandanten does not reset it, so it stays as loaded for the rest of the
        /// process.
        /// </summary>
        private static Mandanten listFibuMands = null;

        /// <summary>
        /// Prepared SELECT for one client by number. The constructor creates it on the connection
        /// passed in, and both instance LoadMandant methods reuse it. Dispose releases it and sets
        /// the field to null.
        /// </summary>
        private DbCommand cmd;
        /// <summary>
        /// The only parameter of cmd. Each instance LoadMandant call overwrites its Value before
        /// executing, so the value is shared between the two instance methods.
        /// </summary>
        private readonly DbParameter mdNrParam;

        /// <summary>
        /// Finalisiert die Instanz.
        /// </summary>
        ~MandantenManager()
        {
            // Runs only when Dispose() was not called. Passing false skips cmd, because a managed
            // object reached from a finalizer may already have been finalized itself.
            this.Dispose(false);
        }

        /// <summary>
        /// Erstellt einen neuen MandantenManager.
        /// </summary>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        public MandantenManager(VallaliaDbConnection org)
        {
            // The command is created on org, and the manager disposes only this command, never
            // org. The caller therefore keeps ownership of org and must keep it usable for as long
            // as this instance runs queries.
            this.cmd = org.CreateCommand();
            // Uses the full SELECT including the AfA columns, so a reader from this command can
            // feed both LoadFromReader and LoadAfaFromReader. The text is fixed here once; later
            // calls only change the parameter value.
            this.cmd.CommandText = GetSelectSql(true) + " WHERE " +
                "Mandanten.Mandantennummer = @MdNr";

            this.mdNrParam = this.cmd.CreateParameter();
            // Typed Double because Mandantennummer is compared as a floating-point number
            // throughout this class; the other lookups pass the number cast to double for the same
            // reason.
            mdNrParam.DbType = DbType.Double;
            mdNrParam.Direction = ParameterDirection.Input;
            this.cmd.Parameters.Add(this.mdNrParam);
        }

        /// <summary>
        /// Schreibt die aktualisierten Mandantenstammdaten in die Organisationsdatenbank.
        /// </summary>
        /// <param name="laufwerk">Laufwerk.</param>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="mandant">Mandant, der aus der Organisationsdatenbank geladen wurde.</param>
        /// <exception cref="System.ArgumentException">
        /// laufwerk ist null oder leer.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// org oder mandant ist null (<see langword="Nothing" /> in Visual Basic).
        /// </exception>
        public static void UpdateMandant(string laufwerk, VallaliaDbConnection org, MandantBase mandant)
        {
            // The drive is passed to GetLoggedInUser to build the change stamp. Checking it first
            // means no transaction is opened for a call that could not stamp the change.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            }

            if (org == null)
            {
                throw new ArgumentNullException(nameof(org));
            }

            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }

            // Resolved before the transaction starts. If GetLoggedInUser throws
            // AccessDeniedException because nobody is logged in, nothing is written. The name is
            // cut to at most 50 characters.
            string user = GetLoggedInUser(laufwerk, 50);

            // Stammdaten
            using (VallaliaDbTransaction trans = org.StartTransaction())
            {
                // Writes only Rechtsform and the change stamp (NOW() plus the user); all other
                // fields of mandant are left as they are in the database. The arguments follow the
                // order of the placeholders: Rechtsform as long, the user, then the number.
                string sql = "UPDATE Mandanten" +
                    " SET Rechtsform=@Rechtsform, Aenderung = NOW(), SachbearbeiterAenderung = @SachbearbeiterAenderung" +
                    " WHERE Mandantennummer=@Mandantennummer";

                VallaliaDataConnector.ExecuteNonQuery(org, sql,
                    (long)mandant.Rechtsform, user, mandant.Nummer);

                // When StartTransaction yields null, the UPDATE has already run without a commit
                // at this point; otherwise Commit makes it permanent. Disposing the transaction
                // without Commit after an exception leaves the UPDATE uncommitted.
                if (trans != null)
                {
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Fragt die Daten des Mandanten vom Server ab.
        /// </summary>
        /// <param name="nummer">Mandantennummer.</param>
        /// <returns>
        /// Mandantenstammdaten.
        /// </returns>
        public Mandant LoadMandant(uint nummer)
        {
            // Replaces any value left by a previous call; the command text never changes between
            // calls.
            this.mdNrParam.Value = nummer;

            // SingleRow lets the provider stop after the first row. A number with no client yields
            // null rather than an exception.
            using (var reader = this.cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow))
            {
                if (reader.Read())
                {
                    var mand = new Mandant();
                    // LoadFromReader fills columns 0 to 77 and throws for an invalid number. The
                    // AfA reader then reads the same row from afaOffset, which works only because
                    // the constructor's SQL includes the AfA columns.
                    LoadFromReader(mand, reader);
                    LoadAfaFromReader(mand.Anlagenbuchhaltung, reader);
                    return mand;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Fragt die Daten des Mandanten ab.
        /// </summary>
        /// <typeparam name="T">Mandantentyp.</typeparam>
        /// <param name="nummer">Mandantennummer.</param>
        /// <returns>
        /// Mandantenstammdaten.
        /// </returns>
        public T LoadMandant<T>(uint nummer) where T : MandantBase, new()
        {
            // Same lookup as the non-generic overload, but the caller picks the concrete type. The
            // AfA block is filled only for Mandant and its subclasses, because only that type
            // carries Anlagenbuchhaltung.
            this.mdNrParam.Value = nummer;

            using (var reader = this.cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    T mand = new T();
                    LoadFromReader(mand, reader);

                    // IsAssignableFrom is true for Mandant itself and for any subclass. For
                    // MandantBase or other types, the AfA columns are still selected by the shared
                    // command but are not read.
                    if (typeof(Mandant).IsAssignableFrom(typeof(T)))
                    {
                        LoadAfaFromReader((mand as Mandant).Anlagenbuchhaltung, reader);
                    }

                    return mand;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Liefert die Kontendaten des Mandanten.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void LoadSachkonten(VallaliaDbConnection mandRew, Mandant mandant)
        {
            // Obsolete with error set to true, so no code can compile against it. It forwards with
            // the central drive from the configuration and with no organisation or REW connection.
            LoadSachkonten(Config.Winmenue.ZentralesLaufwerk, mandRew, null, null, mandant);
        }

        /// <summary>
        /// Liefert die Kontendaten des Mandanten.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void LoadSachkonten(VallaliaDbConnection mandRew, VallaliaDbConnection orgCon,
            VallaliaDbConnection rewCon, MandantBase mandant)
        {
            // Also obsolete with error set to true. It forwards both connections unchanged and
            // fills in only the central drive from the configuration.
            LoadSachkonten(Config.Winmenue.ZentralesLaufwerk, mandRew, orgCon, rewCon, mandant);
        }

        /// <summary>
        /// Liefert die Kontendaten des Mandanten.
        /// </summary>
        /// <param name="laufwerk">Installationslaufwerk.</param>
        /// <param name="mandRew">Verbindung zur Rechnungswesen-Mandantendatenbank.</param>
        /// <param name="orgCon">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="rewCon">Verbindung zur Rechnungswesen-Organisationsdatenbank.</param>
        /// <param name="mandant">Mandant, dessen Kontendaten zurückgegeben werden sollen.</param>
        public static void LoadSachkonten(
            string laufwerk, VallaliaDbConnection mandRew, VallaliaDbConnection orgCon,
            VallaliaDbConnection rewCon, MandantBase mandant)
        {
            // Replaces the client's Sachkonten with the accounts KontenManager loads for this
            // number. mandant and its Rechnungswesen are used without a null check.
            mandant.Rechnungswesen.Sachkonten = KontenManager.GetKontenMandant(laufwerk,
                mandRew, mandant.Nummer, orgCon, null, rewCon);
        }

        /// <summary>
        /// Ermittelt die Wirtschaftsjahre des Mandanten.
        /// </summary>
        /// <param name="laufwerk">Installationslaufwerk.</param>
        /// <param name="reweData">Mandantenstamm und Rechnungswesen Mandantendaten.</param>
        /// <exception cref="System.ArgumentException">
        /// laufwerk ist null oder leer.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// reweData ist null (<see langword="Nothing" /> in Visual Basic).
        /// </exception>
        public static void LoadZeitraeume(string laufwerk, MandantREW reweData)
        {
            // Checked before any database access, because ZeitraumManager needs the drive to find
            // the client's data.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            }

            if (reweData == null)
            {
                throw new ArgumentNullException(nameof(reweData));
            }

            // Loads the fiscal years by drive and client number, so reweData.Mandant must be set
            // for its number to be read.
            reweData.Wirtschaftsjahre = ZeitraumManager.GetZeitraeume(laufwerk, reweData.Mandant.Nummer);
        }

        /// <summary>
        /// Ermittelt die Wirtschaftsjahre des Mandanten.
        /// </summary>
        public static void LoadZeitraeume(VallaliaDbConnection mandRew, MandantREW reweData)
        {
            if (mandRew == null)
            {
                throw new ArgumentNullException(nameof(mandRew));
            }

            if (reweData == null)
            {
                throw new ArgumentNullException(nameof(reweData));
            }

            // Reads from an already open client REW connection and needs no number, so the
            // connection passed must belong to reweData's client.
            reweData.Wirtschaftsjahre = ZeitraumManager.GetZeitraeume(mandRew);
        }

        /// <summary>
        /// Ermittelt die Wirtschaftsjahre des Mandanten.
        /// </summary>
        public static void LoadZeitraeume(VallaliaDbConnection mandRew, Mandant mandant)
        {
            // Has no argument checks; GetLetztesBuchungsDatum uses it when the fiscal years are
            // not loaded yet.
            mandant.Rechnungswesen.Wirtschaftsjahre = ZeitraumManager.GetZeitraeume(mandRew);
        }

        /// <summary>
        /// Liefert einen bestimmten Mandanten aus dem Mandantenstamm.
        /// </summary>
        /// <param name="mdtNr">Mandantennummer.</param>
        /// <returns>
        /// Mandantendaten.
        /// </returns>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Mandant GetMandant(uint mdtNr)
        {
            // Obsolete with error set to true; it forwards with the central drive from the
            // configuration.
            return GetMandant(Config.Winmenue.ZentralesLaufwerk, mdtNr);
        }

        /// <summary>
        /// Liefert einen Mandanten aus dem Mandantenstamm.
        /// </summary>
        /// <param name="laufwerk">Installationslaufwerk.</param>
        /// <param name="nummer">Mandantennummer.</param>
        /// <returns>
        /// Mandantendaten.
        /// </returns>
        public static Mandant GetMandant(string laufwerk, uint nummer)
        {
            // Checks the cache first. A hit returns the cached object itself, so changes a caller
            // makes to it act on the instance every later cache lookup returns.
            if (listMandanten != null)
            {
                Mandant mand = listMandanten.GetMandant(nummer);

                if (mand != null)
                    return mand;
            }

            // The drive is validated only after a cache miss, so a cached client is returned even
            // when the drive is empty.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            }

            // Opens a connection just for this lookup; it is closed when the using block ends, so
            // a cache miss costs one connection per call.
            using (VallaliaDbConnection org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
            {
                string cmdText = GetSelectSql(true) + " WHERE " +
                    "Mandanten.Mandantennummer = @MdNr";

                using (var reader = VallaliaDataConnector.ExecuteReader(org,
                    cmdText, (double)nummer))
                {
                    if (reader.Read() == false)
                    {
                        return null;
                    }

                    Mandant mand = new Mandant();
                    LoadFromReader(mand, reader);
                    LoadAfaFromReader(mand.Anlagenbuchhaltung, reader);

                    // The client is added only if the cache already exists. Without a loaded cache
                    // nothing is stored, and the next call for the same number queries the
                    // database again.
                    listMandanten?.AddMandant(mand);

                    return mand;
                }
            }
        }


        /// <summary>
        ///  Gibt zurück ob es einen Mandanten mit diese Nummer schon gibt. 
        /// </summary>
        /// <param name="laufwerk">Installationslaufwerk.</param>
        /// <param name="nummer">Mandantennummer.</param>
        /// <returns>
        /// bool
        /// </returns>
        public static bool ExistsMandantnumnmer(string laufwerk, uint nummer)
        {
            // Validation mirrors GetMandant, but the cache is not consulted; this method always
            // asks the database.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            }

            using (VallaliaDbConnection org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
            {
                // Reads the number of the matching client as a scalar. An existing client yields
                // its own number, which is at least 1 for valid clients, so any result above 0
                // means the number is taken.
                return VallaliaDataConnector.ExecuteScalarInt(org, "SELECT Mandantennummer FROM mandanten WHERE Mandantennummer = @MdNr" , (double)nummer) > 0; 
            }

        }

        /// <summary>
        /// Fragt die  Verknüpfung der Tantieme Konten ab.
        /// </summary>
        /// <param name="laufwerk">Laufwerk</param>
        /// <param name="nummer">Mandantennummer</param>
        /// <returns>Ausgabe von Kontenplan ID als Key und kontonummer als value</returns>
        public static Dictionary<KontoTantieme, long> LoadKotenTantieme(string laufwerk, uint nummer)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            }

            using (VallaliaDbConnection org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
            {
                // Delegates with a connection that lives only for this call.
                return LoadKotenTantieme(org, nummer);
            }
        }

        /// <summary>
        /// Fragt die  Verknüpfung der Tantieme Konten ab.
        /// </summary>
        /// <param name="orgCon">Organisationsdatenbank</param>
        /// <param name="nummer">Mandantennummer</param>
        /// <returns>Ausgabe von Kontenplan ID als Key und kontonummer als value</returns>
        public static Dictionary<KontoTantieme, long> LoadKotenTantieme(VallaliaDbConnection orgCon, uint nummer)
        {
            // The connection is the only argument checked; the number is used as given.
            if(orgCon == null)
            {
                throw new ArgumentNullException(nameof(orgCon));
            }

            // Stays empty when the client has no MandantenREW row. Otherwise it holds exactly
            // three entries, Aufwand, Forderung and Rueckstellung, filled from columns 0 to 2 in
            // that order.
            Dictionary<KontoTantieme, long> returnValue = new Dictionary<KontoTantieme, long>();
            string sql = "SELECT KontoTantiemeAufwand, KontoTantiemeForderung, KontoTantiemeRueckstellung FROM MandantenREW WHERE Mandantennummer = @MdNr";

            using(var reader = VallaliaDataConnector.ExecuteReader(orgCon, sql, (double)nummer))
            {
                if(reader.Read())
                {
                    returnValue.Add(KontoTantieme.Aufwand, VallaliaSQLValues.GetLong(reader, 0));
                    returnValue.Add(KontoTantieme.Forderung, VallaliaSQLValues.GetLong(reader, 1));
                    returnValue.Add(KontoTantieme.Rueckstellung, VallaliaSQLValues.GetLong(reader, 2));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Findet innherhalb des Kontenrahmen eines Mandanten zu der zugehörigen Kontonummer Tantiemekonten.
        /// </summary>
        /// <param name="kontenplanNr">ID des angeforderten Kontenrahmens</param>
        /// <param name="kontoNummern">Kontonummern zum Kontenrahmen.
        /// Kontenrahmen -> Liste aus Kontonummer zu Kontenrahmen -> Kontonummer als Key; 
        /// Kontonummer alternativ als List aus KeyValuePairs Kontenrahmen als (Key), Kontonummer als Value</param>
        /// <param name="tantiemeKontenAlt">Alte Tantiemen Konten Definition, befindet sich teilweise in der Mandantendatenbank</param>
        /// <returns>Tantiemen Konten kommen jeweils als Item1 (Aufwand; Sonstiger betrieblicher Aufwand), Item2 (Forderung, Aufwand; Aus Bonus und Rabatt), Item3 (Rückstellung; Sonstige Rückstellung)</returns>
        public static Dictionary<KontoTantieme,long> FindKotenTantiemePgIds(long kontenplanNr, Dictionary<long, List<KeyValuePair<long, string>>> kontoNummern, Dictionary<KontoTantieme,long> tantiemeKontenAlt)
        {
            // For each old Tantieme account with a positive number, this searches every group in
            // kontoNummern for an entry of the requested Kontenrahmen whose text parses to the
            // same number, and records that group's key. Example: tantiemeKontenAlt[Aufwand] =
            // 4900, kontenplanNr = 3 and kontoNummern[17] containing (3, "4900") give
            // result[Aufwand] = 17. Keys whose number is 0 or negative, and accounts with no
            // match, are left out of the result.
            Dictionary<KontoTantieme,long> tantiemenKonten = new Dictionary<KontoTantieme, long>();

            foreach(KontoTantieme key in tantiemeKontenAlt.Keys)
            {
                // Non-positive numbers mean no old account is defined, so no search is done for
                // that key.
                if (tantiemeKontenAlt[key] > 0)
                {
                    foreach (var pgKey in kontoNummern.Keys)
                    {
                        foreach(var kontonummer in kontoNummern[pgKey])
                        {
                            // Every condition must hold: the same Kontenrahmen, a non-empty text
                            // that parses as an unsigned number above zero, and equality with the
                            // old account. Text with letters or a leading minus fails TryParse and
                            // is skipped.
                            if (kontonummer.Key == kontenplanNr && !string.IsNullOrEmpty(kontonummer.Value) && ulong.TryParse(kontonummer.Value, out ulong kontoValue) && kontoValue > 0 && tantiemeKontenAlt[key] == (long)kontoValue)
                            {
                                tantiemenKonten.Add(key, pgKey);
                                // Exits only the loop over this group's entries; the outer loop
                                // still goes on to the remaining groups.
                                break;
                            }
                        }
                    }
                }
            }
            return tantiemenKonten;
        }

        /// <summary>
        /// Drops the all-clients cache so the next GetMandanten or GetMandant reads from the
        /// database again; listFibuMands stays filled. GC.Collect then forces a collection so the
        /// dropped list can be reclaimed at once.
        /// </summary>
        public static void RemoveMandanten()
        {
            listMandanten = null;
            GC.Collect();
        }

        /// <summary>
        /// Liefert die Mandanten aus dem Mandantenstamm.
        /// </summary>
        /// <returns>
        /// Liste aller Mandanten.
        /// </returns>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Mandanten GetMandanten()
        {
            // Obsolete with error set to true; it forwards with the central drive from the
            // configuration.
            return GetMandanten(Config.Winmenue.ZentralesLaufwerk);
        }

        /// <summary>
        /// Liefert die Mandanten aus dem Mandantenstamm.
        /// </summary>
        /// <param name="ZLw">Zentrales Laufwerk.</param>
        /// <returns>
        /// Liste aller Mandanten.
        /// </returns>
        public static Mandanten GetMandanten(string ZLw)
        {
            // The cache is filled through GetMandanten(VallaliaDbConnection), so a connection is
            // opened only while the cache is empty.
            if (listMandanten == null)
            {
                using (var org = new VallaliaDbConnection(ZLw, VallaliaDbTypEnum.Org, true))
                {
                    return GetMandanten(org);
                }
            }
            else
            {
                return listMandanten.Clone() as Mandanten;
            }
        }

        /// <summary>
        /// Liefert die Mandanten aus dem Mandantenstamm.
        /// </summary>
        public static Mandanten GetMandanten(VallaliaDbConnection orgCon)
        {
            // The first call builds the cache from all clients ordered by number. Later calls
            // ignore orgCon and answer from the cache, even if orgCon points to a different
            // organisation database.
            if (listMandanten == null)
            {
                var liste = new Mandanten();
                // The variable holds the whole statement, with the AfA columns included, sorted
                // ascending by client number.
                string fieldList = GetSelectSql(true) + " ORDER BY Mandanten.Mandantennummer ASC";
                using (var reader = VallaliaDataConnector.ExecuteReader(orgCon, fieldList))
                {
                    while (reader.Read())
                    {
                        Mandant mand = new Mandant();
                        // Rows whose number lies outside 1 to int.MaxValue are skipped rather than
                        // thrown, so one bad master record does not block the whole list.
                        if (LoadFromReader(mand, reader, false))
                        {
                            LoadAfaFromReader(mand.Anlagenbuchhaltung, reader);
                            liste.AddMandant(mand);
                        }
                    }
                }
                // Assigned only after the reader has finished, so an exception while reading
                // leaves the cache null and the next call tries again.
                listMandanten = liste;
            }
            return listMandanten.Clone() as Mandanten;
        }

        /// <summary>
        /// Liefert alle Mandanten aus dem Mandantenstamm.
        /// </summary>
        /// <returns>
        /// Liste aller Mandanten.
        /// </returns>
        public static BindingListView<T> GetMandanten<T>(string wmDrive) where T : MandantBase, new()
        {
            // Not cached: each call opens its own connection and loads all clients as T. The
            // connection is closed once the list has been built.
            using (var org = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Org, true))
            {
                return new BindingListView<T>(
                    LoadMandanten<T>(org));
            }
        }

        /// <summary>
        /// Liefert alle Mandanten.
        /// </summary>
        /// <typeparam name="T">Mandantentyp.</typeparam>
        /// <returns>
        /// Liste aller Mandanten.
        /// </returns>
        public static List<T> LoadMandanten<T>(VallaliaDbConnection org) where T : MandantBase, new()
        {
            // A null number list means no filter, so all clients are loaded.
            return LoadMandanten<T>(org, null);
        }

        /// <summary>
        /// Liefert alle Mandanten oder nur die aus der Liste.
        /// </summary>
        /// <typeparam name="T">Mandantentyp.</typeparam>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="nummer">Liste der Mandantennummern.</param>
        /// <returns>
        /// Liste der Mandanten.
        /// </returns>
        public static List<T> LoadMandanten<T>(VallaliaDbConnection org, ICollection<int> nummer, System.Threading.CancellationToken cancellationToken = default)
            where T : MandantBase, new()
        {
            if (org == null)
            {
                throw new ArgumentNullException(nameof(org));
            }

            // Only Mandant and its subclasses hold AfA data, so for other types the AfA columns
            // and join are left out of the SQL. The base columns keep their positions either way.
            bool includeAfa = typeof(Mandant).IsAssignableFrom(typeof(T));
            // The numbers are written into the SQL text as an IN list: for nummer {5, 12} the
            // filter reads WHERE Mandanten.Mandantennummer IN (5,12). A null or empty collection
            // gives no filter at all and therefore returns every client, not an empty result.
            string filter = nummer?.Count > 0 ?
                "\r\nWHERE Mandanten.Mandantennummer IN (" + string.Join(",", nummer) + ")" :
                null;

            string sql = GetSelectSql(includeAfa) + filter + "\r\nORDER BY Mandanten.Mandantennummer ASC";

            var mandanten = new List<T>();

            using (var reader = VallaliaDataConnector.ExecuteReader(org, sql))
            {
                // Checked once before the first row and then at every 20th row (i = 20, 40, ...),
                // so a cancellation takes effect within at most 20 rows and surfaces as
                // OperationCanceledException.
                cancellationToken.ThrowIfCancellationRequested();
                int i = 0;
                while (reader.Read())
                {
                    if (++i % 20 == 0)
                        cancellationToken.ThrowIfCancellationRequested();

                    T mand = new T();
                    // Invalid numbers are skipped silently, as in GetMandanten.
                    if (LoadFromReader(mand, reader, false))
                    {
                        if (includeAfa)
                        {
                            LoadAfaFromReader((mand as Mandant).Anlagenbuchhaltung, reader);
                        }

                        mandanten.Add(mand);
                    }
                }
            }
            return mandanten;
        }

        /// <summary>
        /// Liefert einen bestimmten Mandanten aus dem Mandantenstamm.
        /// </summary>
        /// <param name="nummer">Mandantennummer.</param>
        /// <returns>
        /// Mandantendaten.
        /// </returns>
        public static MandantBase LoadMandant(VallaliaDbConnection org, uint nummer)
        {
            // Reads the base columns only, because MandantBase is not a Mandant.
            return LoadMandant<MandantBase>(org, nummer);
        }

        /// <summary>
        /// Liefert einen bestimmten Mandanten aus dem Mandantenstamm.
        /// </summary>
        /// <typeparam name="T">Mandantentyp.</typeparam>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="nummer">Mandantennummer.</param>
        /// <returns>
        /// Mandantendaten.
        /// </returns>
        public static T LoadMandant<T>(VallaliaDbConnection org, uint nummer) where T : MandantBase, new()
        {
            bool includeAfa = typeof(Mandant).IsAssignableFrom(typeof(T));
            // Uses the parameter name @Mandantennummer and passes the number as uint; the other
            // numeric comparisons in this class are not involved.
            string sql = GetSelectSql(includeAfa) + " WHERE Mandanten.Mandantennummer = @Mandantennummer";

            using (var reader = VallaliaDataConnector.ExecuteReader(org, sql, nummer))
            {
                if (reader.Read())
                {
                    T mand = new T();
                    // The two-argument overload passes throwOnInvalidNumber as true, so a row with
                    // a number outside 1 to int.MaxValue throws ApplicationException instead of
                    // returning null.
                    LoadFromReader(mand, reader);
                    if (includeAfa)
                    {
                        LoadAfaFromReader((mand as Mandant).Anlagenbuchhaltung, reader);
                    }
                    return mand;
                }
                else
                {
                    return null;
                }
            }
        }



        /// <summary>
        /// Fragt alle Mandanten aus der Organisationdatenbank ab, die eine Rechnungswesen-Mandantennummer angegeben haben.
        /// </summary>
        /// <returns>Mandanten</returns>
        public static Mandanten GetFibuMandanten()
        {
            // Filled once per process from the central drive in the configuration. The WHERE
            // clause keeps only clients with a MandantenREW row, because the LEFT JOIN leaves
            // MandantenREW.Mandantennummer NULL for all other clients.
            if (listFibuMands == null)
            {
                listFibuMands = new Mandanten();
                using (var org = new VallaliaDbConnection(Config.Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Org, true))
                {
                    string sql = GetSelectSql(true) + " WHERE NOT (MandantenREW.Mandantennummer IS NULL) ORDER BY Mandanten.Mandantennummer ASC";
                    using (var reader = VallaliaDataConnector.ExecuteReader(org, sql))
                    {
                        while (reader.Read())
                        {
                            Mandant mand = new Mandant();
                            // Rows with invalid numbers are skipped, as in GetMandanten.
                            if (LoadFromReader(mand, reader, false))
                            {
                                LoadAfaFromReader(mand.Anlagenbuchhaltung, reader);
                                listFibuMands.AddMandant(mand);
                            }
                        }
                    }
                }
            }

            return listFibuMands.Clone() as Mandanten;
        }

        /// <summary>
        /// Fragt alle Mandanten aus der Organisationdatenbank ab, für die <see cref="MandantenRowBase.Lizenz" /> nicht 0 ist.
        /// </summary>
        /// <typeparam name="T">Mandantentyp.</typeparam>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <returns>Mandanten</returns>
        public static BindingListView<T> GetAspMandanten<T>(VallaliaDbConnection org) where T : MandantBase, new()
        {
            // Change notifications are switched off while the list fills, so bound controls are
            // not told about every single client. They are switched back on before the list is
            // returned.
            BindingListView<T> liste = new BindingListView<T>();

            liste.RaiseListChangedEvents = false;

            bool includeAfa = typeof(Mandant).IsAssignableFrom(typeof(T));
            // Selects clients with a non-zero LizenzKennung, the same column that LoadFromReader
            // maps to HasAspLizenz.
            string sql = GetSelectSql(includeAfa) + " WHERE Mandanten.LizenzKennung <> 0 ORDER BY Mandanten.Mandantennummer ASC";
            using (var reader = VallaliaDataConnector.ExecuteReader(org, sql))
            {
                while (reader.Read())
                {
                    T mand = new T();
                    // Invalid numbers are skipped without an exception, as in the other list
                    // loaders.
                    if (LoadFromReader(mand, reader, false))
                    {
                        if (includeAfa)
                        {
                            LoadAfaFromReader((mand as Mandant).Anlagenbuchhaltung, reader);
                        }

                        liste.Add(mand);
                    }
                }
            }

            liste.RaiseListChangedEvents = true;
            return liste;
        }


        /// <summary>
        /// Fragt alle Mandanten aus der Organisationdatenbank ab, die eine Rechnungswesen-Mandantennummer angegeben haben und einen der übergebenen Abschlusszeitpunkt haben.
        /// </summary>
        /// <param name="Abschluss">Abschluss</param>
        /// <returns>Mandanten</returns>
        public static Mandanten GetFibuMandantenNachAbschluss(MandantAbschluss Abschluss)
        {
            // Only Bilanzierer and GuV are handled. Any other value returns null, not an empty
            // list.
            Mandanten returnMandanten;

            string SqlBedingung = "";
            switch (Abschluss)
            {
                case MandantAbschluss.Bilanzierer:
                case MandantAbschluss.GuV:
                    returnMandanten = new Mandanten();

                    // Makes sure the Fibu cache exists, because the numbers found below are
                    // resolved against it instead of loading each client again.
                    if (listFibuMands == null) GetFibuMandanten();

                    string sql = "SELECT Mandantennummer FROM MandantenREW WHERE Abschluss=@abschluss ORDER BY Mandantennummer";

                    // The Abschluss column is matched by a single letter: g for GuV and b for
                    // Bilanzierer.
                    if (Abschluss == MandantAbschluss.GuV)
                        SqlBedingung = "g";
                    else
                        SqlBedingung += "b";

                    // The central drive from the configuration is used, the same source the Fibu
                    // cache was filled from.
                    using (var org = new VallaliaDbConnection(Config.Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Org, true))
                    {
                        using (var reader = VallaliaDataConnector.ExecuteReader(org, sql, SqlBedingung))
                        {
                            while (reader.Read())
                            {
                                // Each number read from MandantenREW is resolved against the
                                // cached Fibu clients instead of reading the client row again.
                                returnMandanten.AddMandant(listFibuMands.GetMandant(VallaliaSQLValues.GetUInt(reader, 0)));
                            }
                        }
                    }

                    return returnMandanten;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Lädt alle Feldwerte aus dem Mandantensteuerformular.
        /// </summary>
        /// <param name="StArt">Steuerart.</param>
        /// <param name="Mand">Mandant.</param>
        /// <param name="JahrOrZeitraum">Jahr bzw. Zeitraum.</param>
        /// <returns>Alle Formularfeldwerte.</returns>
        public static Vallalia.Steuern.Formular.FeldWerte GetFeldWerte(Vallalia.Steuern.Formular.SteuerArtEnum StArt, Mandant Mand, UInt16 JahrOrZeitraum)
        {
            // Derives the client database type from the tax kind and the year, then delegates.
            return GetFeldWerte(Vallalia.Steuern.Formular.SteuerArt.GetMandDbFromSteuerArt(StArt, JahrOrZeitraum), StArt, Mand, JahrOrZeitraum);
        }

        /// <summary>
        /// Lädt alle Feldwerte aus dem Mandantensteuerformular in die angegebene Mandantendatenbank.
        /// </summary>
        /// <param name="DbTyp">Mandantendatenbanktyp.</param>
        /// <param name="StArt">Steuerart.</param>
        /// <param name="Mandant">Mandant.</param>
        /// <param name="JahrOrZeitraum">Jahr bzw. Zeitraum.</param>
        /// <returns>Alle Formularfeldwerte.</returns>
        public static Vallalia.Steuern.Formular.FeldWerte GetFeldWerte(Vallalia.Data.VallaliaDbTypEnum DbTyp, Vallalia.Steuern.Formular.SteuerArtEnum StArt, Mandant Mandant, UInt16 JahrOrZeitraum)
        {
            // An empty FeldWerte for this tax kind is returned when the client database or the
            // data table does not exist, so a client without form data causes no exception.
            Vallalia.Steuern.Formular.FeldWerte returnValue = new Vallalia.Steuern.Formular.FeldWerte(StArt);

            // Both the existence check and the connection use the central drive from the
            // configuration.
            if (VallaliaConnection.DatabaseExists(DbTyp, Config.Winmenue.ZentralesLaufwerk, Mandant.Nummer))
            {
                using (VallaliaDbConnection dbCon = new VallaliaDbConnection(Config.Winmenue.ZentralesLaufwerk, DbTyp, Mandant.Nummer, true))
                {
                    if (VallaliaDbUtils.IsTableInDatabase(dbCon, Vallalia.Steuern.Formular.SteuerArt.GetNameDatenTabelle(StArt, JahrOrZeitraum)))
                    {
                        using (DbCommand cmd = dbCon.CreateCommand())
                        {
                            // The table name comes from SteuerArt for the tax kind and year and is
                            // joined into the SQL text, since a table name cannot be a parameter.
                            // FillFeldWerte reads the columns by index, so they must stay in the
                            // order Sheet, Row, Column, Wert.
                            cmd.CommandText = "SELECT Sheet, Row, Column, Wert FROM " + Vallalia.Steuern.Formular.SteuerArt.GetNameDatenTabelle(StArt, JahrOrZeitraum);
                            using (DbDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    returnValue.Add(FillFeldWerte(reader));
                                }
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Speichert Feldwerte eines Mandantensteuerformulars in die angegebene Mandantendatenbank.
        /// </summary>
        /// <param name="Mand"></param>
        /// <param name="JahrOrZeitraum"></param>
        /// <param name="Werte"></param>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void SaveFeldWerte(Mandant Mand, UInt16 JahrOrZeitraum, Vallalia.Steuern.Formular.FeldWerte Werte)
        {
            // Obsolete with error set to true; it forwards with the central drive from the
            // configuration.
            SaveFeldWerte(Config.Winmenue.ZentralesLaufwerk, Mand, JahrOrZeitraum, Werte);
        }

        /// <summary>
        /// Speichert Feldwerte eines Mandantensteuerformulars in die angegebene Mandantendatenbank.
        /// </summary>
        /// <param name="Mand"></param>
        /// <param name="JahrOrZeitraum"></param>
        /// <param name="Werte"></param>
        public static void SaveFeldWerte(string laufwerk, Mandant Mand, UInt16 JahrOrZeitraum, Vallalia.Steuern.Formular.FeldWerte Werte)
        {
            // One-element arrays because DbChecker.CheckTables takes lists of tables and their
            // reference tables.
            string[] sTable = new string[1] { Vallalia.Steuern.Formular.SteuerArt.GetNameDatenTabelle(Werte.SteuerArt, JahrOrZeitraum) };
            string[] sReferenceTable = new string[1] { Vallalia.Steuern.Formular.SteuerArt.ReferenzNameDatenTabelle };
            // Makes sure the data table exists in the client database before anything is written,
            // using the definition file under the central drive. The check always targets the
            // central drive, while the connection below is opened on laufwerk.
            Vallalia.Data.DbChecker.CheckTables(Config.Winmenue.ZentralesLaufwerk, Vallalia.Steuern.Formular.SteuerArt.GetMandDbFromSteuerArt(Werte.SteuerArt, JahrOrZeitraum), Mand.Nummer, sTable, sReferenceTable, Config.Winmenue.ZentralesLaufwerk + @"winhmd\daten\vallalia\estanlag.tdf", false);

            // SaveFeldwerte closes this connection in its finally block; the using block then
            // disposes it.
            using (VallaliaDbConnection dbCon = new VallaliaDbConnection(laufwerk, Vallalia.Steuern.Formular.SteuerArt.GetMandDbFromSteuerArt(Werte.SteuerArt, JahrOrZeitraum), Mand.Nummer, false))
            {
                // If the table is still missing, the user sees a message box and nothing is saved;
                // no exception reaches the caller.
                if (!VallaliaDbUtils.IsTableInDatabase(dbCon, sTable[0]))
                {
                    System.Windows.Forms.MessageBox.Show("Tabelle " + sTable[0] + " nicht in der Datenbank " + dbCon.DataSource + " vorhanden!");
                    return;
                }

                SaveFeldwerte(dbCon, sTable[0], Werte);
            }
        }

        /// <summary>
        /// Liest + setzt die KT+G Gemischt, Korrektur Erloese und Korrektur Wareneingang aus der Datenbank.
        /// </summary>
        public static bool GetMandantenSachverhalte(uint MandantenNr, ref EUeRKontenSachverhalt Gemischt, ref EUeRKontenSachverhalt Erloese, ref EUeRKontenSachverhalt Wareneinkauf)
        {
            // Set to true in both branches below, so the result reports only that the query ran,
            // not whether a row was stored.
            bool returnvalue = false;

            // Reads from the organisation database, despite the variable name. The three ref
            // arguments are overwritten in every case that does not throw.
            using (var mandRew = new Vallalia.Data.VallaliaDbConnection(Config.Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Org, true))
            {
                using (var reader = VallaliaDataConnector.ExecuteReader(mandRew, "SELECT * FROM MandantEUeRKonten WHERE Mandantennummer=@MdNr", (double)MandantenNr))
                {
                    // A stored row fills each of the three structures with its Sachverhalt kind
                    // and ten account numbers, read by column name rather than by position.
                    if (reader.Read())
                    {
                        Gemischt.Sachverhalt = EUeRSachverhaltEnum.GemischtGebucht;
                        Gemischt.KtVoll = VallaliaSQLValues.GetULong(reader, "EUeRGemischtVoll");
                        Gemischt.GktVoll = VallaliaSQLValues.GetULong(reader, "EUeRGemischtGVoll");
                        Gemischt.KtVollSt = VallaliaSQLValues.GetULong(reader, "EUeRGemischtVollSteuer");
                        Gemischt.GktVollSt = VallaliaSQLValues.GetULong(reader, "EUeRGemischtGVollSteuer");
                        Gemischt.KtErm = VallaliaSQLValues.GetULong(reader, "EUeRGemischtErm");
                        Gemischt.GktErm = VallaliaSQLValues.GetULong(reader, "EUeRGemischtGErm");
                        Gemischt.KtErmSt = VallaliaSQLValues.GetULong(reader, "EUeRGemischtErmSteuer");
                        Gemischt.GktErmSt = VallaliaSQLValues.GetULong(reader, "EUeRGemischtGErmSteuer");
                        Gemischt.KtKein = VallaliaSQLValues.GetULong(reader, "EUeRGemischtKein");
                        Gemischt.GktKein = VallaliaSQLValues.GetULong(reader, "EUeRGemischtGKein");

                        Erloese.Sachverhalt = EUeRSachverhaltEnum.KorrekturErloes;
                        Erloese.KtVoll = VallaliaSQLValues.GetULong(reader, "EUeRErloesVoll");
                        Erloese.GktVoll = VallaliaSQLValues.GetULong(reader, "EUeRErloesGVoll");
                        Erloese.KtVollSt = VallaliaSQLValues.GetULong(reader, "EUeRErloesVollSteuer");
                        Erloese.GktVollSt = VallaliaSQLValues.GetULong(reader, "EUeRErloesGVollSteuer");
                        Erloese.KtErm = VallaliaSQLValues.GetULong(reader, "EUeRErloesErm");
                        Erloese.GktErm = VallaliaSQLValues.GetULong(reader, "EUeRErloesGErm");
                        Erloese.KtErmSt = VallaliaSQLValues.GetULong(reader, "EUeRErloesErmSteuer");
                        Erloese.GktErmSt = VallaliaSQLValues.GetULong(reader, "EUeRErloesGErmSteuer");
                        Erloese.KtKein = VallaliaSQLValues.GetULong(reader, "EUeRErloesKein");
                        Erloese.GktKein = VallaliaSQLValues.GetULong(reader, "EUeRErloesGKein");

                        Wareneinkauf.Sachverhalt = EUeRSachverhaltEnum.KorrekturWaren;
                        Wareneinkauf.KtVoll = VallaliaSQLValues.GetULong(reader, "EUeRWarenVoll");
                        Wareneinkauf.GktVoll = VallaliaSQLValues.GetULong(reader, "EUeRWarenGVoll");
                        Wareneinkauf.KtVollSt = VallaliaSQLValues.GetULong(reader, "EUeRWarenVollSteuer");
                        Wareneinkauf.GktVollSt = VallaliaSQLValues.GetULong(reader, "EUeRWarenGVollSteuer");
                        Wareneinkauf.KtErm = VallaliaSQLValues.GetULong(reader, "EUeRWarenErm");
                        Wareneinkauf.GktErm = VallaliaSQLValues.GetULong(reader, "EUeRWarenGErm");
                        Wareneinkauf.KtErmSt = VallaliaSQLValues.GetULong(reader, "EUeRWarenErmSteuer");
                        Wareneinkauf.GktErmSt = VallaliaSQLValues.GetULong(reader, "EUeRWarenGErmSteuer");
                        Wareneinkauf.KtKein = VallaliaSQLValues.GetULong(reader, "EUeRWarenKein");
                        Wareneinkauf.GktKein = VallaliaSQLValues.GetULong(reader, "EUeRWarenGKein");

                        returnvalue = true;
                    }
                    else
                    {
                        // No row for the client: each structure keeps its Sachverhalt kind, and
                        // all ten account numbers are set to 0.
                        Gemischt.Sachverhalt = EUeRSachverhaltEnum.GemischtGebucht;
                        Gemischt.KtVoll = 0;
                        Gemischt.GktVoll = 0;
                        Gemischt.KtVollSt = 0;
                        Gemischt.GktVollSt = 0;
                        Gemischt.KtErm = 0;
                        Gemischt.GktErm = 0;
                        Gemischt.KtErmSt = 0;
                        Gemischt.GktErmSt = 0;
                        Gemischt.KtKein = 0;
                        Gemischt.GktKein = 0;

                        Erloese.Sachverhalt = EUeRSachverhaltEnum.KorrekturErloes;
                        Erloese.KtVoll = 0;
                        Erloese.GktVoll = 0;
                        Erloese.KtVollSt = 0;
                        Erloese.GktVollSt = 0;
                        Erloese.KtErm = 0;
                        Erloese.GktErm = 0;
                        Erloese.KtErmSt = 0;
                        Erloese.GktErmSt = 0;
                        Erloese.KtKein = 0;
                        Erloese.GktKein = 0;

                        Wareneinkauf.Sachverhalt = EUeRSachverhaltEnum.KorrekturWaren;
                        Wareneinkauf.KtVoll = 0;
                        Wareneinkauf.GktVoll = 0;
                        Wareneinkauf.KtVollSt = 0;
                        Wareneinkauf.GktVollSt = 0;
                        Wareneinkauf.KtErm = 0;
                        Wareneinkauf.GktErm = 0;
                        Wareneinkauf.KtErmSt = 0;
                        Wareneinkauf.GktErmSt = 0;
                        Wareneinkauf.KtKein = 0;
                        Wareneinkauf.GktKein = 0;

                        returnvalue = true;
                    }
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// Setzt die KT+G Gemischt, Korrektur Erloese und Korrektur Wareneingang in die Datenbank.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static void SetMandantensachverhalte(uint MandantenNr, EUeRKontenSachverhalt Gemischt, EUeRKontenSachverhalt Erloese, EUeRKontenSachverhalt Wareneingang)
        {
            // Obsolete with error set to true; it forwards with the central drive from the
            // configuration.
            SetMandantensachverhalte(Config.Winmenue.ZentralesLaufwerk, MandantenNr, Gemischt, Erloese, Wareneingang);
        }

        /// <summary>
        /// Setzt die KT+G Gemischt, Korrektur Erloese und Korrektur Wareneingang in die Datenbank.
        /// </summary>
        public static void SetMandantensachverhalte(string laufwerk, uint MandantenNr, EUeRKontenSachverhalt Gemischt, EUeRKontenSachverhalt Erloese, EUeRKontenSachverhalt Wareneingang)
        {
            // Writes through a DataAdapter round trip: the client's row is loaded into a DataSet,
            // changed or added there, and the CommandBuilder generates the UPDATE or INSERT. All
            // of it runs inside one transaction on this connection.
            using (var mandRew = new Vallalia.Data.VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, 0, false))
            {
                string cmdTxt = "SELECT * FROM MandantEUeRKonten WHERE Mandantennummer=@MdNr";

                // Started before the command is created so the command can be enlisted in it.
                // Commit runs only after da.Update returns, so a failing write is never committed.
                DbTransaction trans = mandRew.BeginTransaction();

                DbCommand cmd = mandRew.CreateCommand();
                cmd.Transaction = trans;

                // Positional parameter for @MdNr, typed Double like the client number comparisons
                // elsewhere in this class.
                DbParameter param = cmd.CreateParameter();
                param.DbType = DbType.Double;
                param.Direction = ParameterDirection.Input;
                cmd.Parameters.Add(param);

                param.Value = (double)MandantenNr;

                DbDataAdapter da = VallaliaConnection.GetDataAdapter(cmd.Connection);

                DbCommandBuilder cb = VallaliaConnection.GetCommandBuilder(cmd.Connection);

                DataSet ds = new DataSet();

                cmd.CommandText = cmdTxt;
                da.SelectCommand = cmd;
                da.Fill(ds);

                // Brackets quote the generated column names. The builder is attached to the
                // adapter after Fill, and it derives INSERT and UPDATE from the adapter's select
                // command.
                cb.QuotePrefix = "[";
                cb.QuoteSuffix = "]";
                cb.DataAdapter = da;

                // A primary key on Mandantennummer is set on the in-memory table so that Rows.Find
                // can locate the row by the number as a double.
                ds.Tables[0].PrimaryKey = new DataColumn[] { ds.Tables[0].Columns["Mandantennummer"] };

                DataRow drowEmKonten = ds.Tables[0].Rows.Find((double)MandantenNr);

                // With no stored row, a new one is added, and da.Update writes it as an INSERT. An
                // existing row is changed in place and written as an UPDATE.
                if (drowEmKonten == null)
                {
                    drowEmKonten = ds.Tables[0].NewRow();
                    drowEmKonten["Mandantennummer"] = (double)MandantenNr;

                    ds.Tables[0].Rows.Add(drowEmKonten);
                }

                // Each account number is stored as a double. The column names are the same ones
                // GetMandantenSachverhalte reads, so a value saved here comes back in the same
                // field.
                drowEmKonten["EUeRGemischtVoll"] = (double)Gemischt.KtVoll;
                drowEmKonten["EUeRGemischtGVoll"] = (double)Gemischt.GktVoll;
                drowEmKonten["EUeRGemischtVollSteuer"] = (double)Gemischt.KtVollSt;
                drowEmKonten["EUeRGemischtGVollSteuer"] = (double)Gemischt.GktVollSt;
                drowEmKonten["EUeRGemischtErm"] = (double)Gemischt.KtErm;
                drowEmKonten["EUeRGemischtGErm"] = (double)Gemischt.GktErm;
                drowEmKonten["EUeRGemischtErmSteuer"] = (double)Gemischt.KtErmSt;
                drowEmKonten["EUeRGemischtGErmSteuer"] = (double)Gemischt.GktErmSt;
                drowEmKonten["EUeRGemischtKein"] = (double)Gemischt.KtKein;
                drowEmKonten["EUeRGemischtGKein"] = (double)Gemischt.GktKein;

                drowEmKonten["EUeRErloesVoll"] = (double)Erloese.KtVoll;
                drowEmKonten["EUeRErloesGVoll"] = (double)Erloese.GktVoll;
                drowEmKonten["EUeRErloesVollSteuer"] = (double)Erloese.KtVollSt;
                drowEmKonten["EUeRErloesGVollSteuer"] = (double)Erloese.GktVollSt;
                drowEmKonten["EUeRErloesErm"] = (double)Erloese.KtErm;
                drowEmKonten["EUeRErloesGErm"] = (double)Erloese.GktErm;
                drowEmKonten["EUeRErloesErmSteuer"] = (double)Erloese.KtErmSt;
                drowEmKonten["EUeRErloesGErmSteuer"] = (double)Erloese.GktErmSt;
                drowEmKonten["EUeRErloesKein"] = (double)Erloese.KtKein;
                drowEmKonten["EUeRErloesGKein"] = (double)Erloese.GktKein;

                drowEmKonten["EUeRWarenVoll"] = (double)Wareneingang.KtVoll;
                drowEmKonten["EUeRWarenGVoll"] = (double)Wareneingang.GktVoll;
                drowEmKonten["EUeRWarenVollSteuer"] = (double)Wareneingang.KtVollSt;
                drowEmKonten["EUeRWarenGVollSteuer"] = (double)Wareneingang.GktVollSt;
                drowEmKonten["EUeRWarenErm"] = (double)Wareneingang.KtErm;
                drowEmKonten["EUeRWarenGErm"] = (double)Wareneingang.GktErm;
                drowEmKonten["EUeRWarenErmSteuer"] = (double)Wareneingang.KtErmSt;
                drowEmKonten["EUeRWarenGErmSteuer"] = (double)Wareneingang.GktErmSt;
                drowEmKonten["EUeRWarenKein"] = (double)Wareneingang.KtKein;
                drowEmKonten["EUeRWarenGKein"] = (double)Wareneingang.GktKein;

                // Sends the single added or changed row, then commits the transaction.
                da.Update(ds);
                trans.Commit();
            }
        }

        /// <summary>
        /// Holt die Anzahl der ZV im JAhr für den Mandanten.
        /// </summary>
        /// <param name="MandantenNr"></param>
        /// <param name="Jahr"></param>
        /// <returns></returns>
        public static int GetEUeRZugeordnetenMandanten(uint MandantenNr, UInt16 Jahr)
        {
            // Finds the MandantenBetriebe row of this Fibu client that is valid in Jahr: either
            // JahrVon <= Jahr <= JahrBis, or JahrVon <= Jahr with an open end (JahrBis NULL).
            // Example: a row with JahrVon = Jahr - 2 and no JahrBis matches, while a row ending at
            // Jahr - 1 does not.
            string sql =
                "SELECT Mandantennummer FROM MandantenBetriebe WHERE FibuMandant=@MandNr AND ((JahrVoN<=@jahr AND JahrBis>=@jahr) OR (JahrVon<=@Jahr AND ISNull(JahrBis)))";

            using (var org = new VallaliaDbConnection(Config.Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Org, true))
            {
                using (var reader = VallaliaDataConnector.ExecuteReader(org, sql, (double)MandantenNr, (short)Jahr, (short)Jahr, (short)Jahr))
                {
                    // Only the first matching row is used; with no match the method falls through
                    // and returns 0.
                    if (reader.Read())
                    {
                        return VallaliaSQLValues.GetInt(reader, 0);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Holt das Anwenderprogramm für den Mandanten.
        /// </summary>
        /// <param name="MandantenNr"></param>
        /// <param name="Jahr"></param>
        /// <returns></returns>
        public static int GetEUeRProgrammId(uint MandantenNr, UInt16 Jahr)
        {
            using (var org = new VallaliaDbConnection(Config.Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Org, true))
            {
                // Same validity rule as GetEUeRZugeordnetenMandanten, but returns the ProgrammId
                // of the first matching row, or 0 when there is none.
                string sql =
                    "SELECT ProgrammId FROM MandantenBetriebe WHERE FibuMandant=@MandNr AND ((JahrVoN<=@jahr AND JahrBis>=@jahr) OR (JahrVon<=@Jahr AND ISNull(JahrBis)))";

                using (var reader = VallaliaDataConnector.ExecuteReader(org, sql, (double)MandantenNr, (short)Jahr, (short)Jahr, (short)Jahr))
                {
                    if (reader.Read())
                    {
                        return VallaliaSQLValues.GetInt(reader, 0);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Setzt die ErtragsteuerMandanten in MandantenBetriebe.
        /// </summary>
        /// <param name="MandantenNr"></param>
        /// <param name="Jahr"></param>
        /// <param name="EinkommensteuerMandant"></param>
        /// <param name="programmID">Anwenderprogramm</param>
        [Obsolete("Überladung mit Laufwerk verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static bool SetEUeRZugeordnetenMandanten(uint MandantenNr, UInt16 Jahr, int EinkommensteuerMandant, int programmID)
        {
            // Obsolete with error set to true; it forwards with the central drive from the
            // configuration.
            return (SetEUeRZugeordnetenMandanten(Config.Winmenue.ZentralesLaufwerk, MandantenNr, Jahr, EinkommensteuerMandant, programmID));
        }

        /// <summary>
        /// Setzt die ErtragsteuerMandanten in MandantenBetriebe.
        /// </summary>
        /// <param name="MandantenNr"></param>
        /// <param name="Jahr"></param>
        /// <param name="EinkommensteuerMandant"></param>
        /// <param name="programmID">Anwenderprogramm</param>
        public static bool SetEUeRZugeordnetenMandanten(string laufwerk, uint MandantenNr, UInt16 Jahr, int EinkommensteuerMandant, int programmID)
        {
            // Assigns an income tax client and a program to a Fibu client for one year by editing
            // that Fibu client's MandantenBetriebe rows in a DataAdapter round trip and one
            // transaction. The result is true whenever no exception occurs.
            using (var org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, 0, false))
            {
                // The columns are listed explicitly because the rows are addressed by index below:
                // 0 Mandantennummer, 1 ProgrammID, 2 BetriebsID, 3 FibuMandant, 4 JahrVon, 5
                // JahrBis, 6 ColEUeR, and 7 to 10 the remaining attributes.
                string cmdTxt =
                    @"SELECT [Mandantennummer], [ProgrammID], [BetriebsID], [FibuMandant], [JahrVon], [JahrBis], [ColEUeR],
                    [Zuordnung], [Gewinnermittlung], [Einkunftsart], [Beteiligungsart] 
                    FROM MandantenBetriebe WHERE FibuMandant=@MandNr";

                DbTransaction trans = org.BeginTransaction();

                DbCommand cmd = org.CreateCommand();
                cmd.Transaction = trans;

                DbParameter param = cmd.CreateParameter();
                param.DbType = DbType.Double;
                param.Direction = ParameterDirection.Input;
                param.Value = (double)MandantenNr;
                cmd.Parameters.Add(param);

                DbDataAdapter da = VallaliaConnection.GetDataAdapter(cmd.Connection);

                DbCommandBuilder cb = VallaliaConnection.GetCommandBuilder(cmd.Connection);

                DataSet ds = new DataSet();

                cmd.CommandText = cmdTxt;
                da.SelectCommand = cmd;
                da.Fill(ds);

                cb.QuotePrefix = "[";
                cb.QuoteSuffix = "]";
                cb.DataAdapter = da;

                // Key of the in-memory table over Mandantennummer, ProgrammID and BetriebsID, the
                // first three columns of the select list.
                ds.Tables[0].PrimaryKey = new DataColumn[] { ds.Tables[0].Columns[0], ds.Tables[0].Columns[1], ds.Tables[0].Columns[2] };

                DataRow drowMandantenBetriebe;
                // Computed in advance on a separate connection as MAX(BetriebsID) + 1 for the
                // income tax client. It is used only when a row is created or a row's income tax
                // client changes.
                Int16 betriebsId = MandantenManager.GetNextBetriebsID(EinkommensteuerMandant);

                // No row for this Fibu client at all: a new one starts in Jahr with an open end,
                // ColEUeR set to 2 and the last four attributes set to 0.
                if (ds.Tables[0].Rows.Count == 0)
                {

                    drowMandantenBetriebe = ds.Tables[0].NewRow();
                    drowMandantenBetriebe[0] = (double)EinkommensteuerMandant;
                    drowMandantenBetriebe[1] = programmID;
                    drowMandantenBetriebe[2] = betriebsId;
                    drowMandantenBetriebe[3] = (double)MandantenNr;
                    drowMandantenBetriebe[4] = (Int16)Jahr;
                    drowMandantenBetriebe[5] = DBNull.Value;
                    drowMandantenBetriebe[6] = 2;
                    drowMandantenBetriebe[7] = 0;
                    drowMandantenBetriebe[8] = 0;
                    drowMandantenBetriebe[9] = 0;
                    drowMandantenBetriebe[10] = 0;
                    ds.Tables[0].Rows.Add(drowMandantenBetriebe);
                }
                else
                {
                    // Selects the rows whose range covers Jahr, treating a NULL bound as open:
                    // JahrVon must not be after Jahr, and JahrBis must not be before it. The year
                    // is written as text because DataTable.Select takes an expression string.
                    string Filter = "(NOT (JahrVon > " + Jahr.ToString() + ") OR JahrVon IS NULL) AND (NOT (JahrBis < " + Jahr.ToString() + ") OR JahrBis IS NULL)";

                    DataRow[] Rows = ds.Tables[0].Select(Filter);

                    if (Rows.Length > 0)
                    {
                        // Walks the matches from last to first, so the match at index 0 is kept
                        // and every other covering row is removed from the in-memory table.
                        for (int i = Rows.Length - 1; i >= 0; i--)
                        {
                            if (i == 0)
                            {
                                drowMandantenBetriebe = Rows[i];

                                // A different income tax client replaces the number and gets the
                                // newly computed BetriebsID. The same client keeps its existing
                                // BetriebsID.
                                if ((double)drowMandantenBetriebe[0] != EinkommensteuerMandant)
                                {
                                    drowMandantenBetriebe[0] = (double)EinkommensteuerMandant;
                                    drowMandantenBetriebe[2] = betriebsId;
                                }

                                // ProgrammID is handled as a byte here, so programmID is expected
                                // to lie in 0 to 255. A larger value keeps only its low eight
                                // bits, so 300 becomes 44.
                                if ((byte)drowMandantenBetriebe[1] != (byte)programmID)
                                {
                                    drowMandantenBetriebe[1] = (byte)programmID;
                                }
                            }
                            else
                            {
                                ds.Tables[0].Rows.Remove(Rows[i]);
                            }
                        }
                    }
                    else
                    {
                        // Rows exist, but none covers Jahr: a new row starting in Jahr with an
                        // open end is added next to them.
                        drowMandantenBetriebe = ds.Tables[0].NewRow();
                        drowMandantenBetriebe[0] = (double)EinkommensteuerMandant;
                        drowMandantenBetriebe[1] = programmID;
                        drowMandantenBetriebe[2] = betriebsId;
                        drowMandantenBetriebe[3] = (double)MandantenNr;
                        drowMandantenBetriebe[4] = (Int16)Jahr;
                        drowMandantenBetriebe[5] = DBNull.Value;
                        drowMandantenBetriebe[6] = 2;
                        drowMandantenBetriebe[7] = 0;
                        drowMandantenBetriebe[8] = 0;
                        drowMandantenBetriebe[9] = 0;
                        drowMandantenBetriebe[10] = 0;

                        ds.Tables[0].Rows.Add(drowMandantenBetriebe);
                    }
                }

                // Sends the pending changes of the DataSet and then commits; an exception before
                // Commit leaves the transaction uncommitted.
                da.Update(ds);
                trans.Commit();

                return true;
            }
        }

        /// <summary>
        /// Gibt die nächste BetriebsID zurück.
        /// </summary>
        /// <param name="Mandantennr"></param>
        /// <returns></returns>
        public static Int16 GetNextBetriebsID(int Mandantennr)
        {
            // Returns the client's highest BetriebsID plus one, so MAX = 3 gives 4 and a read
            // value of 0 gives 1. The sum is cast back to Int16, so a MAX of 32767 would wrap to
            // -32768.
            Int16 momBetriebsID = 0;

            using (var org = new VallaliaDbConnection(Config.Winmenue.ZentralesLaufwerk, VallaliaDbTypEnum.Org, true))
            {
                // The number is passed as double for the Mandantennummer comparison; MAX yields a
                // single row even when the client has no rows.
                using (var reader = VallaliaDataConnector.ExecuteReader(org, "SELECT MAX(BetriebsID) FROM MandantenBetriebe WHERE MandantenNummer=@MandNr", (double)Mandantennr))
                {
                    if (reader.Read())
                    {
                        momBetriebsID = VallaliaSQLValues.GetShort(reader, 0);
                    }
                }
            }

            return ((Int16)(momBetriebsID + 1));
        }

        /// <summary>
        /// Passes today's date, so only the fiscal year that contains today is examined.
        /// </summary>
        public static DateTime GetLetztesBuchungsDatum(Mandant mandant, VallaliaDbConnection con)
        {
            return GetLetztesBuchungsDatum(mandant, con, DateTime.Today);
        }

        /// <summary>
        /// A date of DateTime.MinValue means searching back through all fiscal years for the latest
        /// booking; any other date examines only the fiscal year that contains it. The result is
        /// DateTime.MinValue when nothing is found.
        /// </summary>
        public static DateTime GetLetztesBuchungsDatum(Mandant mandant, VallaliaDbConnection con, DateTime date)
        {
            DateTime retVal = DateTime.MinValue;
            // The fiscal years are loaded on demand through the given connection, so that
            // connection must be the client's REW database.
            if (!mandant.Rechnungswesen.ZeitraeumeGeladen)
            {
                MandantenManager.LoadZeitraeume(con, mandant);
            }
            Zeitraum zeitraum;
            Zeitraeume zeitraeume = mandant.Rechnungswesen.Wirtschaftsjahre;
            // Buchungsdatum beziehen
            if (date == DateTime.MinValue)
            {
                zeitraum = zeitraeume.GetLetztenZeitraum();
                // Starts with the last fiscal year and steps to the previous one until a date is
                // found, at most Count times. Example: with three years and bookings only in the
                // oldest, the first two calls return MinValue and the third returns the date.
                for (int i = 0; retVal == DateTime.MinValue && i < zeitraeume.Count; i++)
                {
                    retVal = GetBuchungsdatum(zeitraum, con);
                    zeitraum = zeitraeume.GetPreviousZeitraum(zeitraum);
                }
            }
            else
            {
                // If no fiscal year is found for the date (null), GetBuchungsdatum returns
                // MinValue.
                zeitraum = zeitraeume.GetZeitraumByDate(date);
                retVal = GetBuchungsdatum(zeitraum, con);
            }
            return retVal;
        }

        /// <summary>
        /// Ermittelt das Girokonto aus der Clearingtabelle.
        /// </summary>
        /// <param name="wmDrive"></param>
        /// <param name="mandantennummer"></param>
        /// <param name="bankleitzahl"></param>
        /// <param name="kontonummer"></param>
        /// <returns></returns>
        public static ulong GetBankKonto(string wmDrive, uint mandantennummer, uint bankleitzahl, ulong kontonummer)
        {
            // Looks up the client database's Clearing table by bank code and bank account, and
            // returns the booking account number stored for that pair. When the scalar is null the
            // result is 0. The bank account is passed as a double for the numeric column.
            using (var man = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Mand, mandantennummer, true))
            {
                object retWert = VallaliaDataConnector.ExecuteScalar(man, "SELECT Kontonummer FROM Clearing WHERE Bankleitzahl = @blz AND Bankkontonummer = @kto", bankleitzahl, (double)kontonummer);

                if (retWert != null)
                {
                    return Convert.ToUInt64(retWert);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Liefert einen Wert, der angibt, ob es sich bei dem Mandanten um einen konsolidierten Mandanten handelt.
        /// </summary>
        /// <param name="wmDrive">Installationslaufwerk.</param>
        /// <param name="mandantennummer">Mandantennummer.</param>
        /// <returns>
        /// true, wenn die Mandantendatenbank vom Typ "Mand. mit Konsolidierung" ist und in der Tabelle "Konsolidierungsbereich" ein konsolidierter Mandant angegeben ist, ansonsten false.
        /// </returns>
        public static bool IsKonsolidierterMandant(string wmDrive, uint mandantennummer)
        {
            // Both checks run before any database is opened; number 0 is rejected because it
            // cannot name a client.
            if (string.IsNullOrEmpty(wmDrive))
            {
                throw new ArgumentException("Installationslaufwerk nicht angegeben.");
            }

            if (mandantennummer == 0)
            {
                throw new ArgumentException("Mandantennummer darf nicht 0 sein.");
            }

            // Opens the client database, not the organisation database, despite the variable name.
            using (var org = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Mand, mandantennummer, true))
            {
                return IsKonsolidierterMandant(org);
            }
        }

        /// <summary>
        /// Liefert einen Wert, der angibt, ob es sich bei dem Mandanten um einen konsolidierten Mandanten handelt.
        /// </summary>
        /// <param name="mand">Verbindung zur Mandantendatenbank.</param>
        /// <returns>
        /// true, wenn die Mandantendatenbank vom Typ "Mand. mit Konsolidierung" ist und in der Tabelle "Konsolidierungsbereich" ein konsolidierter Mandant angegeben ist, ansonsten false.
        /// </returns>
        public static bool IsKonsolidierterMandant(VallaliaDbConnection mand)
        {
            using (var reader = VallaliaDataConnector.ExecuteReader(mand, "SELECT MandantenNr FROM KonsMandanten"))
            {
                // Any row in KonsMandanten counts; the values themselves are never read.
                return reader.HasRows;
            }
        }

        /// <summary>
        /// Liefert einen Wert, der angibt, ob es sich bei dem Mandanten um einen konsolidierten Mandanten für die Umsatzsteuerauswertung handelt.
        /// </summary>
        /// <param name="org">Organisationsdatenbank</param>
        /// <param name="mandantennummer">Mandantennummer.</param>
        /// <returns>
        /// true, wenn es Mandanten innerhalb es UST-Konsolidierungskreises gibt.
        /// </returns>
        public static bool IsUStKonsolidierterMandant(VallaliaDbConnection org, uint mandantennummer)
        {
            // True when at least one other client names this one as UStHauptbetrieb. The client's
            // own row is excluded, so a main business that points to itself does not count. Both
            // parameters receive the same number.
            return VallaliaDataConnector.ExecuteScalarInt(org,
                "SELECT COUNT(*) FROM MandantenREW WHERE UStHauptbetrieb = @UStHauptbetrieb AND Mandantennummer <> @Mandantennummer", mandantennummer, mandantennummer) > 0;
        }

        /// <summary>
        /// Liefert die Nummer des Hauptmandanten für die UST-Konsolidierung.
        /// </summary>
        /// <param name="org">Organisationsdatenbank</param>
        /// <param name="mandantennummer">Mandantennummer.</param>
        /// <returns>
        /// Nummer des Hauptmandanten oder 0.
        /// </returns>
        public static uint GetUStHauptMandant(VallaliaDbConnection org, uint mandantennummer)
        {
            // Returns 0 both when no value comes back (null) and when the column is NULL (DBNull).
            // Otherwise the stored number is converted to uint.
            object value = VallaliaDataConnector.ExecuteScalar(org,
                "SELECT UStHauptbetrieb FROM MandantenREW WHERE Mandantennummer = @Mandantennummer", mandantennummer);

            if (value == null)
            {
                return 0;
            }

            if (value is DBNull)
            {
                return 0;
            }

            return Convert.ToUInt32(value);
        }

        /// <summary>
        /// Liefert alle Mandanten, die im Umsatzsteuerkonsolidierungskreis dieses Mandanten sind.
        /// </summary>
        /// <param name="org">Organisationsdatenbank</param>
        /// <param name="mandantennummer">Mandantennummer.</param>
        /// <returns>
        /// Nummern der Mandanten innerhalb des UST-Konsolidierungskreises.
        /// </returns>
        public static List<uint> GetUstKonsolidierteMandanten(VallaliaDbConnection org, uint mandantennummer)
        {
            // Same condition as IsUStKonsolidierterMandant, but returning the numbers. Zero values
            // are dropped, and the client itself is never in the list.
            List<uint> retValue = new List<uint>();

            using (var reader = VallaliaDataConnector.ExecuteReader(org,
                "SELECT Mandantennummer FROM MandantenREW WHERE UStHauptbetrieb = @UStHauptbetrieb AND Mandantennummer <> @Mandantennummer",
                mandantennummer, mandantennummer))
            {
                while (reader.Read())
                {
                    uint value = VallaliaSQLValues.GetUInt(reader, 0);
                    if (value > 0)
                    {
                        retValue.Add(value);
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Liest die zusätzlichen Berichtsdaten des Mandanten.
        /// </summary>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="mandant">Mandantennummer.</param>
        /// <returns></returns>
        public static Berichtsdaten GetBerichtsdaten(VallaliaDbConnection org, uint mandant)
        {
            // Loads every definition first. The client's stored values are then written into the
            // matching definitions by Nummer; numbers with no definition are ignored, and
            // definitions with no stored value keep their default.
            var definitionen = GetBerichtsZusatzdatenDefinitionen<BerichtZusatzdaten>(org);
            using (var reader = VallaliaDataConnector.ExecuteReader(org,
                "SELECT Nummer, Wert FROM MandantenZusatzdaten WHERE Mandantennummer=" + mandant.ToString()))
            {
                while (reader.Read())
                {
                    BerichtZusatzdaten daten;
                    if (definitionen.TryGetNummer(VallaliaSQLValues.GetInt(reader, 0), out daten))
                    {
                        daten.Wert = VallaliaSQLValues.GetString(reader, 1);
                    }
                }
            }

            // Built only after the values have been assigned, so the collection it receives
            // already carries them.
            Berichtsdaten berichtsdaten = new Berichtsdaten(mandant, definitionen);

            using (var reader = VallaliaDataConnector.ExecuteReader(org,
                "SELECT Gesellschaftervertrag, Rechtsform, Geschaeftsjahr, Angestellte, Arbeiter, Auszubildende, Beschaeftigte, Delkredere, Betriebsflaeche, Gewaehrleistung1, Gewaehrleistung2, Handelsregisternummer, UnternehmensGegenstand FROM MandantenBer WHERE Mandantennummer=" + mandant.ToString()))
            {
                // If the client has no MandantenBer row, the result carries only the client number
                // and the extra data. The thirteen columns are read by position 0 to 12.
                if (reader.Read())
                {
                    berichtsdaten.Gesellschaftervertrag = VallaliaSQLValues.GetDateTime(reader, 0);
                    berichtsdaten.Rechtsform = VallaliaSQLValues.GetString(reader, 1);
                    berichtsdaten.Geschaeftsjahr = VallaliaSQLValues.GetString(reader, 2);
                    berichtsdaten.AnzahlAngestellte = VallaliaSQLValues.GetInt(reader, 3);
                    berichtsdaten.AnzahlArbeiter = VallaliaSQLValues.GetInt(reader, 4);
                    berichtsdaten.AnzahlAuszubildende = VallaliaSQLValues.GetInt(reader, 5);
                    berichtsdaten.AnzahlBeschaeftigte = VallaliaSQLValues.GetInt(reader, 6);
                    berichtsdaten.Delkredere = VallaliaSQLValues.GetDecimal(reader, 7);
                    berichtsdaten.Betriebsflaeche = VallaliaSQLValues.GetDecimal(reader, 8);
                    berichtsdaten.Gewaehrleistung1 = VallaliaSQLValues.GetDecimal(reader, 9);
                    berichtsdaten.Gewaehrleistung2 = VallaliaSQLValues.GetDecimal(reader, 10);
                    berichtsdaten.Handelsregisternummer = VallaliaSQLValues.GetString(reader, 11);
                    berichtsdaten.UnternehmensGegenstand = VallaliaSQLValues.GetString(reader, 12);
                }
            }

            return berichtsdaten;
        }


        /// <summary>
        /// Liest die Unternehmensgegenstaende der Unternehemen.
        /// </summary>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="mandantNum">Mandantennummer.</param>
        /// <returns></returns>
        public static String GetGegenstandDesUnternehmens(VallaliaDbConnection org, uint mandantNum)
        {
            // Stays an empty string when the client has no MandantenBer row.
            string gegenstand = String.Empty;

            using (var reader = VallaliaDataConnector.ExecuteReader(org,
                "SELECT UnternehmensGegenstand FROM MandantenBer WHERE Mandantennummer=" + mandantNum.ToString()))
            {
                if (reader.Read())
                {
                    gegenstand = VallaliaSQLValues.GetString(reader, 0);
                }
            }
            return gegenstand;
        }


        /// <summary>
        /// Lädt Gegenstand des Unternehmens für jeden Mandanten.
        /// </summary>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <returns>Liste der Mandanten mit Gegenstand des Unternehmens.</returns>
        public static Dictionary<int, string> LoadGegenstandDerUnternehmer(VallaliaDbConnection org)
        {
            if (org == null)
            {
                throw new ArgumentNullException(nameof(org));
            }

            var ret = new Dictionary<int, string>();

            // SequentialAccess requires columns to be read in ascending order, which holds here:
            // column 0, then column 1, for each row.
            using (var reader = VallaliaDataConnector.ExecuteReader(org, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess,
                "SELECT Mandantennummer, UnternehmensGegenstand FROM MandantenBer"))
            {
                while (reader.Read())
                {
                    int nr = VallaliaSQLValues.GetInt(reader, 0);
                    // Rows with a number of 0 or below are skipped. A repeated number would make
                    // Dictionary.Add throw ArgumentException.
                    if (nr > 0)
                    {
                        ret.Add(nr, VallaliaSQLValues.GetString(reader, 1));
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Liest die zusätzlichen Berichtsdaten des Mandanten.
        /// </summary>
        /// <typeparam name="T">Typ der zusätzlichen Berichtsdaten.</typeparam>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <returns>Sammlung der zusätzlichen Berichtsdaten.</returns>
        public static BerichtZusatzdatenCollection<T> GetBerichtsZusatzdatenDefinitionen<T>(VallaliaDbConnection org)
            where T : BerichtZusatzdatenDefinition, new()
        {
            var definitionen = new List<T>();
            using (var reader = VallaliaDataConnector.ExecuteReader(org,
                "SELECT Nummer, Art, Bezeichnung, Format FROM BerichtZusatzdaten"))
            {
                while (reader.Read())
                {
                    // Each row becomes a new T. Art is cast from the stored integer without a
                    // range check.
                    T def = new T()
                    {
                        Nummer = VallaliaSQLValues.GetInt(reader, 0),
                        Art = (BerZusatzWerteArten)VallaliaSQLValues.GetInt(reader, 1),
                        Bezeichnung = VallaliaSQLValues.GetString(reader, 2),
                        Format = VallaliaSQLValues.GetString(reader, 3),
                    };
                    definitionen.Add(def);
                }
            }
            return new BerichtZusatzdatenCollection<T>(definitionen);
        }

        /// <summary>
        /// Speichert die Mahnintervall und Standardauswertung angaben eines Mandanten.
        /// </summary>
        /// <param name="mandant">Mandant.</param>
        public static void SaveMahnintervall(string vallaliaLw, Mandant mandant)
        {
            // Delegates with the client's Rechnungswesen data.
            SaveMahnintervall(vallaliaLw, mandant.Rechnungswesen);
        }

        /// <summary>
        /// Speichert die Mahnintervall und Standardauswertung angaben eines Mandanten.
        /// </summary>
        /// <param name="reweDaten">Rechnungswesendaten des Mandanten.</param>
        /// <exception cref="System.ArgumentNullException">
        /// reweDaten ist null (<see langword="Nothing" /> in Visual Basic).
        /// </exception>
        public static void SaveMahnintervall(string vallaliaLw, MandantREW reweDaten)
        {
            if (reweDaten == null)
            {
                throw new ArgumentNullException(nameof(reweDaten));
            }

            // The user is resolved before the connection is opened, so an AccessDeniedException
            // from GetLoggedInUser aborts before anything is written.
            string user = GetLoggedInUser(vallaliaLw, 50);

            using (var org = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Org, false))
            {
                // The UPDATE runs first. Zero affected rows means the client has no MandantenREW
                // row yet, so one is inserted with the same values plus the creation stamp. No
                // transaction wraps the two statements.
                if (VallaliaDataConnector.ExecuteNonQuery(org, "UPDATE MandantenREW SET " +
                    "Mahnintervall1=@Mahnintervall1, Mahnintervall2=@Mahnintervall2, Mahnintervall3=@Mahnintervall3, " +
                    "Mahnintervall4=@Mahnintervall4, StandardAuswertung=@StandardAuswertung, Aenderung = NOW(), SachbearbeiterAenderung = @SachbearbeiterAenderung" +
                    " WHERE Mandantennummer=@Mandantennummer",
                    reweDaten.Mahnintervall1, reweDaten.Mahnintervall2, reweDaten.Mahnintervall3,
                    reweDaten.Mahnintervall4, reweDaten.StdBwaAuswertung, user, reweDaten.Mandant.Nummer) == 0)
                {
                    VallaliaDataConnector.ExecuteNonQuery(org, @"INSERT INTO MandantenREW
(Mandantennummer, Mahnintervall1, Mahnintervall2, Mahnintervall3, Mahnintervall4, StandardAuswertung, Erstanlage, SachbearbeiterErstanlage)
VALUES(@Mandantennummer, @Mahnintervall1, @Mahnintervall2, @Mahnintervall3, @Mahnintervall4, @StandardAuswertung, NOW(), @SachbearbeiterErstanlage)",
                        reweDaten.Mandant.Nummer, reweDaten.Mahnintervall1, reweDaten.Mahnintervall2, reweDaten.Mahnintervall3,
                        reweDaten.Mahnintervall4, reweDaten.StdBwaAuswertung, user);
                }
            }
        }

        /// <summary>
        /// Speichert die Mahnintervall und Standardauswertung angaben eines Mandanten.
        /// </summary>
        /// <param name="mandant">Mandant.</param>
        [Obsolete("SaveMahnintervall verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static void SaveMandantenRew(string vallaliaLw, MandantBase mandant)
        {
            // Obsolete with error set to true; it forwards to SaveMahnintervall.
            SaveMahnintervall(vallaliaLw, mandant.Rechnungswesen);
        }

        /// <summary>
        /// Speichert die Eurodata-Angaben eines Mandanten.
        /// </summary>
        /// <param name="mandant">Mandant.</param>
        [Obsolete("SaveEurodataDaten verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
        public static void SaveEurodataMandanten(string vallaliaLw, MandantBase mandant)
        {
            // Obsolete with error set to true; it forwards to SaveEurodataDaten.
            SaveEurodataDaten(vallaliaLw, mandant);
        }

        /// <summary>
        /// Speichert die Eurodata-Angaben eines Mandanten.
        /// </summary>
        /// <param name="mandant">Mandant.</param>
        /// <exception cref="System.ArgumentException">
        /// laufwerk ist null oder leer.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// mandant ist null (<see langword="Nothing" /> in Visual Basic).
        /// </exception>
        public static void SaveEurodataDaten(string laufwerk, MandantBase mandant)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            }

            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }

            // Opens its own connection, and the overload below writes both tables inside one
            // transaction on it.
            using (var org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, false))
            {
                SaveEurodataDaten(laufwerk, org, mandant.Rechnungswesen);
            }
        }

        /// <summary>
        /// Speichert die Eurodata-Angaben eines Mandanten.
        /// </summary>
        /// <param name="laufwerk">Installationslaufwerk.</param>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="reweDaten">Rechnungswesendaten des Mandanten.</param>
        /// <exception cref="System.ArgumentException">
        /// laufwerk ist null oder leer.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// reweDaten ist null (<see langword="Nothing" /> in Visual Basic).
        /// org ist null (<see langword="Nothing" /> in Visual Basic).
        /// </exception>
        public static void SaveEurodataDaten(string laufwerk, VallaliaDbConnection org, MandantREW reweDaten)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            }

            if (org == null)
            {
                throw new ArgumentNullException(nameof(org));
            }

            if (reweDaten == null)
            {
                throw new ArgumentNullException(nameof(reweDaten));
            }

            // If GetLoggedInUser throws, no transaction is opened and nothing is written.
            string user = GetLoggedInUser(laufwerk, 50);

            using (var trans = org.StartTransaction())
            {
                // Wenn Daten vorhanden sind, diese updaten.
                // Ansonsten einen Insert mit den neuen Werten ausführen.
                if (VallaliaDataConnector.ExecuteNonQuery(org, "UPDATE MandantenREW SET " +
                    "EDBNrFibu=@EDBNrFibu, EDMNrFibu=@EDMNrFibu, EDBNrLohn=@EDBNrLohn, EDMNrLohn=@EDMNrLohn, " +
                    "EDBNrDivers=@EDBNrDivers, EDMNrDivers=@EDMNrDivers, etaxberaternr = @etaxberaternr, etaxmandantnr = @etaxmandantnr, " +
                    "EDBilanz = @EDBilanz, Aenderung = NOW(), SachbearbeiterAenderung = @SachbearbeiterAenderung" +
                    " WHERE Mandantennummer=@Mandantennummer",
                    reweDaten.EDBNrFibu, reweDaten.EDMNrFibu, reweDaten.EDBNrLohn,
                    reweDaten.EDMNrLohn, reweDaten.EDBNrDivers, reweDaten.EDMNrDivers, reweDaten.EurodataBeraterNummer, reweDaten.EurodataMandantenNummer,
                    reweDaten.EurodataTransferSet, user, reweDaten.Mandant.Nummer) != 1)
                {
                    // The UPDATE counts as failed unless exactly one row changed. A new row is
                    // inserted only when at least one Eurodata number is positive or the transfer
                    // flag is set, so saving empty data for a client without a MandantenREW row
                    // creates nothing.
                    if (reweDaten.EDBNrFibu > 0 || reweDaten.EDMNrFibu > 0 || reweDaten.EDBNrLohn > 0 || reweDaten.EDMNrLohn > 0 ||
                        reweDaten.EDBNrDivers > 0 || reweDaten.EDMNrDivers > 0 || reweDaten.EurodataBeraterNummer > 0 || reweDaten.EurodataMandantenNummer > 0 ||
                        reweDaten.EurodataTransferSet)
                    {
                        VallaliaDataConnector.ExecuteNonQuery(org, @"INSERT INTO MandantenREW
(Mandantennummer, EDBNrFibu, EDMNrFibu, EDBNrLohn, EDMNrLohn, EDBNrDivers, EDMNrDivers, etaxberaternr, etaxmandantnr,
 EDBilanz, Erstanlage, SachbearbeiterErstanlage)
VALUES (@Mandantennummer, @EDBNrFibu, @EDMNrFibu, @EDBNrLohn, @EDMNrLohn, @EDBNrDivers, @EDMNrDivers, @etaxberaternr, @etaxmandantnr,
 @EDBilanz, NOW(), @SachbearbeiterErstanlage)",
                            reweDaten.Mandant.Nummer, reweDaten.EDBNrFibu, reweDaten.EDMNrFibu, reweDaten.EDBNrLohn,
                            reweDaten.EDMNrLohn, reweDaten.EDBNrDivers, reweDaten.EDMNrDivers, reweDaten.EurodataBeraterNummer, reweDaten.EurodataMandantenNummer,
                            reweDaten.EurodataTransferSet, user);
                    }
                }

                // MandantenREW2 is handled the same way. MABEXFlags stores participation inverted:
                // MabexTeilnahme true is written as 0 and false as 1, which matches
                // LoadFromReader, where 0 reads back as true.
                if (VallaliaDataConnector.ExecuteNonQuery(org, "UPDATE MandantenREW2 SET " +
                    "EDPersonID=@EDPersonID, MABEXFlags = @MABEXFlags WHERE Mandantennummer=@Mandantennummer",
                    reweDaten.EDPersonID, reweDaten.MabexTeilnahme ? 0 : 1, reweDaten.Mandant.Nummer) != 1)
                {
                    // A new MandantenREW2 row is created only for a positive EDPersonID or for
                    // non-participation.
                    if (reweDaten.EDPersonID > 0 || reweDaten.MabexTeilnahme == false)
                    {
                        VallaliaDataConnector.ExecuteNonQuery(org, @"INSERT INTO MandantenREW2
(Mandantennummer, EDPersonID, MABEXFlags) VALUES(@Mandantennummer, @EDPersonID, @MABEXFlags)",
                            reweDaten.Mandant.Nummer, reweDaten.EDPersonID, reweDaten.MabexTeilnahme ? 0 : 1);
                    }
                }

                // The commit covers both tables. When StartTransaction yields null, the statements
                // have run without a commit here.
                if (trans != null)
                {
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Setzt den Hauptmandanten eines Mandanten.
        /// </summary>
        /// <returns>True, wenn Operation erfolgreich, ansonsten false.</returns>
        public static bool SetParentMandant(VallaliaDbConnection org, int mandant, int parentMandant)
        {
            // Uses positional ? placeholders. A parentMandant of 0 or below clears the link by
            // writing NULL. The result is true only when exactly one row was updated, so an
            // unknown client number gives false.
            return VallaliaDataConnector.ExecuteNonQuery(org, "UPDATE Mandanten SET UnterMandantVon = ? WHERE Mandantennummer = ?",
                parentMandant > 0 ? (int?)parentMandant : (int?)null, mandant) == 1;
        }

        /// <summary>
        /// Fragt die Gewinnverteilungskonten eines Mandanten ab.
        /// </summary>
        /// <param name="laufwerk">Installationslaufwerk.</param>
        /// <param name="mandantNr">Mandantennummer.</param>
        /// <returns>
        /// Gewinnverteilungskonten.
        /// </returns>
        public static List<MandantGewinnverteilungskonto> LoadMandantGewinnverteilungskonten(string laufwerk, uint mandantNr)
        {
            // Delegates with a connection that lives only for this call.
            using (var org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
            {
                return LoadMandantGewinnverteilungskonten(org, mandantNr);
            }
        }

        /// <summary>
        /// Fragt die Gewinnverteilungskonten eines Mandanten ab.
        /// </summary>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="mandantNr">Mandantennummer.</param>
        /// <returns>
        /// Gewinnverteilungskonten.
        /// </returns>
        public static List<MandantGewinnverteilungskonto> LoadMandantGewinnverteilungskonten(VallaliaDbConnection org, uint mandantNr)
        {
            var ret = new List<MandantGewinnverteilungskonto>();
            // The number is written into the SQL text as digits. No ORDER BY is applied, so the
            // rows come back in database order.
            string sql = "SELECT Mandantennummer, Art, Kontonummer, Prozent FROM gewinnverteilungskonten " +
                "WHERE Mandantennummer = " + mandantNr.ToString();
            using (var reader = VallaliaDataConnector.ExecuteReader(org, sql))
            {
                while (reader.Read())
                {
                    // Kontoart is cast from the stored integer, and the percentage is read as a
                    // decimal.
                    MandantGewinnverteilungskonto gvk = new MandantGewinnverteilungskonto()
                    {
                        Mandantennummer = VallaliaSQLValues.GetUInt(reader, 0),
                        Kontoart = (GewinnverteilungskontoArt)VallaliaSQLValues.GetInt(reader, 1),
                        Kontonummer = VallaliaSQLValues.GetLong(reader, 2),
                        Prozent = VallaliaSQLValues.GetDecimal(reader, 3),
                    };

                    ret.Add(gvk);
                }
            }

            return ret;
        }

        /// <summary>
        /// Liefert die Gewinnermittlung nach rechtlichen Grundlagen.
        /// </summary>
        /// <param name="vbMandant">Mandantendaten.</param>
        /// <param name="zeitraum">Wirschaftsjahr</param>
        /// <returns>Gewinnermittlung.</returns>
        public static RechtsformGewinnermittlung GetGewinnermittlung(Mandant vbMandant, Zeitraum zeitraum)
        {
            // GuV clients always map to Para4Abs3, whatever the fiscal year. For all other clients
            // the fiscal year decides between BilMoG and Para5, and without a fiscal year the
            // result is Undefiniert.
            if (vbMandant.Rechnungswesen.Abschluss == MandantAbschluss.GuV)
            {
                return RechtsformGewinnermittlung.Para4Abs3;
            }

            if (zeitraum != null)
            {
                if (zeitraum.BilMoG)
                {
                    return RechtsformGewinnermittlung.BilMoG;
                }

                return RechtsformGewinnermittlung.Para5;
            }

            return RechtsformGewinnermittlung.Undefiniert;
        }

        /// <summary>
        /// Legt einen Mandanten in der Organisationsdatenbank an.
        /// </summary>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="mandant">Mandantendaten.</param>
        /// <exception cref="System.ArgumentNullException">
        /// org ist null (<see langword="Nothing" /> in Visual Basic).
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Mandantennummer ungültig
        /// </exception>
        /// <exception cref="System.Data.InvalidConstraintException">
        /// Die Mandantennummer existiert bereits.
        /// </exception>
        public static void CreateMandant(VallaliaDbConnection org, MandantBase mandant)
        {
            // Inserts the client into Mandanten and a first row into MandantenREW. The two
            // statements are not wrapped in a transaction here.
            if (org == null)
            {
                throw new ArgumentNullException(nameof(org));
            }

            // mandant.Nummer is unsigned, so this check rejects only 0.
            if (mandant.Nummer <= 0)
            {
                throw new ArgumentException("Mandantennummer");
            }

            // Existence check before the insert; a found row throws InvalidConstraintException
            // before anything is written.
            using (var reader = VallaliaDataConnector.ExecuteReader(org, "SELECT * FROM Mandanten WHERE Mandantennummer = @MdNr", (double)mandant.Nummer))
            {
                if (reader.Read())
                {
                    throw new InvalidConstraintException("Mandantennummer existiert bereits");
                }
            }



            // The argument list below follows the order of the column list (number, Adresscode,
            // Suchname, Name, Rechtsform, DatenLaufwerk, Datenbank, Erstanlage,
            // ErstanlageSachbearbeiter, Land).
            string sql = @"INSERT INTO Mandanten(Mandantennummer, Adresscode, Suchname, Mandantenname, Rechtsform, Laufwerk, Datenbank, Erstanlage, SachbearbeiterErstanlage,land)
                               VALUES(@nummer, @name, @adresscode, @suchname, @rechtsform, @laufwerk, @datenbank, @erstanlage, @sachbearbeiterErstanlage,@land)";

            VallaliaDataConnector.ExecuteNonQuery(org, sql, (double)mandant.Nummer, mandant.Adresscode, mandant.Suchname, mandant.Name,
                (long)mandant.Rechtsform, mandant.DatenLaufwerk, 1, mandant.Erstanlage, mandant.ErstanlageSachbearbeiter, mandant.Land);

            sql = "INSERT INTO MandantenREW(Mandantennummer, EDBilanz, Abschluss, EDBNrFibu, EDBNrLohn) " +
                "VALUES (@mdnr, @edbilanz, @Abschluss, @EDBNrFibu, @EDBNrLohn)";

            // Abschluss is stored as a single upper-case letter, B or G. Any other value, or a
            // missing Rechnungswesen, stores NULL.
            string Abschluss = null;
            switch (mandant.Rechnungswesen?.Abschluss)
            {
                case MandantAbschluss.Bilanzierer:
                    Abschluss = "B";
                    break;
                case MandantAbschluss.GuV:
                    Abschluss = "G";
                    break;
            }

            // The null-conditional access means a client without Rechnungswesen still gets a
            // MandantenREW row, with all of these optional columns NULL.
            VallaliaDataConnector.ExecuteNonQuery(org, sql, (double)mandant.Nummer, mandant.Rechnungswesen?.EurodataTransferSet,
                Abschluss, mandant.Rechnungswesen?.EDBNrFibu, mandant.Rechnungswesen?.EDBNrLohn);
        }

        /// <summary>
        /// Liefert die nächste Mandantennummer innerhalb des angegebenen Nummernkreises.
        /// </summary>
        /// <param name="org">Verbindung zur Organisationsdatenbank.</param>
        /// <param name="von">Beginn des Nummernkreises.</param>
        /// <param name="bis">Ende des Nummernkreises.</param>
        /// <returns>Nächste Mandantennummer innerhalb des Nummernkreises, minus 1 wenn der Nummernkreis ausgeschöpft ist.</returns>
        public static int GetNextFreeMandantNr(VallaliaDbConnection org, int von, int bis)
        {
            // A negative start or an end before the start throws; von equal to bis is a valid
            // range of one number.
            if (von < 0 || bis < von)
            {
                throw new ArgumentException("Der angegebene Nummernkreis " + von.ToString() + " bis " + bis.ToString() + " ist ungültig.");
            }

            string sql = "SELECT MAX(Mandantennummer) AS mdnr FROM Mandanten WHERE Mandantennummer BETWEEN ? AND ?";
            object value = VallaliaDataConnector.ExecuteScalar(org, sql, von, bis);

            // No client in the range yet, so the start of the range is free.
            if (value == null || value == DBNull.Value)
            {
                return von;
            }

            // The column comes back as a double, hence the double cast before the int cast.
            // Example with von = 1000 and bis = 1999: MAX 1005 gives 1006, while MAX 1999 gives
            // 2000, which exceeds bis, so the result is -1. Gaps below the maximum are not reused.
            int ret = (int)(double)value + 1;

            return ret > bis ? -1 : ret;
        }

        /// <summary>
        /// Lädt das Bilanzergebnis und Bilanzergebnis Steuer der richtigen Bilanzierungsmethode.
        /// </summary>
        /// <param name="mandrew">Datenbankverbindung.</param>
        /// <param name="zeitraumsnummer">Zeitraumnummer.</param>
        /// <returns>Das Ergebnis.</returns>
        public static Dictionary<BuchungBilanzTypen, decimal> LoadBilanzergebnis(VallaliaDbConnection mandrew, int zeitraumsnummer)
        {
            // Each of the two tables is optional. A missing table, or no row for the period,
            // leaves that key out of the result.
            var retVal = new Dictionary<BuchungBilanzTypen, decimal>();
            if (VallaliaDbUtils.IsTableInDatabase(mandrew, "bilanzergebnis"))
            {
                using (var reader = VallaliaDataConnector.ExecuteReader(mandrew,
                    "SELECT Ergebnis FROM bilanzergebnis WHERE Zeitraum=@zeitraum", zeitraumsnummer))
                {
                    if (reader.Read())
                    {
                        // Stored amounts are negated and rounded to two places. Math.Round without
                        // a mode rounds halves to even, so a stored -0.125 becomes 0.12 and
                        // -1234.567 becomes 1234.57.
                        retVal.Add(BuchungBilanzTypen.Ergebnis, Math.Round(VallaliaSQLValues.GetDecimal(reader, 0) * -1m, 2));
                    }
                }
            }

            if (VallaliaDbUtils.IsTableInDatabase(mandrew, "bilanzergebnisst"))
            {
                using (var reader = VallaliaDataConnector.ExecuteReader(mandrew,
                    "SELECT Ergebnis FROM bilanzergebnisst WHERE Zeitraum=@zeitraum", zeitraumsnummer))
                {
                    if (reader.Read())
                    {
                        retVal.Add(BuchungBilanzTypen.ErgebnisSteuer, Math.Round(VallaliaSQLValues.GetDecimal(reader, 0) * -1m, 2));
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Lädt alle Mandanten.
        /// </summary>
        /// <param name="mand">Mandant.</param>
        /// <param name="reader">Datenreader.</param>
        protected static void LoadFromReader(MandantBase mand, DbDataReader reader)
        {

            // Throws on an invalid client number; this overload is used where one requested client
            // is read.
            LoadFromReader(mand, reader, true);
        }


        /// <summary>
        /// Lädt alle Mandanten.
        /// </summary>
        /// <param name="mand">Mandant.</param>
        /// <param name="reader">Datenreader.</param>
        /// <param name="throwOnInvalidNumber">Standard <see langword="true" />. Legt fest, ob eine Ausnahme geworfen werden soll, wenn die Mandantennummer ungültig ist.</param>
        protected static bool LoadFromReader(MandantBase mand, DbDataReader reader, bool throwOnInvalidNumber)
        {
            if (mand == null)
            {
                throw new ArgumentNullException(nameof(mand));
            }

            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            // Columns are consumed strictly in the order of mandBaseFieldList, with i advanced
            // after each read. A column that is not used must still advance i, or every later
            // field lands in the wrong property.
            int i = 0;

            // The number is read as a double and must lie in 1 to int.MaxValue. For example, 0 and
            // 2147483648 both fail, while 17 passes.
            double nummer = VallaliaSQLValues.GetDouble(reader, i++);

            if (nummer > int.MaxValue || nummer < 1)
            {
                // With throwOnInvalidNumber false, the list loaders skip such rows because this
                // returns false. With true, an ApplicationException naming the bad number is
                // thrown.
                if (throwOnInvalidNumber)
                {
                    throw new ApplicationException("Mandantennummer " + nummer +
                        " ungültig. Die Nummer muss zwischen 1 und " + int.MaxValue +
                        " liegen. Überprüfen Sie bitte die Mandantenstammdaten.");
                }

                return false;
            }

            // Any failure while mapping the remaining columns is wrapped in an
            // ApplicationException that names the client number and keeps the original as the
            // inner exception.
            try
            {
                mand.Nummer = Convert.ToUInt32(nummer);

                if (!reader.IsDBNull(i))
                {
                    mand.Name = reader.GetString(i);
                }
                else
                {
                    // A NULL name is replaced by a visible placeholder rather than left null.
                    mand.Name = "[Mandantenname]";
                }

                i++;

                string laufwerk = VallaliaSQLValues.GetString(reader, i);

                // Laufwerk is accepted only when it is exactly one character that
                // Path.IsDriveLetter accepts. Anything else, including a full path, leaves
                // DatenLaufwerk null.
                if (!string.IsNullOrEmpty(laufwerk) && laufwerk.Length == 1 && Path.IsDriveLetter(laufwerk[0]))
                {
                    mand.DatenLaufwerk = reader.GetString(i);
                }
                else
                {
                    mand.DatenLaufwerk = null;
                }

                i++;

                mand.Adresscode = VallaliaSQLValues.GetString(reader, i++);
                mand.Suchname = VallaliaSQLValues.GetString(reader, i++);
                // The integer is cut to a byte before the enum cast, so only values 0 to 255 map
                // without wrapping.
                mand.Rechtsform = (MandantRechtsForm)(byte)VallaliaSQLValues.GetInt(reader, i++);
                mand.Portaltransfer = VallaliaSQLValues.GetBoolean(reader, i++);

                int sb = VallaliaSQLValues.GetInt(reader, i++);
                // Negative Sachbearbeiter numbers are clamped to 0 before the unsigned cast;
                // without the clamp, -1 would become 4294967295.
                mand.StandardSachbearbeiter = (uint)(sb > 0 ? sb : 0);

                sb = VallaliaSQLValues.GetInt(reader, i++);
                // The same local is reused for LizenzKennung. Any non-zero value means an ASP
                // license, matching the filter in GetAspMandanten.
                mand.HasAspLizenz = sb != 0;

                string pw = VallaliaSQLValues.GetString(reader, i++);
                // Only whether a password is stored is kept; the password text is not placed on
                // the object.
                mand.IsPasswortErforderlich = !string.IsNullOrEmpty(pw);

                mand.MandantBis = VallaliaSQLValues.GetDateTime(reader, i++);
                mand.BMStammdaten = VallaliaSQLValues.GetBoolean(reader, i++);
                mand.LizenznehmerIndex = VallaliaSQLValues.GetShort(reader, i++);
                mand.AttOnServer = VallaliaSQLValues.GetBoolean(reader, i++);
                mand.SkymasterTeilname = VallaliaSQLValues.GetInt(reader, i++);
                mand.SkymasterDebSchluessel = VallaliaSQLValues.GetBoolean(reader, i++);
                mand.KeinFibuFaxSM = VallaliaSQLValues.GetBoolean(reader, i++);
                mand.Erstanlage = VallaliaSQLValues.GetDateTime(reader, i++);
                mand.ErstanlageSachbearbeiter = VallaliaSQLValues.GetString(reader, i++);
                mand.ParentMandNummer = VallaliaSQLValues.GetInt(reader, i++);
                mand.Land = VallaliaSQLValues.GetUInt(reader, i++);

                // rechnungswesen is taken from the object without a null check. From here on the
                // MandantenREW and MandantenREW2 columns follow, starting at index 21.
                var rew = mand.rechnungswesen;
                sb = VallaliaSQLValues.GetInt(reader, i++);
                // Same clamp as for the Sachbearbeiter: negative period numbers become 0.
                rew.ZeitraumFibu = (uint)(sb > 0 ? sb : 0);
                rew.StellenSachkonten = VallaliaSQLValues.GetUInt(reader, i++);
                sb = VallaliaSQLValues.GetInt(reader, i++);
                rew.ZeitraumBilanz = (uint)(sb > 0 ? sb : 0);
                rew.SammelkontoDebitor = VallaliaSQLValues.GetULong(reader, i++);
                rew.SammelkontoKreditor = VallaliaSQLValues.GetULong(reader, i++);
                rew.EuroDifferenzkonto = VallaliaSQLValues.GetULong(reader, i++);

                sb = VallaliaSQLValues.GetInt(reader, i++);
                rew.Kontenrahmen = (uint)(sb > 0 ? sb : 0);
                // The text codes are converted by MandantREW helpers; the raw letters are not
                // kept.
                rew.Versteuerung = MandantREW.VersteuerungFromString(VallaliaSQLValues.GetString(reader, i++));
                rew.Abschluss = MandantREW.AbschlussFromString(VallaliaSQLValues.GetString(reader, i++));
                rew.StdBilanzgliederung = (uint)VallaliaSQLValues.GetInt(reader, i++);
                rew.UStBeraterKey = VallaliaSQLValues.GetString(reader, i++);
                // The VA interval letter is compared case-insensitively: V maps to
                // Vierteljaehrlich, M to Monatlich and J to KeineVoranmeldung. Anything else,
                // including an empty value, maps to Undefiniert.
                string vaIntervall = VallaliaSQLValues.GetString(reader, i++);
                if (string.Equals(vaIntervall, "V", StringComparison.OrdinalIgnoreCase))
                {
                    rew.UStVaIntervall = UStVaIntervall.Vierteljaehrlich;
                }
                else if (string.Equals(vaIntervall, "M", StringComparison.OrdinalIgnoreCase))
                {
                    rew.UStVaIntervall = UStVaIntervall.Monatlich;
                }
                else if (string.Equals(vaIntervall, "J", StringComparison.OrdinalIgnoreCase))
                {
                    rew.UStVaIntervall = UStVaIntervall.KeineVoranmeldung;
                }
                else
                {
                    rew.UStVaIntervall = UStVaIntervall.Undefiniert;
                }

                rew.UStScheckDruck = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.UStFristVerlaengerung = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.Kostenstellen = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.Kostentraeger = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.Mahnintervall1 = VallaliaSQLValues.GetInt(reader, i++);
                rew.Mahnintervall2 = VallaliaSQLValues.GetInt(reader, i++);
                rew.Mahnintervall3 = VallaliaSQLValues.GetInt(reader, i++);
                rew.Mahnintervall4 = VallaliaSQLValues.GetInt(reader, i++);
                rew.Adressenarchiv = VallaliaSQLValues.GetBoolean(reader, i++);
                // AnzKomErf and AnzKorErf map to the two Unterdruecken flags, and the two
                // BelegNummerDatum2 columns map to the Belegnummer2 flags. Property and column
                // names differ here, so only the position links them.
                rew.KommentarUnterdruecken = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.KorrekturUnterdruecken = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.Belegnummer2Unterdruecken = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.Belegnummer2BilanzUnterdruecken = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.ErfassungsTextMehrzeilig = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.StdBwaAuswertung = VallaliaSQLValues.GetUInt(reader, i++);
                rew.ObligoNummerFactoring = VallaliaSQLValues.GetString(reader, i++);
                rew.OposDebitoren = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.OposKreditoren = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.OposSachkonten = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.SolmerexWarnungUnterdruecken = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.EurodataBeraterNummer = VallaliaSQLValues.GetLong(reader, i++);
                rew.EurodataMandantenNummer = VallaliaSQLValues.GetLong(reader, i++);
                rew.EurodataTransferSet = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.PeriodenBuchhaltung = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.BilanziererNichtNachHGB = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.EDBNrFibu = VallaliaSQLValues.GetLong(reader, i++);
                rew.EDMNrFibu = VallaliaSQLValues.GetLong(reader, i++);
                rew.EDBNrLohn = VallaliaSQLValues.GetLong(reader, i++);
                rew.EDMNrLohn = VallaliaSQLValues.GetLong(reader, i++);
                rew.EDBNrDivers = VallaliaSQLValues.GetLong(reader, i++);
                rew.EDMNrDivers = VallaliaSQLValues.GetLong(reader, i++);
                rew.UseAnlagPro = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.AnzeigeSkontoDaten = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.EDPersonID = VallaliaSQLValues.GetUInt(reader, i++);
                rew.CreditorIdentifier = VallaliaSQLValues.GetString(reader, i++);
                rew.AfAZugriff = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.AutomatischeGewinnverteilung = VallaliaSQLValues.GetBoolean(reader, i++);
                // MABEXFlags 0 means participation; SaveEurodataDaten writes the flag inverted to
                // match.
                rew.MabexTeilnahme = VallaliaSQLValues.GetShort(reader, i++) == 0;
                rew.ArchivDebitoren = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.ArchivKreditoren = VallaliaSQLValues.GetBoolean(reader, i++);
                rew.UstIdNummer = VallaliaSQLValues.GetString(reader, i++);
                rew.Steuersperre = VallaliaSQLValues.GetBoolean(reader, i++);
                // The main business number is read as a double. Values outside 1 to int.MaxValue
                // become 0.
                double hbNummer = VallaliaSQLValues.GetDouble(reader, i++);
                if ((hbNummer > 0) && (hbNummer <= int.MaxValue))
                {
                    rew.UStHauptbetriebNr = (int)hbNummer;
                }
                else
                {
                    rew.UStHauptbetriebNr = 0;
                }
                rew.SteuerschluesselDebitor = VallaliaSQLValues.GetInt(reader, i++);
                rew.SteuerschluesselKreditor = VallaliaSQLValues.GetInt(reader, i++);

                // Reached after the 78th column; true tells the list loaders to keep the client.
                return true;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Fehler beim Einlesen des Mandanten Nummer " + nummer, ex);
            }
        }

        /// <summary>
        /// Liest die AFA-Stammdaten eines Mandanten.
        /// </summary>
        /// <param name="afa">AfA-Stammdaten des Mandanten.</param>
        /// <param name="reader">Datenbanklesereingabe mit valider aktive Zeile.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected static void LoadAfaFromReader(MandantAfa afa, DbDataReader reader)
        {
            // Reads the 23 AfA columns by absolute index afaOffset + n, whatever index
            // LoadFromReader stopped at, so the reader must come from SQL built with
            // GetSelectSql(true). Enum fields are narrowed to a byte before the cast.
            afa.Berechnung = (MandantAfaBerechnungsModus)(byte)VallaliaSQLValues.GetInt(reader, MandantenManager.afaOffset + 0);
            afa.AfARecht = (MandantAfaRecht)(byte)VallaliaSQLValues.GetInt(reader, MandantenManager.afaOffset + 1);
            afa.Rundung = (MandantAfaRundung)(byte)VallaliaSQLValues.GetInt(reader, MandantenManager.afaOffset + 2);
            afa.Einfach = (MandantAfaEinfach)(byte)VallaliaSQLValues.GetInt(reader, MandantenManager.afaOffset + 3);
            afa.SonderAfa = (MandantAfaSonderAfA)(byte)VallaliaSQLValues.GetInt(reader, MandantenManager.afaOffset + 4);
            afa.Ford = (MandantAfaFord)(byte)VallaliaSQLValues.GetInt(reader, MandantenManager.afaOffset + 5);
            afa.KontoAfA = VallaliaSQLValues.GetULong(reader, MandantenManager.afaOffset + 6);
            afa.KontoSAfA = VallaliaSQLValues.GetULong(reader, MandantenManager.afaOffset + 7);
            afa.KontoFoerdermittel = VallaliaSQLValues.GetULong(reader, MandantenManager.afaOffset + 8);
            afa.KontoGWG = VallaliaSQLValues.GetULong(reader, MandantenManager.afaOffset + 9);
            afa.KontoKalkAV = VallaliaSQLValues.GetULong(reader, MandantenManager.afaOffset + 10);
            afa.KontoKalkAfA = VallaliaSQLValues.GetULong(reader, MandantenManager.afaOffset + 11);

            // A negative active period is clamped to 0 before the unsigned cast.
            int temp = VallaliaSQLValues.GetInt(reader, MandantenManager.afaOffset + 12);
            if (temp < 0) temp = 0;
            afa.AktivZeitraum = (uint)temp;

            afa.BuchenNurWj = VallaliaSQLValues.GetBoolean(reader, MandantenManager.afaOffset + 13);
            afa.BerechnenAuto = VallaliaSQLValues.GetBoolean(reader, MandantenManager.afaOffset + 14);
            afa.BerechnenVorweg = VallaliaSQLValues.GetBoolean(reader, MandantenManager.afaOffset + 15);
            afa.EuroErinnerung = (MandantAfaEuroErinnerung)(byte)VallaliaSQLValues.GetInt(reader, MandantenManager.afaOffset + 16);
            afa.KontoSonstigeErtraege = VallaliaSQLValues.GetULong(reader, MandantenManager.afaOffset + 17);
            afa.Prueflauf = VallaliaSQLValues.GetBoolean(reader, MandantenManager.afaOffset + 18);
            afa.ExportArtFibu = (MandantAfaExportArtFibu)(byte)VallaliaSQLValues.GetInt(reader, MandantenManager.afaOffset + 19);
            afa.WertVollabgang = VallaliaSQLValues.GetBoolean(reader, MandantenManager.afaOffset + 20);
            afa.KontoAHKMinderungohneKfz = VallaliaSQLValues.GetULong(reader, MandantenManager.afaOffset + 21);
            afa.KontoAHKMinderungfuerKfz = VallaliaSQLValues.GetULong(reader, MandantenManager.afaOffset + 22);
        }

        /// <summary>
        /// Turns one row of Sheet, Row, Column and Wert into a FeldWert. Sheet is read with
        /// GetInt32, while Row and Column are read with GetInt16, so the column types must match
        /// those getters.
        /// </summary>
        private static Vallalia.Steuern.Formular.FeldWert FillFeldWerte(DbDataReader DbReader)
        {
            Vallalia.Steuern.Formular.FeldWert returnValue;
            try
            {
                Vallalia.Utils.VTS.KoordinatenVTS KooVTS = new Vallalia.Utils.VTS.KoordinatenVTS();
                KooVTS.Blatt = (ushort)DbReader.GetInt32(0);
                KooVTS.Zeile = (ushort)DbReader.GetInt16(1);
                KooVTS.Spalte = (ushort)DbReader.GetInt16(2);
                string sValue = null;
                // A NULL value becomes a null text instead of throwing.
                if (!DbReader.IsDBNull(3))
                {
                    sValue = DbReader.GetString(3);
                }

                returnValue = new Vallalia.Steuern.Formular.FeldWert(KooVTS, sValue);
            }
            catch (Exception ex)
            {
                // Any read or conversion error is written to the console and yields null instead
                // of an exception.
                returnValue = null;
                Console.WriteLine("MandantenManager.fillFeldWerte: " + ex.Message);
            }

            return returnValue;
        }

        /// <summary>
        /// Brings the stored form values in line with werte through a DataAdapter round trip in one
        /// transaction. dbCon is closed in every case, including success.
        /// </summary>
        private static void SaveFeldwerte(VallaliaDbConnection dbCon, string sTabelle, Vallalia.Steuern.Formular.FeldWerte werte)
        {
            try
            {
                // Loads the whole table, because the rows to change are found in memory by key.
                string cmdTxt = "SELECT [Sheet], [Row], [Column], [Idx], [Wert] FROM " + sTabelle;

                DbTransaction trans = dbCon.BeginTransaction();

                DbCommand cmd = dbCon.CreateCommand();
                cmd.Transaction = trans;

                DbDataAdapter da = VallaliaConnection.GetDataAdapter(cmd.Connection);

                DbCommandBuilder cb = VallaliaConnection.GetCommandBuilder(cmd.Connection);

                DataSet ds = new DataSet();

                cmd.CommandText = cmdTxt;
                da.SelectCommand = cmd;
                da.Fill(ds);

                cb.QuotePrefix = "[";
                cb.QuoteSuffix = "]";
                cb.DataAdapter = da;

                // Key over Sheet, Row, Column and Idx. The values written here always use Idx 0,
                // so rows with any other Idx are neither found nor changed.
                ds.Tables[0].PrimaryKey = new DataColumn[] { ds.Tables[0].Columns[0], ds.Tables[0].Columns[1], ds.Tables[0].Columns[2], ds.Tables[0].Columns[3] };

                foreach (Vallalia.Steuern.Formular.FeldWert formularFeldWert in werte)
                {
                    object[] keys = { formularFeldWert.Koordinate.Blatt, formularFeldWert.Koordinate.Zeile, formularFeldWert.Koordinate.Spalte, 0 };
                    // An empty text or "0" counts as no value and deletes the stored row. When no
                    // row exists, the null-conditional makes this a no-op.
                    if (string.IsNullOrEmpty(formularFeldWert.Wert) || formularFeldWert.Wert == "0")
                    {//löschen
                        ds.Tables[0].Rows.Find(keys)?.Delete();
                    }
                    else
                    {//kommt neu oder stellt den alten Wert wieder her
                        // Otherwise the row is added or its Wert overwritten. Rows.Add with the
                        // four key values leaves Wert to be set on the next line.
                        DataRow row = ds.Tables[0].Rows.Find(keys);
                        if (row == null)
                        {
                            row = ds.Tables[0].Rows.Add(keys);
                        }

                        row[4] = formularFeldWert.Wert;
                    }
                }

                // Writes all inserts, updates and deletes in one call, then commits.
                da.Update(ds);
                trans.Commit();
            }
            catch
            {
                // Rethrows the exception unchanged; the finally block still closes the connection.
                throw;
            }
            finally
            {
                dbCon.Close();
            }
        }

        private static DateTime GetBuchungsdatum(Zeitraum zr, VallaliaDbConnection con)
        {
            // MinValue means no booking was found, including for a null fiscal year or a missing
            // table.
            DateTime retVal = DateTime.MinValue;
            if (zr != null)
            {
                // Each fiscal year has its own booking table named with the four-digit period
                // number, so Zeitraum 7 gives Erfassungen0007.
                string tabelle = "Erfassungen" + zr.Nummer.ToString("0000");
                if (VallaliaDbUtils.IsTableInDatabase(con, tabelle))
                {
                    // For each booking this takes MandantMueb when it is positive, otherwise
                    // year*100 + month of Datum1; a booking in month 5 of year Y gives Y*100 + 5.
                    // The maximum is the latest period as one number.
                    string sql = "SELECT Max(IIf(MandantMueb>0,mandantmueb,Year(Datum1)*100+Month(Datum1))) FROM " + tabelle;
                    object ret = VallaliaDataConnector.ExecuteScalar(con, sql);
                    if (ret != null)
                    {
                        string date = ret.ToString();
                        if (!string.IsNullOrEmpty(date))
                        {
                            // A value that already parses as a date is used directly. Otherwise
                            // the first four digits are taken as the year and the next two as the
                            // month, giving the first day of that month. A value shorter than six
                            // characters makes Substring throw.
                            if (DateTime.TryParse(date, out retVal))
                            {
                                retVal = Convert.ToDateTime(date);
                            }
                            else
                            {
                                int i, j;
                                if (int.TryParse(date.Substring(0, 4), out i) && int.TryParse(date.Substring(4, 2), out j))
                                {
                                    retVal = new DateTime(i, j, 1);
                                }
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected static string GetSelectSql(bool includeAfa)
        {
            // Always selects the 78 base columns. includeAfa appends the 23 AfA columns and their
            // join, so any caller that reads AfA data must pass true.
            string retValue = @"SELECT " + mandBaseFieldList;

            if (includeAfa)
            {
                retValue += ", " + mandAfaFieldList;
            }

            // The LEFT JOINs keep clients that have no MandantenREW or MandantenREW2 row; those
            // columns then come back as NULL.
            retValue += @"
FROM ((Mandanten LEFT JOIN MandantenREW ON Mandanten.Mandantennummer = MandantenREW.Mandantennummer)
LEFT JOIN MandantenREW2 ON Mandanten.Mandantennummer = MandantenREW2.Mandantennummer)";

            if (includeAfa)
            {
                retValue += @"
LEFT JOIN MandantenAfA ON Mandanten.Mandantennummer = MandantenAfA.Mandantennummer";
            }

            return retValue;
        }

        private static string GetLoggedInUser(string laufwerk, int maxLength)
        {
            string user;
            // A positive license client number marks an ASP installation. The stamp is then "ASP",
            // that number, and the user name of the current process, for example ASP 12 followed
            // by the name.
            uint asp = Common.VallaliaLizenz.Mandantennummer;
            if (asp > 0)
            {
                user = "ASP " + asp.ToString() + " " + UserName;
            }
            else
            {
                // Otherwise the login agent for the drive must report a logged-in Sachbearbeiter.
                // If EnsureLoggedIn fails, AccessDeniedException stops the caller before it writes
                // anything.
                UserAgent agent = UserAgent.GetAgent(laufwerk);
                if (!agent.EnsureLoggedIn())
                {
                    throw new AccessDeniedException("Zugriff verweigert.");
                }

                user = agent.LoggedInSbNummer.ToString() + " " + agent.LoggedInSbName;
            }

            // Cut to maxLength: callers pass 50, so a 60-character stamp keeps its first 50
            // characters.
            if (user.Length > maxLength)
            {
                return user.Substring(0, maxLength);
            }

            return user;
        }

        #region IDisposable Member

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only a call from Dispose() releases cmd; the finalizer path does nothing here.
            // Setting cmd to null makes a second Dispose a no-op.
            if (disposing)
            {
                if (this.cmd != null)
                {
                    this.cmd.Dispose();
                    this.cmd = null;
                }
            }
        }

        /// <summary>
        /// Führt anwendungsspezifische Aufgaben durch, die mit dem Freigeben, Zurückgeben oder Zurücksetzen von nicht verwalteten Ressourcen zusammenhängen.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Stops the finalizer from running later, because cleanup has already been done.
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Member
    }
}
