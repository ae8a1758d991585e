/*
 * Keeps customer-info values consistent between person-side values (KundeninfoWertPerson) and the
 * address-side KundenInfo table, keyed by Adresscode and TypId, in both directions.
 * UpdateKundeninfo pushes person values into the address database with an update-or-insert per
 * type. The UpdateZis overloads and UpdateZisComplete read address rows back, convert them through
 * SetWertToKundeninfoWertPerson and save the changed person values. An instance owns a lazily
 * opened address connection, optionally its own ManagerPool, and a log listener attached to a
 * static TraceSource, so it must be disposed to release all three.
 */
using Vallalia.Data;
using Vallalia.Diagnostics;
using Vallalia;
using Vallalia.Stamm;
using Stamm = Vallalia.Stamm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace DrariRia
{
    /// <summary>
    /// Mit dieser Klasse kann die Kundeninfo aus dem ZIS aktualisiert werden.
    /// </summary>
    public sealed class KundeninfoSyncManager : IDisposable
    {
        /// <summary>
        /// Static, so every instance writes to the same source; each constructor adds its own log
        /// listener here and Dispose removes it again.
        /// </summary>
        private static readonly TraceSource ts = new TraceSource("PersonSyncManager", SourceLevels.Information);
        /// <summary>
        /// Same set of Typ codes that SetWertToKundeninfoWertPerson converts; any other code makes
        /// that method return false.
        /// </summary>
        private static readonly List<short> supportedTyps = new List<short>() { 0, 1, 2, 3, 4, 10 };

		private readonly ManagerPool _mgrPool;
		/// <summary>
		/// True only when the constructor created the pool itself; only then do the constructor's
		/// failure path and Dispose dispose it.
		/// </summary>
		private readonly bool _ownPool;
		/// <summary>
		/// Created on first use through AdrConn and released in Dispose.
		/// </summary>
		private VallaliaDbConnection _adrConn;
		/// <summary>
		/// Null means the standard address database of the pool's drive is used instead of a
		/// company-specific one.
		/// </summary>
		private readonly Firma _destFirma;
        private LogFileTraceListener _logFile;



		/// <summary>
		/// Initialisiert eine neue Instanz.
		/// </summary>
		public KundeninfoSyncManager(string laufwerk, ManagerPool pool, Firma destFirma)
		{
			// Without a caller-supplied pool a drive path is required to build one, and this
			// instance becomes its owner.
			if (pool == null)
			{
				if (string.IsNullOrEmpty(laufwerk)) { throw new ArgumentNullException("laufwerk"); }

				_mgrPool = new ManagerPool(laufwerk);
				_ownPool = true;
			}
			else
			{
				_mgrPool = pool;
			}

			// Everything after pool creation runs inside this block so that a failure disposes a
			// pool this instance created and does not leak it.
			try
			{
			Vallalia.Security.IAccount user;
			// Only the NoAuthentication and Vallalia modes can yield a user here; any other mode
			// aborts construction.
			switch (Vallalia.Security.AuthContext.Mode)
			{
				case Vallalia.Security.AuthenticationMode.NoAuthentication:
				case Vallalia.Security.AuthenticationMode.Vallalia:
					user = Vallalia.Security.AuthContext.GetAuthenticatedUser(_mgrPool.Laufwerk, false);
					break;

				default:
					throw new InvalidOperationException(string.Format("Authentifizierungsmodus {0} wird nicht unterstützt.", Vallalia.Security.AuthContext.Mode));
			}

			if (user == null) { throw new Vallalia.Security.AccessDeniedException("Kein Benutzer angemeldet."); }

			// A target company must have an access path and an import id, and the id read from its
			// path must match that import id, or the company's data directory is rejected.
			if (destFirma != null)
			{
				if (string.IsNullOrEmpty(destFirma.AccessPfad) || destFirma.ImportKennung == Guid.Empty)
				{
					throw new ArgumentException(string.Format("Die Firma {0} - {1} wurde nicht über die Basiseinrichtung für eine Installation erstellt.", destFirma.Nummer, destFirma.Bezeichnung));
				}           
				
				if (destFirma.KennungFromPath != destFirma.ImportKennung)
				{
					throw new ArgumentException(string.Format("Auf das Datenverzeichnis der Firma {0} - {1} kann nicht zugegriffen werden.", destFirma.Nummer, destFirma.Bezeichnung));
				}

				_destFirma = destFirma;
			}

            // Registered last, so the listener is attached only after every check above has
            // passed.
            _logFile = new LogFileTraceListener(_mgrPool.Laufwerk, "KundeninfoUpdater");
            ts.Listeners.Add(_logFile);
			}
			catch
			{
				if (_ownPool) { _mgrPool.Dispose(); }
				throw;
			}
		}

        /// <summary>
        /// Opened once and reused for all later writes: the standard address database when no
        /// company is set, otherwise that company's own file.
        /// </summary>
        private VallaliaDbConnection AdrConn
        {
            [ReadWriteDbAccess]
            get
            {
                return _adrConn ?? (_adrConn = _destFirma == null ? new VallaliaDbConnection(_mgrPool.Laufwerk, VallaliaDbTypEnum.Adresse, false) : OpenFirmaAdr());
            }
        }

        /// <summary>
        /// Builds the company's address database path as AccessPfad combined with the relative path
        /// vallalia\hmdadr.mdb.
        /// </summary>
        [ReadWriteDbAccess, UsesTable(VallaliaDbTypEnum.Adresse, TdfName = "hmdadr.tdf")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private VallaliaDbConnection OpenFirmaAdr()
        {
            return new VallaliaDbConnection(_mgrPool.Laufwerk, System.IO.Path.Combine(_destFirma.AccessPfad, @"vallalia\hmdadr.mdb"), false);
        }

        /// <summary>
        /// Returns false without writing when the list is empty, the first PersonId is 0, or that
        /// person has no import record; otherwise it returns true, even if single values were
        /// skipped.
        /// </summary>
        [ReadWriteDbAccess]
		public bool UpdateKundeninfo(IEnumerable<KundeninfoWertPerson> sources)
		{
			// The sequence is enumerated once into a list so the several passes below see the same
			// items.
			var kwps = sources.ToList();
			if (sources == null) { throw new ArgumentNullException("sources"); }

			if (kwps.Count == 0)
			{
				ts.TraceInformation("Keine Werte für die Kundeninfo angegeben.");
				return false;
			}

			// Only the first value's PersonId is looked up, so every value in the batch is written
			// under that one person's Adresscode.
			var kwp = kwps.FirstOrDefault();
            if (kwp != null)
            {
                if (kwp.PersonId == 0)
                {
                    ts.TraceInformation(string.Format("Die PersonId von {0}.Id = {1} ist 0. Eine Kundeninfo-Sync ist nicht möglich!", 
                                                        nameof(KundeninfoWertPerson), kwp.PersonId));
                    return false;
                }

                var adrToPers = _mgrPool.GetManager<AdresseToPersonManager>().FindPersonId(kwp.PersonId, false);
                if (adrToPers == null)
                {
                    ts.TraceInformation("Zur Person (PersonId:{0}) wurde kein Importdatensatz gefunden.", kwp.PersonId);
                    return false;
                }

                // Sync information must be loaded before the type ids are collected, because those
                // ids come from it.
                foreach (var w in kwps.Where(x => !x.KundeninfoWert.SyncInformationLoaded)) { _mgrPool.GetManager<KundeninfoWertManager>().LoadSyncInformation(w.KundeninfoWert); }

                // Collects distinct type ids, mapping a null id to 0; for example ids 5, 5 and 7
                // give the list 5, 7, so each type is loaded once.
                var typIds = kwps.Where(p => p.KundeninfoWert?.SyncInformation != null).Select(p => p.KundeninfoWert?.SyncInformation?.KundeninfoTypId).GroupBy(g => g).Select(g => { if (g.Key != null) { return (long)g.Key; } return 0; }).ToList();
                // Types are read through AdrConn, so this first use opens the address connection
                // when any ids exist.
                var typs = typIds.Count > 0 ? Stamm.KundenInfoManager.LoadKundenInfoTypen(AdrConn, typIds) : new Dictionary<long, Stamm.KundenInfoTyp>();
                
                ts.TraceInformation("Die Kundeninfo von Adresscode {0} wird synchronisiert.", adrToPers.Adresscode);

                foreach (var kiwp in kwps)
                {
                    // Sync information has already been loaded above for every value, so the type
                    // ids include all values.
                    if (!kiwp.KundeninfoWert.SyncInformationLoaded) { _mgrPool.GetManager<KundeninfoWertManager>().LoadSyncInformation(kiwp.KundeninfoWert); }

                    // Values marked deleted are skipped, and so are values with no sync
                    // information, because a null compared with false is not true.
                    if (kiwp.KundeninfoWert?.SyncInformation?.Geloescht == false)
                    {
                        var kiac = ConvertZisToKundeninfo(adrToPers.Adresscode, kiwp, typs);
                        if (kiac != null)
                        {
                            var update = "UPDATE KundenInfo SET Wert=@Wert WHERE Adresscode=@Adresscode AND TypId=@TypId";
                            // Update-or-insert: the UPDATE reports affected rows, and zero means
                            // no row exists yet for this Adresscode and TypId, so a new row with a
                            // fresh id is inserted.
                            if (VallaliaDataConnector.ExecuteNonQuery(AdrConn, update, kiac.Wert, kiac.Adresscode, kiac.TypId) == 0)
                            {
                                kiac.Id = VallaliaDbUtils.GetNewID(AdrConn, "KundenInfo");

                                var insert = "INSERT INTO KundenInfo (Id, Adresscode, TypId, Wert) VALUES (@Id, @Adresscode, @TypId, @Wert)";
                                VallaliaDataConnector.ExecuteNonQuery(AdrConn, insert, kiac.Id, kiac.Adresscode, kiac.TypId, kiac.Wert);
                                ts.TraceInformation("Kundeninfo mit Adresscode {0} und TypId {1} neu angelegt.", kiac.Adresscode, kiac.TypId);
                            }
                            else
                            {
                                ts.TraceInformation("Kundeninfo mit Adresscode {0} und TypId {1} aktualisiert.", kiac.Adresscode, kiac.TypId);
                            }
                        }
                    }
                }
            }

			return true;
		}

        /// <summary>
        /// Returns null, and so skips the value, when its type is not in the loaded dictionary or
        /// its data type has no conversion; a value without sync information throws.
        /// </summary>
        private KundenInfoAdresscode ConvertZisToKundeninfo(string adresscode, KundeninfoWertPerson kiwp, Dictionary<long, Stamm.KundenInfoTyp> kundeninfoTyps)
        {
            if(kiwp.KundeninfoWert?.SyncInformation == null) { throw new ArgumentException("kiwp"); }

            // Wert is filled from the generic value first and overwritten by the data-type switch
            // below.
            var kiac = new KundenInfoAdresscode()
            {
                Adresscode = adresscode,
                TypId = kiwp.KundeninfoWert.SyncInformation.KundeninfoTypId,
                Wert = kiwp.Wert
            };

            if (!kundeninfoTyps.TryGetValue(kiwp.KundeninfoWert.SyncInformation.KundeninfoTypId, out var typ))
            {
                ts.TraceInformation("ConvertZisToKundeninfo -> Die KundeninfoTypId {0} konnte nicht ermittelt werden.", kiwp.KundeninfoWert.SyncInformation.KundeninfoTypId);
                return null;
            }

            switch (kiwp.KundeninfoWert.Datentyp)
            {
                case KundeninfoDatentyp.Text:
                case KundeninfoDatentyp.Auswahl:
                    kiac.Wert = kiwp.WertText;
                    break;
                case KundeninfoDatentyp.Numerisch:
                    // Type 10 is written with exactly two decimals through the current culture;
                    // other numbers use the invariant culture, so 12.5 becomes "12.5".
                    kiac.Wert = typ.Typ == 10 ? kiwp.WertNumerisch.ToString("#.00") : kiwp.WertNumerisch.ToString(CultureInfo.InvariantCulture);
                    break;
                case KundeninfoDatentyp.Datum:
                    // Type 3 keeps only month and year; every other date type is stored as day,
                    // month and year separated by dots.
                    kiac.Wert = kiwp.WertDatum.ToString(typ.Typ == 3 ? "MM.yyyy" : "dd.MM.yyyy");
                    break;
                default:
                    ts.TraceInformation("Der ZIS-Typ {0} kann nicht in die Kundeninfo konvertiert werden.", kiwp.KundeninfoWert.Datentyp);
                    return null;
            }

            return kiac;
        }

        /// <summary>
        /// Loads address rows for all non-deleted type ids of the group tree from the standard
        /// address database, whatever company was given, and saves converted values per person.
        /// </summary>
        public void UpdateZis(KundeninfoGruppe group, Dictionary<Stamm.KundenInfoTyp, KundeninfoWert> typs)
        {
            var typIds = GetAllKundeninfoTypIds(group);

            List<KundenInfoAdresscode> kias;
            using (var conn = new VallaliaDbConnection(_mgrPool.Laufwerk, VallaliaDbTypEnum.Adresse, true))
            {
                kias = Stamm.KundenInfoManager.LoadKundeninfoAdresse(conn, typIds);
            }

            ConvertKundenInfoAdresseToKundeninfoWertPerson(kias, typs);
        }

        /// <summary>
        /// Copies one address's customer info into the person values of its linked person, reading
        /// from the target company's database when one is set.
        /// </summary>
        public void UpdateZis(string adresscode, bool broadcastNotifyMessage = false)
        {
            var adrToPers = _mgrPool.GetManager<AdresseToPersonManager>().Load(adresscode, _destFirma?.Id ?? _mgrPool.StandardFirmaId);
            if (adrToPers == null)
            {
                Trace.TraceInformation("Zu dem angegebenen Adresscode {0} aus der FirmaId {1} wurden keine Importinformationen gefunden.", adresscode, _destFirma?.Id);
                return;
            }

            List<KundenInfoAdresscode> kias;
            Dictionary<long, Stamm.KundenInfoTyp> typs;
            List<long> typIds;
            // Opened separately from AdrConn and closed when the block ends; an address without
            // any customer info returns here without touching person data.
            using (var conn = _destFirma == null ? new VallaliaDbConnection(_mgrPool.Laufwerk, VallaliaDbTypEnum.Adresse, true) : new VallaliaDbConnection(_mgrPool.Laufwerk, System.IO.Path.Combine(_destFirma.AccessPfad, @"vallalia\hmdadr.mdb"), true))
            {
                kias = Stamm.KundenInfoManager.LoadKundeninfoAdresse(conn, adresscode);
                typIds = kias.GroupBy(x => x.TypId).Select(x => x.Key).ToList();
                if (typIds.Count == 0) { return; }
                typs = Stamm.KundenInfoManager.LoadKundenInfoTypen(conn, typIds);
            }

            // The result maps each KundeninfoWert to that person's current value, which may be
            // null when none exists yet.
            var kwps = _mgrPool.GetManager<KundeninfoWertSyncManager>().Load(adrToPers.PersonId, typIds, _destFirma?.Id ?? _mgrPool.StandardFirmaId);

            // Keys are copied first because the loop assigns kwps[key], and changing a dictionary
            // while enumerating its Keys throws.
            var keys = new List<KundeninfoWert>(kwps.Keys);
            foreach (var key in keys)
            {
                if (key.SyncInformation != null)
                {
                    // When several address rows share a TypId, only the first is used.
                    var kia = kias.FirstOrDefault(x => x.TypId == key.SyncInformation.KundeninfoTypId);
                    if (kia != null && typs.TryGetValue(kia.TypId, out var kit))
                    {
                        kwps.TryGetValue(key, out var kiwp);
                        if (kiwp == null)
                        {
                            kiwp = new KundeninfoWertPerson()
                            {
                                PersonId = adrToPers.PersonId,
                                KundeninfoWert = key
                            };
                            kwps[key] = kiwp;
                        }

                        // A successful conversion also clears the deleted flag, so a value deleted
                        // earlier becomes active again.
                        if (SetWertToKundeninfoWertPerson(kit, kia, kiwp))
                        {
                            kiwp.Geloescht = false;
                        }
                    }
                }
            }

            // Only values whose Changed flag is set are saved, in one call.
            var dirties = kwps.Where(x => x.Value.Changed).Select(x => x.Value).ToList();
            if (dirties.Count > 0)
            {
                _mgrPool.GetManager<KundeninfoWertPersonManager>().Save(dirties);

                // The change message is broadcast only when requested and only in NoAuthentication
                // mode.
                if (broadcastNotifyMessage && Vallalia.Security.AuthContext.Mode == Vallalia.Security.AuthenticationMode.NoAuthentication)
                {
                    var message = new Vallalia.Messaging.PersonKundeninfoChangedMessage(adrToPers.PersonId);
                    Vallalia.Messaging.MessageBroadcaster.BroadcastMessage(_mgrPool.Laufwerk, message);
                }
            }
        }

        /// <summary>
        /// Runs the per-address sync of UpdateZis for every import record of the standard company
        /// over one shared connection; it ignores any target company and sends no broadcast.
        /// </summary>
        public void UpdateZisComplete(IProgress<Tuple<double, string>> progress, System.Threading.CancellationToken cancellationToken)
        {
            var adrtopers = _mgrPool.GetManager<AdresseToPersonManager>().Load(_mgrPool.StandardFirmaId).ToList();

            using (var conn = new VallaliaDbConnection(_mgrPool.Laufwerk, VallaliaDbTypEnum.Adresse, true))
            {
                var anzahl = adrtopers.Count;
                var counter = 0;
                foreach (var adrtopers2 in adrtopers)
                {
                    // Cancellation stops before the next address; addresses already processed stay
                    // saved.
                    if (cancellationToken.IsCancellationRequested) { return; }

                    if (progress != null)
                    {
                        // The counter is incremented before dividing, so the third of four
                        // addresses reports 75 percent and the last reports 100.
                        progress.Report(new Tuple<double, string>((((Convert.ToDouble(++counter)) / Convert.ToDouble(anzahl)) * 100), "Adresscode '" + adrtopers2.Adresscode + "' wird synchronisiert..."));
                    }

                var kias = Stamm.KundenInfoManager.LoadKundeninfoAdresse(conn, adrtopers2.Adresscode);
                if (kias.Count == 0) { continue; }
                var typIds = kias.GroupBy(x => x.TypId).Select(x => x.Key).ToList();
                if (typIds.Count == 0) { continue; }
                var typs = Stamm.KundenInfoManager.LoadKundenInfoTypen(conn, typIds);

                    var kwps = _mgrPool.GetManager<KundeninfoWertSyncManager>().Load(adrtopers2.PersonId, typIds, _mgrPool.StandardFirmaId);

                var keys = new List<KundeninfoWert>(kwps.Keys);
                foreach (var key in keys)
                {
                    if (key.SyncInformation != null)
                    {
                        var kia = kias.FirstOrDefault(x => x.TypId == key.SyncInformation.KundeninfoTypId);
                        if (kia != null && typs.TryGetValue(kia.TypId, out var kit))
                        {
                            kwps.TryGetValue(key, out var kiwp);
                            if (kiwp == null)
                            {
                                kiwp = new KundeninfoWertPerson()
                                {
                                        PersonId = adrtopers2.PersonId,
                                    KundeninfoWert = key
                                };
                                kwps[key] = kiwp;
                            }

                            if (SetWertToKundeninfoWertPerson(kit, kia, kiwp))
                            {
                                kiwp.Geloescht = false;
                            }
                        }
                    }
                }

                // Each address's changes are saved before moving on, so a later failure leaves
                // earlier addresses written.
                var dirties = kwps.Where(x => x.Value.Changed).Select(x => x.Value).ToList();
                if (dirties.Count > 0) { _mgrPool.GetManager<KundeninfoWertPersonManager>().Save(dirties); }
                }
            }
        }


        /// <summary>
        /// For each address row whose Adresscode has a person and whose TypId matches a given type,
        /// loads that person's value or creates one, converts, and saves it on its own.
        /// </summary>
        private void ConvertKundenInfoAdresseToKundeninfoWertPerson(List<KundenInfoAdresscode> kias, Dictionary<Stamm.KundenInfoTyp, KundeninfoWert> typs)
        {
            var adrToId = LoadAdresscodeToPersonId();

            foreach (var kia in kias)
            {
                if (adrToId.TryGetValue(kia.Adresscode, out var personId))
                {
                    // The dictionary is keyed by type objects, so the matching type is found by
                    // scanning keys for the same Id.
                    var typ = typs.Keys.FirstOrDefault(x => x.Id == kia.TypId);
                    if (typ != null && typs.TryGetValue(typ, out var kiw))
                    {
                        KundeninfoWertPerson kiwp = null;

                        var sql = $@"SELECT {KundeninfoWertPersonManager.StandardFieldList} FROM {KundeninfoWertPersonManager.StandardFromList} WHERE kundeninfowertid=@kundeninfowertid AND personid=@personid";
                        // Runs on the pool's connection, not the address connection; only the
                        // first returned row is read.
                        using (var dr = VallaliaDataConnector.ExecuteReader(_mgrPool.Connection, sql, kiw.Id, personId))
                        {
                            if (dr.Read())
                            {
                                kiwp = new KundeninfoWertPerson();
                                KundeninfoWertPersonManager.LoadFromReader(dr, kiwp);

                                kiwp.KundeninfoWert = kiw;
                                // A freshly loaded record is marked unchanged and not deleted
                                // before conversion sets the new value.
                                kiwp.Changed = false;
                                kiwp.Geloescht = false;
                            }
                        }

                        if (kiwp == null)
                        {
                            kiwp = new KundeninfoWertPerson()
                            {
                                PersonId = personId,
                                KundeninfoWert = kiw
                            };
                        }

                        // Saved whenever conversion succeeds, without checking whether the value
                        // actually differs.
                        if (SetWertToKundeninfoWertPerson(typ, kia, kiwp))
                        {
                            _mgrPool.GetManager<KundeninfoWertPersonManager>().Save(kiwp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the address text into the field that matches the type and reports whether the
        /// type was handled; a type with a nonempty Werte always gets the raw text.
        /// </summary>
        private bool SetWertToKundeninfoWertPerson(Stamm.KundenInfoTyp kit, KundenInfoAdresscode kia, KundeninfoWertPerson kiwp)
        {
            if (string.IsNullOrEmpty(kit.Werte))
            {
                switch (kit.Typ)
                {
                    case 0: // Text
                        kiwp.WertText = kia.Wert;
                        return true;
                    case 1:
                    case 4:
                    case 10: // Zahl, Prozent, Euro
                        // The parse result is ignored, so text that does not parse becomes 0 and
                        // the method still returns true.
                        decimal.TryParse(kia.Wert, out var decWert);
                        kiwp.WertNumerisch = decWert;
                        return true;
                    case 2: // Datum
                        // The provider is null, so the current culture applies; text matching none
                        // of the formats leaves the default DateTime.
                        DateTime.TryParseExact(kia.Wert, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" },
                                                null, DateTimeStyles.None, out var date2);
                        kiwp.WertDatum = date2;
                        return true;
                    case 3: // MonatJahr
                        // Only month and year are given, so the parsed date falls on the first day
                        // of that month.
                        DateTime.TryParseExact(kia.Wert, new string[] { "MM.yy", "MM.yyyy" },
                                                null, DateTimeStyles.None, out var date3);
                        kiwp.WertDatum = date3;
                        return true;

                    default:
                        return false;
                }
            }
            else
            {
                kiwp.WertText = kia.Wert;
                return true;
            }
        }

        /// <summary>
        /// Includes only rows of the standard import company whose mandantennummer is 0 or NULL; a
        /// repeated adresscode makes Add throw.
        /// </summary>
        private Dictionary<string, long> LoadAdresscodeToPersonId()
        {
            var localPool = _mgrPool;
            var dic = new Dictionary<string, long>();

            using (var dr = VallaliaDataConnector.ExecuteReader(localPool.Connection, "SELECT adresscode, personid FROM AdresseToPerson WHERE importfirmaid=@importfirmaid AND (mandantennummer = 0 OR mandantennummer is NULL)", localPool.StandardFirmaId))
            {
                while (dr.Read())
                {
                    dic.Add(VallaliaSQLValues.GetString(dr, 0), VallaliaSQLValues.GetLong(dr, 1));
                }
            }

            return dic;
        }

        /// <summary>
        /// Returns distinct type ids in depth-first order, parent group values before child groups.
        /// </summary>
        private List<long> GetAllKundeninfoTypIds(KundeninfoGruppe group)
        {
            var ids = new List<long>();
            GetAllKundeninfoTypIdsRekusiv(group, ref ids);
            return ids;
        }

        private void GetAllKundeninfoTypIdsRekusiv(KundeninfoGruppe group, ref List<long> ids)
        {
            if (group == null) { return; }
            foreach (var kiw in group.Values)
            {
                // Ids of 0 or less and values without sync information are skipped, as are values
                // marked deleted.
                if (kiw.SyncInformation?.KundeninfoTypId > 0)
                {
                    if (kiw.SyncInformation?.Geloescht == false && !ids.Contains(kiw.SyncInformation.KundeninfoTypId))
                    {
                        ids.Add(kiw.SyncInformation.KundeninfoTypId);
                    }
                }
            }
            // Recurses into every child group; a null child returns at once.
            foreach (var kig in group.Childs)
            {
                GetAllKundeninfoTypIdsRekusiv(kig, ref ids);
            }
        }

        /// <summary>
        /// Führt Anwendungsdefinierte Aufgaben durch, die mit dem Löschen, Freigeben oder dem Zurücksetzen von nicht verwalteten Ressourcen verbunden sind.
        /// </summary>
        public void Dispose()
        {
            // Only a pool created by this instance is disposed; a caller's pool stays open.
            if (_ownPool) { _mgrPool?.Dispose(); }
			if (_adrConn != null)
			{
				// An open transaction is rolled back before the connection is disposed, so
				// uncommitted writes are discarded.
				_adrConn.ActiveTransaction?.Rollback();
				_adrConn.Dispose();
				_adrConn = null;
			}

            // The listener is removed from the shared source and the source flushed before the
            // listener itself is disposed.
            if(_logFile != null)
            {
                ts.Listeners.Remove(_logFile);
                ts.Flush();

                _logFile.Dispose();
                _logFile = null;
            }
        }

        /// <summary>
        /// True only for the Typ codes listed in supportedTyps.
        /// </summary>
        public static bool SupportedKundeninfoTyp(short typ)
        {
            if (supportedTyps.Contains(typ)) { return true; }
            return false;
        }
	}
}
