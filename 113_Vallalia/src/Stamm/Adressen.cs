/*
 * Loads address records from an address database connection, together with their bank,
 * communication, selection and link data. Each query uses one prepared command that is built
 * lazily, and results can optionally be kept in case-insensitive caches keyed by address code and
 * by customer number. Every GetAdresse overload ends in the generic overload with the out flag.
 * That overload checks the cache, runs the by-code query, calls the Load methods chosen by the
 * loader flags, then calls EndInit and stores the result. Each Create method runs on first use and
 * binds a parameter field that later calls only refill. Dispose releases the commands and clears
 * the connection reference, and GetAdresse and FindByKdNummer treat that null as disposed.
 */
namespace Vallalia.Stamm {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    using Vallalia.Data;

    /// <summary>
    /// As a MarshalByRefObject, an instance can be used by reference across application domain
    /// boundaries.
    /// </summary>
    public class Adressen : MarshalByRefObject, IDisposable {
        /// <summary>
        /// The connection comes from the caller and is never closed or disposed here. Dispose only
        /// sets this field to null, and GetAdresse and FindByKdNummer test for that null to throw
        /// ObjectDisposedException.
        /// </summary>
        private DbConnection adr;
        /// <summary>
        /// Each command is paired with the parameter fields that follow it. Both stay null until
        /// the matching Create method runs on first use; after that, calls only assign the
        /// parameter Value and execute again.
        /// </summary>
        private DbCommand getByNummerCommand;
        private DbParameter kdNrParam;
        private DbCommand kommCommand;
        private DbParameter kommunikationACParam;
        private DbCommand getBanken;
        private DbParameter bankACParam;
        private DbCommand getByCodeCommand;
        private DbParameter adrCodeParam;
        private DbCommand getAdrSelektion;
        private DbParameter selAdrACParam;
        private DbCommand getVerknuepfungen;
        private DbParameter vkAcParam;
        private DbParameter vkVkParam;
        private DbCommand existsAdresscode;
        private DbParameter existsAcParam;

        /// <summary>
        /// Both caches are null when useCache is false, and every lookup then goes to the database.
        /// Entries are never evicted, and they may hold null for codes or numbers that were not
        /// found.
        /// </summary>
        private Dictionary<string, Adresse> adresscodeCache;
        private Dictionary<string, Adresse> kdNrCache;

        /// <summary>
        /// Filled by CreateAdrSelektionCommand together with getAdrSelektion, so it is only usable
        /// once that command has been built.
        /// </summary>
        private AdressenSelektionen adrSelektionen;

        /// <summary>
        /// Erstellt eine Instanz von Adressen mit Cache.
        /// </summary>
        /// <param name="adrConn">Die Verbindung zur Adressdatenbank.</param>
        public Adressen(DbConnection adrConn) : this(adrConn, true) { }

        /// <summary>
        /// Erstellt eine Instanz von <c>Adressen</c>.
        /// </summary>
        /// <param name="adrConn">Die Verbindung zur Adressdatenbank.</param>
        /// <param name="useCache">Gibt an, ob geladene Adressen zwischengespeichert werden.</param>
        public Adressen(DbConnection adrConn, bool useCache) {
            if (adrConn == null) {
                throw new ArgumentNullException("adrConn");
            }
            this.adr = adrConn;

            if (useCache) {
                // With OrdinalIgnoreCase, "ab1" and "AB1" share one entry, so a code in different
                // casing is served from the entry cached for the first casing.
                adresscodeCache = new Dictionary<string, Adresse>(StringComparer.OrdinalIgnoreCase);
                kdNrCache = new Dictionary<string, Adresse>(StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Dispose(false) does nothing, because only the disposing branch releases anything; the
        /// finalizer leaves the commands and the connection to their own finalization.
        /// </summary>
        ~Adressen() {
            this.Dispose(false);
        }

        /// <summary>
        /// Lädt die durch den angegebenen Adresscode fixierte Adresse lädt,
        /// ohne Bankverbindungen, Kommunikationsdaten und Zusatzangaben dazu.
        /// </summary>
        /// <param name="adresscode">Der Adresscode der Adresse.</param>
        /// <returns>Die Adresse oder Null(Nothing im VB.NET Sprachraum), wenn eine Adresse mit dem angegebenen Code
        /// nicht vorhanden ist.</returns>
        public Adresse GetAdresse(string adresscode) {
            return this.GetAdresse(adresscode, false, false);
        }

        /// <summary>
        /// Lädt die durch den angegebenen Adresscode fixierte Adresse lädt, ohne Kommunikationsdaten und Zusatzangaben zu laden.
        /// </summary>
        /// <param name="adresscode">Der Adresscode der Adresse</param>
        /// <param name="loadBanken">Gibt an, ob die Bankverbindungen der Adresse geladen werden.</param>
        public Adresse GetAdresse(string adresscode, bool loadBanken) {
            return this.GetAdresse(adresscode, loadBanken, false);
        }

        /// <summary>
        /// Lädt die durch den angegebenen Adresscode fixierte Adresse lädt, ohne Zusatzangaben zu laden.
        /// </summary>
        /// <param name="adresscode">Der Adresscode der Adresse</param>
        /// <param name="loadBanken">Gibt an, ob die Bankverbindungen der Adresse geladen werden.</param>
        /// <param name="loadKommunikation">Gibt an, ob die Kommunikationsdaten der Adresse geladen werden.</param>
        public Adresse GetAdresse(string adresscode, bool loadBanken, bool loadKommunikation) {
            // Example: loadBanken true and loadKommunikation false give flags equal to
            // Bankverbindungen alone. These overloads never request Selektionsarten or
            // Verknuepfungen.
            AdressLoaderFlags flags = default(AdressLoaderFlags);
            if (loadBanken) {
                flags |= AdressLoaderFlags.Bankverbindungen;
            }
            if (loadKommunikation) {
                flags |= AdressLoaderFlags.Kommunikationsdaten;
            }

            return this.GetAdresse(adresscode, flags);
        }

        /// <summary>
        /// Lädt die durch den angegebenen Adresscode fixierte Adresse.
        /// </summary>
        /// <param name="adresscode">Der Adresscode der Adresse</param>
        /// <param name="with">Die Daten zur Adresse die neben der Adresse per sofort geladen werden.</param>
        public Adresse GetAdresse(string adresscode, AdressLoaderFlags with) {
            return this.GetAdresse<Adresse>(adresscode, with);
        }

        /// <summary>
        /// Lädt die durch den angegebenen Adresscode fixierte Adresse.
        /// </summary>
        /// <param name="adresscode">Der Adresscode der Adresse</param>
        /// <param name="options">Die Daten zur Adresse die neben der Adresse per sofort geladen werden.</param>
        public T GetAdresse<T>(string adresscode, AdressLoaderFlags options) where T : Adresse, new() {
            // The cache flag from the out overload is discarded.
            bool temp;
            return this.GetAdresse<T>(adresscode, options, out temp);
        }

        /// <summary>
        /// Lädt die durch den angegebenen <paramref name="adresscode"/> fixierte Adresse.
        /// </summary>
        /// <param name="adresscode">Der zu ladende Adresscode.</param>
        /// <param name="options">Die Daten zur Adresse die neben der Adresse per sofort geladen werden.</param>
        /// <param name="wasInCache">Wird als <see langword="true"/> übergeben, wenn die geladene Adresse aus dem Cache kommt,
        /// sonst <see langword="false"/></param>
        public T GetAdresse<T>(string adresscode, AdressLoaderFlags options, out bool wasInCache)
            where T : Adresse, new() {
            // adr is null only after Dispose.
            if (adr == null) {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            // A null or empty code returns null without touching the cache or the database.
            if (string.IsNullOrEmpty(adresscode)) {
                wasInCache = false;
                return null;
            }
            Adresse result;

            // A cache hit ignores options, so an address first cached without bank data comes back
            // without it; the Load methods with fromDb true can fill it later. A cached null from
            // an earlier miss comes back as null.
            if (this.adresscodeCache != null && this.adresscodeCache.TryGetValue(adresscode, out result)) {
                wasInCache = true;
                return result as T;
            }

            wasInCache = false;
            // Built on the first cache miss, then reused with a new parameter value on each later
            // miss.
            if (getByCodeCommand == null) {
                CreateAdrCommand();
            }

            this.adrCodeParam.Value = adresscode;
            // SingleRow tells the provider that only the first row is needed; if several rows
            // match, the first row read is used.
            using (DbDataReader reader = getByCodeCommand.ExecuteReader(CommandBehavior.SingleRow)) {
                if (! reader.Read()) {
                    result = null;
                } else {
                    result = AdressenManager.FromReader<T>(reader, true);
                }
            }

            // Related data is loaded only for a found address, and EndInit runs only after all
            // requested extras are in place.
            if (result != null) {
                if (((options & AdressLoaderFlags.Bankverbindungen) != 0)) {
                    this.LoadBankverbindungen(result);
                }
                if (((options & AdressLoaderFlags.Kommunikationsdaten) != 0)) {
                    this.LoadKommunikationsdaten(result);
                }
                if (((options & AdressLoaderFlags.Selektionsarten) != 0)) {
                    this.LoadAdressSelektionen(result);
                }
                if ((options & AdressLoaderFlags.Verknuepfungen) != 0) {
                    // The cast holds because result was built by FromReader<T>. Linked addresses
                    // are loaded with the Verknuepfungen bit cleared, so links are followed one
                    // level deep.
                    this.LoadVerknuepfungen<T>((T)result, false, options);
                }
                result.EndInit();
            }
            // Misses are cached too: result is null here, so later calls for the same code return
            // null from the cache without a query.
            if (this.adresscodeCache != null) {
                this.adresscodeCache[adresscode] = result;
            }

            return (T)result;
        }

        /// <summary>
        /// Never returns null. An empty code gives an address with an empty code, and an unknown
        /// code gives a placeholder address whose Name holds the not-found message.
        /// </summary>
        public Adresse TryGetAdresse(string adresscode) {
            if (string.IsNullOrEmpty(adresscode)) {
                return new Adresse(string.Empty);
            }

            // Goes through the plain GetAdresse, so the result comes from or enters the cache and
            // has no extras loaded.
            Adresse adr = GetAdresse(adresscode);
            if (adr == null) {
                adr = new Adresse(adresscode);
                adr.Name = "Adresscode '" + adresscode + "' nicht gefunden!";
            }

            return adr;
        }

        /// <summary>
        /// Findet eine Adresse mit einer bestimmten Kundennummer.
        /// </summary>
        /// <param name="kundennummer">Die Nummer, die zur Suche verwendet wird.</param>
        /// <returns>
        /// Die <see cref="Adresse"/> die mit der Suchnummer übereinstimmt.
        /// </returns>
        /// <exception cref="ObjectDisposedException"><see cref="Adressen"/> wurde disposed.</exception>
        public Adresse FindByKdNummer(string kundennummer) {
            if (adr == null) {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            if (string.IsNullOrEmpty(kundennummer)) {
                return null;
            }
            Adresse adresse = null;
            // A cached null, left by an earlier miss or by an ambiguous number, is returned
            // without a query.
            if (kdNrCache != null && kdNrCache.TryGetValue(kundennummer, out adresse)) {
                return adresse;
            }

            if (getByNummerCommand == null) {
                this.CreateByNrCommand();
            }

            kdNrParam.Value = kundennummer;

            // No SingleRow here, because a second row has to be read to detect that the number is
            // not unique.
            using (DbDataReader reader = getByNummerCommand.ExecuteReader()) {
                // Example: one matching row gives that address, two or more matching rows give
                // null, and no rows leave adresse null.
                if (reader.Read()) {
                    adresse = AdressenManager.FromReader<Adresse>(reader, false);
                    if (reader.Read()) {
                        // Haben mehrere Adressen die selbe Nummer, so ist das Suchergebnis nicht mehr eindeutig.
                        adresse = null;
                    }
                }
            }

            if (kdNrCache != null) {
                // Add cannot meet an existing key, since the TryGetValue above has already
                // returned for any number cached under the same case-insensitive key.
                kdNrCache.Add(kundennummer, adresse);
            }

            return adresse;
        }

        /// <summary>
        /// Lädt die Selektionsarten einer bereits geladenen Adresse.
        /// </summary>
        /// <param name="adresse">Adresse, für die die Selektionsarten ermittelt werden sollen.</param>
        public void LoadAdressSelektionen(Adresse adresse) {
            LoadAdressSelektionen(adresse, false);
        }

        /// <summary>
        /// Lädt die Selektionsarten einer bereits geladenen Adresse.
        /// </summary>
        /// <param name="adresse">Adresse, für die die Selektionsarten ermittelt werden sollen.</param>
        /// <param name="fromDb">True, wenn die Selektionsarten aus der DB oder False, wenn aus dem Cache.</param>
        public void LoadAdressSelektionen(Adresse adresse, bool fromDb) {
            // With fromDb false, an address whose selections are already loaded is left as it is;
            // fromDb true forces a fresh query.
            if (!fromDb && adresse.SelektionenLoaded) {
                return;
            }

            // Building the command also fills adrSelektionen, which the loop below depends on.
            if (getAdrSelektion == null) {
                CreateAdrSelektionCommand();
            }

            selAdrACParam.Value = adresse.Adresscode;
            List<AdressenSelektion> selektionen = new List<AdressenSelektion>();
            using (DbDataReader reader = getAdrSelektion.ExecuteReader(CommandBehavior.SingleResult)) {
                while (reader.Read()) {
                    AdressenSelektion selektion;
                    // Column 0 is SelArt. Numbers with no matching entry in adrSelektionen are
                    // skipped, so only known selection kinds reach the address.
                    if (adrSelektionen.TryGetSelection(VallaliaSQLValues.GetUInt(reader, 0), out selektion)) {
                        selektionen.Add(selektion);
                    }
                }
            }

            // An address with no matching rows receives an empty list.
            adresse.SetSelektionsarten(selektionen);
        }

        /// <summary>
        /// Läd die Kommunikationsdaten einer bereits geladenen Adresse.
        /// </summary>
        /// <param name="adresse">Adresse, für die die Kommunikationsdaten  ermittelt werden sollen.</param>
        public void LoadKommunikationsdaten(Adresse adresse) {
            LoadKommunikationsdaten(adresse, false);
        }

        /// <summary>
        /// Lädt die Kommunikationsdaten einer bereits geladenen Adresse.
        /// </summary>
        /// <param name="adresse">Adresse, für die die Kommunikationsdaten  ermittelt werden sollen.</param>
        /// <param name="fromDb"><see langword="true"/>, wenn die Kommunikationsdaten aus der DB oder False, wenn aus dem Cache.</param>
        public void LoadKommunikationsdaten(Adresse adresse, bool fromDb) {
            // With fromDb false, already loaded communication data is kept and no query runs.
            if (!fromDb && adresse.KommunikationLoaded) {
                return;
            }

            if (kommCommand == null) {
                CreateKommunikationCommand();
            }

            // Lowercased to match the LOWER(Adresscode) comparison built for PostgreSQL; on other
            // servers, how the lowercased value compares is left to the database.
            kommunikationACParam.Value = adresse.Adresscode.ToLower();
            var kommunikation = new List<Kommunikationseintrag>();

            using (DbDataReader reader = kommCommand.ExecuteReader(CommandBehavior.SingleResult)) {
                while (reader.Read()) {
                    // The ordinals follow the SELECT list in CreateKommunikationCommand (0 Art, 1
                    // Adresscode, 2 Nummer, 4 Bemerkung, 5 Rundschreiben, 6 Erstanlage, 7
                    // ErstanlageSachbearbeiter, 8 kopiertvon, 9 letzteÄnderung, 10
                    // letzteÄnderungSachbearbeiter), so reordering that list means changing these
                    // indexes.
                    kommunikation.Add(new Kommunikationseintrag(VallaliaSQLValues.GetString(reader, 4)
                        ,VallaliaSQLValues.GetString(reader, 1)
                        , VallaliaSQLValues.GetString(reader, 8)
                        , VallaliaSQLValues.GetString(reader, 0)
                        , VallaliaSQLValues.GetString(reader, 2)
                        , VallaliaSQLValues.GetString(reader, 7)
                        , VallaliaSQLValues.GetDateTime(reader, 6)
                        , VallaliaSQLValues.GetString(reader, 10)
                        , VallaliaSQLValues.GetDateTime(reader, 9)
                        , VallaliaSQLValues.GetBoolean(reader, 5)));
                }
            }
            
            // Entries are sorted with KommEintragComparer before they are handed to the address.
            kommunikation.Sort(KommEintragComparer.Default);
            adresse.SetKommunikationsdaten(kommunikation);
        }

        /// <summary>
        /// Runs the same query and mapping as LoadKommunikationsdaten(Adresse, bool), but returns
        /// the sorted list and touches no Adresse or loaded flag. A null adresscode throws at
        /// ToLower.
        /// </summary>
        public List<Kommunikationseintrag> LoadKommunikationsdaten(string adresscode) {
            if (kommCommand == null) {
                CreateKommunikationCommand();
            }

            kommunikationACParam.Value = adresscode.ToLower();
            var kommunikation = new List<Kommunikationseintrag>();

            using (DbDataReader reader = kommCommand.ExecuteReader(CommandBehavior.SingleResult)) {
                while (reader.Read()) {
                    kommunikation.Add(new Kommunikationseintrag(VallaliaSQLValues.GetString(reader, 4),
                        VallaliaSQLValues.GetString(reader, 1),
                        VallaliaSQLValues.GetString(reader, 8),
                        VallaliaSQLValues.GetString(reader, 0),
                        VallaliaSQLValues.GetString(reader, 2),
                        VallaliaSQLValues.GetString(reader, 7),
                        VallaliaSQLValues.GetDateTime(reader, 6),
                        VallaliaSQLValues.GetString(reader, 10),
                        VallaliaSQLValues.GetDateTime(reader, 9),
                        VallaliaSQLValues.GetBoolean(reader, 5)));
                }
            }
            kommunikation.Sort(KommEintragComparer.Default);
            return kommunikation;
        }

        /// <summary>
        /// Ermittelt die Bankverbindungen für eine bereits geladene Adresse.
        /// </summary>
        /// <param name="adresse">Adresse, für die die Bankverbindungen gesucht werden sollen.</param>
        public void LoadBankverbindungen(Adresse adresse) {
            LoadBankverbindungen(adresse, false);
        }

        /// <summary>
        /// Ermittelt die Bankverbindungen für eine bereits geladene Adresse.
        /// </summary>
        /// <param name="adresse">Adresse, für die die Bankverbindungen gesucht werden sollen.</param>
        /// <param name="fromDb">True, wenn die Bankverbindungen aus der DB oder False wenn aus dem Cache.</param>
        public void LoadBankverbindungen(Adresse adresse, bool fromDb) {
            // With fromDb false, already loaded bank data is kept and no query runs.
            if (!fromDb && adresse.BankenLoaded) {
                return;
            }

            if (getBanken == null) {
                CreateBankCommand();
            }

            // Lowercased for the same reason as in LoadKommunikationsdaten: the PostgreSQL query
            // compares LOWER(Adresscode).
            bankACParam.Value = adresse.Adresscode.ToLower();
            var banken = new List<Bankverbindung>();
            using (DbDataReader reader = getBanken.ExecuteReader(CommandBehavior.SingleResult)) {
                while (reader.Read()) {
                    // Ordinals 0 to 4 follow the SELECT list in CreateBankCommand (ID, Adresscode,
                    // Bankleitzahl, Kontonummer, KzHauptbank); BIC, IBAN and the check fields are
                    // read by column name.
                    var bank = new Bankverbindung(VallaliaSQLValues.GetInt(reader, 0), VallaliaSQLValues.GetString(reader, 1),
                        VallaliaSQLValues.GetUInt(reader, 2), VallaliaSQLValues.GetString(reader, 3),
                        VallaliaSQLValues.GetBoolean(reader, 4), VallaliaSQLValues.GetString(reader, "BIC"), VallaliaSQLValues.GetString(reader, "IBAN")) { Ibancheckdate = VallaliaSQLValues.GetDateTime(reader, "Ibancheckdate") };
                    // Ibanchecksb is assigned only when the column is not NULL, so a NULL leaves
                    // the property at whatever the constructor set.
                    if (!reader.IsDBNull(reader.GetOrdinal("Ibanchecksb"))) {
                        bank.Ibanchecksb = VallaliaSQLValues.GetString(reader, "Ibanchecksb");
                    }
                    // The stored short is cast straight to UebernahmeKennzeichen.
                    bank.Ibanherkunft = (UebernahmeKennzeichen)VallaliaSQLValues.GetShort(reader, "Ibanherkunft");

                    // Reset after all assignments, so a freshly loaded bank starts out unchanged.
                    bank.Changed = false;
                    banken.Add(bank);
                }
            }
            adresse.SetBanken(banken);
        }

        /// <summary>
        /// Finds links in both directions, loads the other side of each, and builds one
        /// AdressenVerknuepfung for every row whose other side exists.
        /// </summary>
        public void LoadVerknuepfungen<T>(T adresse, bool fromDb, AdressLoaderFlags flags)
            where T : Adresse, new() {
            if (!fromDb && adresse.VerknuepfungenLoaded) {
                return;
            }

            if (getVerknuepfungen == null) {
                CreateVerknueCommand();
            }

            // Both parameters get the same lowercased code, because the query matches it against
            // either column.
            vkAcParam.Value = adresse.Adresscode.ToLower();
            vkVkParam.Value = adresse.Adresscode.ToLower();

            var verknuepfungen = new List<AdressenVerknuepfung>();
            var rows = new List<string[]>();
            // All rows are read and the reader is closed before GetAdresse runs further queries on
            // the same connection.
            using (DbDataReader reader = getVerknuepfungen.ExecuteReader(CommandBehavior.SingleResult)) {
                while (reader.Read()) {
                    rows.Add(new string[] { VallaliaSQLValues.GetString(reader, 0), VallaliaSQLValues.GetString(reader, 1), VallaliaSQLValues.GetString(reader, 2) });
                }
            }
            foreach (string[] row in rows) {
                    string ac = row[0];
                    string vkAc = row[1];
                    string kennzeichen = row[2];
                    bool direktVerknuepfung;
                    T vkAdresse;

                    // The assignment sits inside the condition. A case-insensitive match on the
                    // Adresscode column means the link starts at this address and the other side
                    // is in column 1; otherwise this address was found in the Verknuepfung column
                    // and the other side is in column 0.
                    if (direktVerknuepfung = (string.Compare(ac, adresse.Adresscode, true) == 0)) {
                        // (flags | Verknuepfungen) ^ Verknuepfungen clears just that bit:
                        // Bankverbindungen|Verknuepfungen becomes Bankverbindungen, and flags
                        // without the bit stay unchanged. The linked address therefore loads
                        // without its own links, which stops recursion through mutual links, and
                        // it goes through the code cache.
                        vkAdresse = this.GetAdresse<T>(vkAc, (flags | AdressLoaderFlags.Verknuepfungen) ^ AdressLoaderFlags.Verknuepfungen);
                    } else {
                        vkAdresse = this.GetAdresse<T>(ac, (flags | AdressLoaderFlags.Verknuepfungen) ^ AdressLoaderFlags.Verknuepfungen);
                    }
                    // Rows whose other side is not found are dropped.
                    if (vkAdresse != null) {
                        var verknuepfung = new AdressenVerknuepfung(vkAdresse, kennzeichen, direktVerknuepfung);
                        verknuepfungen.Add(verknuepfung);
                    }
            }

            adresse.SetVerknuepfungen(verknuepfungen);
        }

        /// <summary>
        /// Always queries the database and never consults or fills adresscodeCache.
        /// </summary>
        public bool ExistsAdresscode(string adresscode) {
            if (string.IsNullOrEmpty(adresscode)) {
                throw new ArgumentException("Keinen Adresscode angegeben.", "adresscode");
            }
            if (existsAdresscode == null) {
                this.CreateExistsAdresscodeCommand();
            }

            existsAcParam.Value = adresscode;
            // ExecuteScalar returns null when no row matches, so any row found gives true.
            return existsAdresscode.ExecuteScalar() != null;
        }

        private void CreateKommunikationCommand() {
            kommCommand = adr.CreateCommand();
            string sql = "SELECT Art, Adresscode, Nummer, PhoneNumber, Bemerkung, Rundschreiben, Erstanlage, ErstanlageSachbearbeiter, kopiertvon, letzteÄnderung, letzteÄnderungSachbearbeiter FROM AdressenTel WHERE ";
            // Only a PostgreSQL VallaliaDbConnection compares LOWER(Adresscode); every other
            // connection compares the column directly.
            if (adr is VallaliaDbConnection && ((VallaliaDbConnection)adr).ServerType == ServerTypes.PostgreSQL) {
                sql += "LOWER(Adresscode) = @Adresscode";
            } else {
                sql += "Adresscode = @Adresscode";
            }
            kommCommand.CommandText = sql;
            kommunikationACParam = kommCommand.CreateParameter();
            kommunikationACParam.DbType = DbType.String;
            kommunikationACParam.Direction = ParameterDirection.Input;
            kommunikationACParam.Size = 15;
            kommunikationACParam.SourceColumn = "Adresscode";
            kommCommand.Parameters.Add(this.kommunikationACParam);
            // Prepared once here; later calls only set the parameter Value.
            kommCommand.Prepare();
        }

        private void CreateBankCommand() {
            getBanken = adr.CreateCommand();
            string sql = "SELECT ID, Adresscode, Bankleitzahl, Kontonummer, KzHauptbank, BIC, IBAN, ibancheckdate, ibanherkunft, ibanchecksb FROM BankenVerknuepfung WHERE ";
            if (adr is VallaliaDbConnection && ((VallaliaDbConnection)adr).ServerType == ServerTypes.PostgreSQL) {
                sql += "LOWER(Adresscode) = @Adresscode";
            } else {
                sql += "Adresscode = @Adresscode";
            }
            getBanken.CommandText = sql;
            bankACParam = getBanken.CreateParameter();
            bankACParam.DbType = DbType.String;
            bankACParam.Direction = ParameterDirection.Input;
            bankACParam.Size = 15;
            bankACParam.SourceColumn = "Adresscode";
            getBanken.Parameters.Add(this.bankACParam);
            getBanken.Prepare();
        }

        private void CreateAdrSelektionCommand() {
            // The hard cast requires a VallaliaDbConnection. The selection list is loaded once
            // here together with the command and is not refreshed later.
            this.adrSelektionen = new AdressenSelektionen(new List<AdressenSelektion>(AdressenSelektionManager.LoadSelektionen<AdressenSelektion>(((VallaliaDbConnection)this.adr))));
            this.getAdrSelektion = this.adr.CreateCommand();
            this.getAdrSelektion.CommandText = "SELECT SelArt FROM AdressenSelektion WHERE Adresscode = @Adresscode";
            this.selAdrACParam = this.getAdrSelektion.CreateParameter();
            this.selAdrACParam.DbType = DbType.String;
            this.selAdrACParam.Direction = ParameterDirection.Input;
            this.selAdrACParam.Size = 15;
            this.getAdrSelektion.Parameters.Add(this.selAdrACParam);
            this.getAdrSelektion.Prepare();
        }

        private void CreateAdrCommand() {
            getByCodeCommand = adr.CreateCommand();
            // A connection that is not a VallaliaDbConnection reaches FormatSQL as null.
            this.getByCodeCommand.CommandText = AdressenManager.FormatSQL(this.adr as VallaliaDbConnection) + " WHERE Adresscode = @Adresscode";

            adrCodeParam = getByCodeCommand.CreateParameter();
            adrCodeParam.Direction = ParameterDirection.Input;
            adrCodeParam.ParameterName = "Adresscode";
            adrCodeParam.DbType = DbType.String;
            adrCodeParam.Size = 15;
            getByCodeCommand.Parameters.Add(this.adrCodeParam);
            getByCodeCommand.Prepare();
        }

        private void CreateByNrCommand() {
            getByNummerCommand = adr.CreateCommand();
            // Uses the same SELECT prefix as the code query, filtered on NummerKz with a
            // 10-character parameter.
            getByNummerCommand.CommandText = AdressenManager.FormatSQL(this.adr as VallaliaDbConnection) + " WHERE NummerKz = @NummerKz";

            kdNrParam = getByNummerCommand.CreateParameter();
            kdNrParam.Direction = ParameterDirection.Input;
            kdNrParam.ParameterName = "NummerKz";
            kdNrParam.DbType = DbType.String;
            kdNrParam.Size = 10;
            this.getByNummerCommand.Parameters.Add(this.kdNrParam);
            this.getByNummerCommand.Prepare();
        }

        private void CreateVerknueCommand() {
            VallaliaDbConnection hadr = this.adr as VallaliaDbConnection;
            // A connection that is not a VallaliaDbConnection takes the non-PostgreSQL branch.
            ServerTypes serverType = hadr != null ? hadr.ServerType : ServerTypes.Access;

            this.getVerknuepfungen = this.adr.CreateCommand();
            string sql = "SELECT Adresscode, Verknuepfung, Adressbezug FROM AdressenVerknue WHERE ";
            if (serverType == ServerTypes.PostgreSQL) {
                // The ? placeholders are positional, so vkAcParam and vkVkParam bind in the order
                // they are added below.
                sql += "LOWER(Adresscode) = ? OR LOWER(Verknuepfung) = ?";
            } else {
                sql += "Adresscode = ? OR Verknuepfung = ?";
            }
            // ORDER BY Adressbezug, Verknuepfung fixes the order of the links handed to
            // SetVerknuepfungen.
            this.getVerknuepfungen.CommandText = sql + " ORDER BY Adressbezug, Verknuepfung";
            vkAcParam = getVerknuepfungen.CreateParameter();
            vkAcParam.DbType = DbType.String;
            vkAcParam.Direction = ParameterDirection.Input;
            vkAcParam.Size = 15;
            getVerknuepfungen.Parameters.Add(this.vkAcParam);
            vkVkParam = this.getVerknuepfungen.CreateParameter();
            vkVkParam.DbType = DbType.String;
            vkVkParam.Direction = ParameterDirection.Input;
            vkVkParam.Size = 15;
            getVerknuepfungen.Parameters.Add(this.vkVkParam);
            getVerknuepfungen.Prepare();
        }

        private void CreateExistsAdresscodeCommand() {
            this.existsAdresscode = this.adr.CreateCommand();
            // The hard cast requires a VallaliaDbConnection. The active transaction is read once,
            // when the command is built, and stays on the command for later calls.
            if (((VallaliaDbConnection)this.adr).ActiveTransaction != null) {
                this.existsAdresscode.Transaction = ((VallaliaDbConnection)this.adr).ActiveTransaction.BaseTransaction;
            }
            this.existsAdresscode.CommandType = CommandType.Text;
            this.existsAdresscode.CommandText = "SELECT adresscode FROM adressen WHERE adresscode = @adresscode";
            this.existsAcParam = this.existsAdresscode.CreateParameter();
            this.existsAcParam.DbType = DbType.String;
            this.existsAcParam.Size = 15;
            this.existsAcParam.Direction = ParameterDirection.Input;
            this.existsAcParam.ParameterName = "adresscode";
            this.existsAdresscode.Parameters.Add(this.existsAcParam);
            this.existsAdresscode.Prepare();
        }

        /// <summary>
        /// Commands are released only on the disposing path. adr is checked first, so a second
        /// Dispose finds it null and does nothing. The connection is dereferenced, not disposed,
        /// and both caches are dropped.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                if (adr != null) {
                    if (getByCodeCommand != null) {
                        getByCodeCommand.Dispose();
                        getByCodeCommand = null;
                    }

                    if (getByNummerCommand != null) {
                        getByNummerCommand.Dispose();
                        getByNummerCommand = null;
                    }

                    if (kommCommand != null) {
                        kommCommand.Dispose();
                        kommCommand = null;
                    }

                    if (getBanken != null) {
                        getBanken.Dispose();
                        getBanken = null;
                    }

                    if (getAdrSelektion != null) {
                        getAdrSelektion.Dispose();
                        getAdrSelektion = null;
                    }

                    if (getVerknuepfungen != null) {
                        getVerknuepfungen.Dispose();
                        getVerknuepfungen = null;
                    }

                    if (existsAdresscode != null) {
                        existsAdresscode.Dispose();
                        existsAdresscode = null;
                    }

                    adr = null;
                    this.adresscodeCache = null;
                    this.kdNrCache = null;
                }
            }
        }

        public void Dispose() {
            Dispose(true);
            // SuppressFinalize keeps the finalizer from running once everything has been released.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Shows the address with the <paramref name="adresscode"/> for editing and saves it when the user confirms
        /// with OK.
        /// </summary>
        /// <returns><see langword="true"/> if the address was saved.</returns>
        /// <exception cref="ArgumentException">No address has the code.</exception>
        public static bool EditAdresse(System.Windows.Forms.IWin32Window owner, string laufwerk, string adresscode) {
            // Works without an Adressen instance, so no cache is involved. The using block
            // disposes the pool on every exit, including the throw below.
            using (VallaliaConnectionPool pool = new VallaliaConnectionPool(laufwerk)) {
                VallaliaDbConnection adrConn = pool.GetAdr(0u);
                // Loaded with AdressLoaderFlags.None, so only the base fields are available to
                // edit.
                Adresse adresse = AdressenManager.LoadAdresse<Adresse>(adrConn, adresscode, AdressLoaderFlags.None);
                if (adresse == null) {
                    throw new ArgumentException("Adresscode '" + adresscode + "' nicht gefunden!", "adresscode");
                }

                // The plainest editor: the address's properties in a grid, saved on OK only.
                using (System.Windows.Forms.Form form = new System.Windows.Forms.Form()) {
                    form.Text = "Adresse " + adresscode + " bearbeiten";
                    form.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                    form.Size = new System.Drawing.Size(500, 600);
                    System.Windows.Forms.PropertyGrid grid = new System.Windows.Forms.PropertyGrid();
                    grid.Dock = System.Windows.Forms.DockStyle.Fill;
                    // The grid edits adresse directly; on Cancel the changes stay in the in-memory
                    // object but are not saved.
                    grid.SelectedObject = adresse;
                    System.Windows.Forms.FlowLayoutPanel buttons = new System.Windows.Forms.FlowLayoutPanel();
                    buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
                    buttons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
                    buttons.AutoSize = true;
                    System.Windows.Forms.Button cancel = new System.Windows.Forms.Button();
                    cancel.Text = "Abbrechen";
                    cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    System.Windows.Forms.Button ok = new System.Windows.Forms.Button();
                    ok.Text = "OK";
                    ok.DialogResult = System.Windows.Forms.DialogResult.OK;
                    buttons.Controls.Add(cancel);
                    buttons.Controls.Add(ok);
                    form.Controls.Add(grid);
                    form.Controls.Add(buttons);
                    // Enter triggers OK and Escape triggers Abbrechen.
                    form.AcceptButton = ok;
                    form.CancelButton = cancel;
                    if (form.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK) {
                        return false;
                    }
                }

                // Saves after the form is disposed, on the same connection the address was loaded
                // from.
                AdressenManager.SaveAdresse(adresse, adrConn, false, false);
                return true;
            }
        }

        /// <summary>
        /// Liefert die Adresse einer Aufmerksamkeit.
        /// </summary>
        /// <param name="adresscode">Der Adresscode der Adresse.</param>
        /// <returns>Die Adresse.</returns>
        [Obsolete("GetAdresse(string, bool, bool) verwenden", true)]
        public Adresse GetAdresseAuftrag(string adresscode) {
            // Obsolete with error set to true, so any call fails at compile time. It loads
            // communication data but no bank data.
            return this.GetAdresse(adresscode, false, true);
        }

        /// <summary>
        /// Für die Bedienkonsole
        /// </summary>
        [Obsolete("Bitte GetAdresse(string, bool, bool) verwenden.", true)]
        public Adresse GetAdresseBV(string adresscode) {
            // Also a compile-time error; it returns the address without extras, just like
            // GetAdresse(string).
            return this.GetAdresse(adresscode);
        }

        [Obsolete("Bitte TryGetAdresse(string) verwenden", true)]
        public Adresse TryGetAdresseBV(string adresscode) {
            // Also a compile-time error; it forwards unchanged to TryGetAdresse.
            return this.TryGetAdresse(adresscode);
        }
    }
}
