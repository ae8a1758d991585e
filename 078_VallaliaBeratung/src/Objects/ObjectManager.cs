/*
 * Loads accounting data for a client address and wraps it in Baustein* result objects, reading
 * from one of two back ends. For a VbMandant address it uses static managers keyed by the numeric
 * client number. For a PgMandant address it uses managers from the baustein's manager pool, keyed
 * by database Id. Two per-instance caches hold depreciation account values per client and end
 * date, and cost centre or cost unit lists per client and flag; every other load goes to the back
 * end on each call. Dispose clears both caches and nulls the baustein reference, so calls that
 * reach the baustein fail after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Anlag.Lib;
using Vallalia.Fibu.OPOS;
using Vallalia.Kanzlei.BoBase;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;
using DrariRia;
using Vallalia.Util;
using System.Collections.ObjectModel;
using Vallalia.Interop.Fibu;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using Vallalia.Rechnungswesen.Opos;

namespace Vallalia.Beratung.Objects
{
    /// <summary>
    /// Holds only the two caches and the baustein; the baustein supplies connections, manager
    /// pools, client lookups and account lists for every load.
    /// </summary>
    public sealed class ObjectManager : IDisposable
    {
        /// <summary>
        /// Not readonly because Dispose sets it to null.
        /// </summary>
        private Baustein baustein;

        /// <summary>
        /// Cache keyed by client, then by the date part of ende. beginn and wertArt are not part of
        /// the key, so a later call that differs only in those gets the list cached by the first
        /// call.
        /// </summary>
        private readonly Dictionary<BausteinAdresse, Dictionary<DateTime, List<BausteinAfaKontowert>>> afaKontenwerte;

        #region Kostenstellen / Kostenträger Cache

        /// <summary>
        /// Cache keyed by client, then by the loadKtr flag: false holds Kostenstellen, true holds
        /// Kostenträger, each as a read-only collection.
        /// </summary>
        private readonly Dictionary<BausteinAdresse, Dictionary<Boolean, ReadOnlyCollection<BausteinKostenstelleTraeger>>> kostenstellenTraeger;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Starts with empty caches; the baustein is stored as given, without a null check.
        /// </summary>
        internal ObjectManager(Baustein baustein)
        {
            this.baustein = baustein;

            this.afaKontenwerte = new Dictionary<BausteinAdresse, Dictionary<DateTime, List<BausteinAfaKontowert>>>();

            this.kostenstellenTraeger = new Dictionary<BausteinAdresse, Dictionary<bool, ReadOnlyCollection<BausteinKostenstelleTraeger>>>();
        }

        #endregion

        #region Load

        /// <summary>
        /// Looks up the cache for the client and end date, and on a miss may swap the client for
        /// its Vb or Pg counterpart depending on the asset ledger's booked-from date. It then loads
        /// the values from that counterpart's back end, maps them to BausteinAfaKontowert and
        /// caches the list, including an empty one.
        /// </summary>
        internal List<BausteinAfaKontowert> LoadAfaKontenwerte(BausteinAdresse mandant, DateTime beginn, DateTime ende, KontenwertArt wertArt)
        {
            Dictionary<DateTime, List<BausteinAfaKontowert>> dict;
            // The inner dictionary is created on first use for a client, so later calls only need
            // the date lookup.
            if (!this.afaKontenwerte.TryGetValue(mandant, out dict))
            {
                dict = new Dictionary<DateTime, List<BausteinAfaKontowert>>();
                this.afaKontenwerte.Add(mandant, dict);
            }

            // A hit on the end date returns the cached list without touching the back end.
            List<BausteinAfaKontowert> list;
            // eingeschränkt auf Ende wegen Zeitraum Jahr
            if (!dict.TryGetValue(ende.Date, out list))
            {
                // mand is the address actually loaded and may be replaced below. pMand keeps the
                // requested address, and the Pg branch uses pMand to find the period.
                BausteinAdresse mand = mandant;


                // Achtung, für PG-Mandanten geht nur PB oder WB
                BausteinAdresse pMand = mandant;
                // A Vb client is redirected to its Pg counterpart only when AnlagGebuchtAb returns
                // a real date, not MinValue or MaxValue, on or before ende. Example: with a
                // booked-from date in March and ende in December of that year, the Pg client is
                // loaded if one is found.
                if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                {
                    // The Vb client number is cast to int for this lookup.
                    DateTime gebuchtAb = AfaBerichtManager.AnlagGebuchtAb(this.baustein.GetManagerPool(), (int)mandant.VbMandant.Nummer);
                    if (gebuchtAb != DateTime.MaxValue && gebuchtAb != DateTime.MinValue && gebuchtAb.Date <= ende.Date)
                    {
                        long pKktId = this.baustein.FindPgMandantId((int)mandant.VbMandant.Nummer);
                        // Only a positive id counts as a Pg counterpart; otherwise the Vb client
                        // itself is loaded.
                        if (pKktId > 0)
                            mand = this.baustein.GetMandant(pKktId);
                    }
                }
                else if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                {
                    // This is the mirror test: a Pg client falls back to its Vb counterpart when
                    // the ledger has no real booked-from date or that date lies after ende.
                    DateTime gebuchtAb = AfaBerichtManager.AnlagGebuchtAb(this.baustein.GetManagerPool(), mandant.PgMandant.Id);
                    if (gebuchtAb == DateTime.MaxValue || gebuchtAb == DateTime.MinValue || gebuchtAb.Date > ende.Date)
                    {
                        // A Vb number of zero or less means no counterpart, so the Pg client
                        // stays.
                        int mandNr = this.baustein.FindVbMandantNr(mandant.PgMandant.Id);
                        if (mandNr > 0)
                            mand = this.baustein.GetMandant((uint)mandNr, true);
                    }
                }

                // The new list is cached even when nothing is added, so an empty result is not
                // reloaded for the same client and end date.
                list = new List<BausteinAfaKontowert>();
                // The type is tested on mand, the possibly swapped address, not on the requested
                // one.
                if (mand.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
                {
                    // In PostgreSql authentication mode this branch adds nothing, and the empty
                    // list is cached.
                    if (AuthContext.Mode != AuthenticationMode.PostgreSql)
                    {
                        var afa = new AfaDruck();
                        // Only ende is passed; beginn does not affect the Vb values.
                        var coll = afa.GetKontenwerte(ende, this.baustein.VallaliaLw, mand.VbMandant.Nummer);
                        foreach (var kw in coll)
                        {
                            // This copies field by field and converts the numeric account number
                            // to text. KontoId, AusserPlanAfA and AHKAbzugsbetrag are not set on
                            // this path.
                            BausteinAfaKontowert kw2 = new BausteinAfaKontowert();
                            kw2.AbgangAHK = kw.AbgangAHK;
                            kw2.AbgangRBW = kw.AbgangRBW;
                            kw2.AfaKum = kw.AfaKum;
                            kw2.AfaLfd = kw.AfaLfd;
                            kw2.AhkAlt = kw.AhkAlt;
                            kw2.AhkNeu = kw.AhkNeu;
                            kw2.Anschaffung = kw.Anschaffung;
                            kw2.KontoNr = kw.Kontonr.ToString();
                            kw2.Monate = kw.Monate;
                            kw2.RbwAlt = kw.RbwAlt;
                            kw2.RbwNeu = kw.RbwNeu;
                            kw2.SAfaKum = kw.SAfaKum;
                            kw2.SAfaLfd = kw.SAfaLfd;
                            kw2.Satz = kw.Satz;
                            kw2.Umbuchung = kw.Umbuchung;
                            kw2.Zugang = kw.Zugang;
                            kw2.Zuschreibung = kw.Zuschreibung;
                            list.Add(kw2);
                        }
                    }
                }
                else if (mand.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                {
                    // Fetches the AfA collection of the loaded Pg client; its Konten are walked
                    // below.
                    AfaWgPositionCollection coll = this.baustein.GetAfaCollection(mand, false);

                    // eingeschränkt auf Ende wegen Zeitraum Jahr
                    BausteinZeitraum zr = this.baustein.GetZeitraeume(pMand).GetZeitraumByDate(ende);
                    // If no period of pMand contains ende, no account is added and the empty list
                    // is cached.
                    if (zr != null)
                    {
                        // Each account yields at most one entry, and only when a consolidated
                        // booking exists for it.
                        foreach (AfaWgKonto kto in coll.Konten)
                        {
                            BetrachtungBilanz typ;
                            // Only Bilanz and BilanzST map to a balance view. Any other wertArt
                            // hits continue for every account, so the list stays empty.
                            switch (wertArt)
                            {
                                case KontenwertArt.Bilanz:
                                    typ = BetrachtungBilanz.Handelsbilanz;
                                    break;
                                case KontenwertArt.BilanzST:
                                    typ = BetrachtungBilanz.Steuerbilanz;
                                    break;
                                default:
                                    continue;
                            }

                            // Consolidates the account's bookings from the start of the period
                            // containing ende up to ende; a null result leaves the account out.
                            AfaBerichtsBuchung buch = kto.GetVerdichteteKontoBuchung(zr.Beginn, ende, typ);
                            if (buch != null)
                            {
                                // This sets KontoId from the Pg account, or 0 when that is absent.
                                // AhkAlt, AhkNeu, RbwAlt, RbwNeu, Anschaffung, Monate and Satz are
                                // left unset on this path.
                                BausteinAfaKontowert kw2 = new BausteinAfaKontowert();
                                kw2.AbgangAHK = buch.Abgang;
                                kw2.AbgangRBW = buch.AbgangRestbuchwert;
                                kw2.AfaKum = buch.AfaKum;
                                kw2.AfaLfd = buch.AfaLaufend;
                                kw2.KontoNr = kto.KontoNummer;
                                kw2.KontoId = kto.PgSachkonto?.Id ?? 0;
                                kw2.SAfaKum = buch.SAfaKum;
                                kw2.SAfaLfd = buch.SAfaLfd;
                                kw2.Umbuchung = buch.Umbuchung;
                                kw2.Zugang = buch.Zugang;
                                kw2.Zuschreibung = buch.ZuschreibungenWj;
                                kw2.AusserPlanAfA = buch.AusserPlanAfA;
                                kw2.AHKAbzugsbetrag = buch.AHKAbzugsbetrag;
                                list.Add(kw2);
                            }
                        }
                    }
                }

                // hinzufügen
                dict.Add(ende.Date, list);
            }

            // Returns the cached list object itself, so changes a caller makes to it appear in
            // later calls with the same key.
            return list;
        }

        /// <summary>
        /// The source is chosen by the baustein's own address, not by a client argument. Pg reads
        /// through SachkontenManager; otherwise DavonPositionManager reads over the Rew connection.
        /// The result is not cached.
        /// </summary>
        public List<BausteinDavonPosition> LoadDavonPositionen()
        {
            List<BausteinDavonPosition> result = new List<BausteinDavonPosition>();

            if (this.baustein.BausteinAdresse.IsPg)
            {
                // Only the dictionary values are used, so the result follows the dictionary's
                // enumeration order.
                Dictionary<int, DavonPositionen> list = this.baustein.GetManagerPoolEx().GetManager<SachkontenManager>().LoadDavonPositionen();
                foreach (DavonPositionen dp in list.Values)
                {
                    result.Add(new BausteinDavonPosition(dp));
                }
            }
            else
            {
                // Non-Pg path: the Rew connection from the baustein's connection pool is used.
                List<DavonPosition> list = DavonPositionManager.LoadDavonPositionen<DavonPosition>(this.baustein.GetConnPool().GetRew());
                foreach (var dp in list)
                {
                    result.Add(new BausteinDavonPosition(dp));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a new list on every path, never null. For Vb clients only Bilanz and BWA types
        /// produce entries. For Pg clients the manager is asked for the single requested type.
        /// </summary>
        public List<BausteinGliederungSimple> LoadGliederungenSimple(BausteinAdresse mandant, Gliederungstyp typ)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            List<BausteinGliederungSimple> gliederungen;
            // VbMandant is tested before PgMandant, so an address carrying both is treated as Vb.
            if (mandant.VbMandant != null)
            {
                switch (typ)
                {
                    // teilweise nur über Wirtschaftsjahr abzufragen
                    case Gliederungstyp.Bilanz:
                        // Loads the Bilanz evaluations for the client number and wraps each one.
                        gliederungen = Vallalia.Stamm.Gliederungen.AuswertungManager.LoadBilanzAuswertungen<AuswertungBase>(this.baustein.GetMand(mandant.VbMandant.Nummer))
                            .Select(x => new BausteinGliederungSimple(x)).ToList();
                        break;
                    case Gliederungstyp.BWA:
                        // Same as Bilanz but for BWA evaluations.
                        gliederungen = Vallalia.Stamm.Gliederungen.AuswertungManager.LoadBWAAuswertungen<AuswertungBase>(this.baustein.GetMand(mandant.VbMandant.Nummer))
                            .Select(x => new BausteinGliederungSimple(x)).ToList();
                        break;
                    // These types and any unknown type give an empty list for Vb clients.
                    case Gliederungstyp.BilanzstrukturGuV:
                    case Gliederungstyp.AuswertungGeldflussrechnung:
                    default:
                        gliederungen = new List<BausteinGliederungSimple>();
                        break;
                }
            }
            else if (mandant.PgMandant != null)
            {
                // The type is passed as a one-element array; only the dictionary values are
                // wrapped.
                gliederungen = this.baustein.GetManagerPool().GetManager<GliederungManager>().LoadListMandant(mandant.PgMandant.Id, true, new Gliederungstyp[] { typ })
                    .Values.Select(x => new BausteinGliederungSimple(x)).ToList();
            }
            else
            {
                // An address with neither client type gives an empty list.
                gliederungen = new List<BausteinGliederungSimple>();
            }

            return gliederungen;
        }

        /// <summary>
        /// Answers directly from the back end without using the kostenstellenTraeger cache. loadKtr
        /// false asks about Kostenstellen, true about Kostenträger.
        /// </summary>
        public bool HasKostenstellenTraeger(BausteinAdresse mandant, bool loadKtr)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            if (mandant.VbMandant != null)
            {
                // The Vb path resolves the client through Mandantennummer cast to uint.
                if (!loadKtr)
                    return KostenstellenManager.HasKostenstellen(this.baustein.GetMand((uint)mandant.Mandantennummer));
                else
                    return KostentraegerManager.HasKostentraeger(this.baustein.GetMand((uint)mandant.Mandantennummer));
            }
            else if (mandant.PgMandant != null)
            {
                // Both Pg questions go to the same KostenstelleManager with the client Id.
                if (!loadKtr)
                    return this.baustein.GetManagerPool().GetManager<KostenstelleManager>().HasMandantKostenstellen(mandant.PgMandant.Id);
                else
                    return this.baustein.GetManagerPool().GetManager<KostenstelleManager>().HasMandantKostentraeger(mandant.PgMandant.Id);
            }

            // Reached only when the address has neither client type.
            return false;
        }

        /// <summary>
        /// Serves from the cache per client and flag; on a miss it loads from the matching back
        /// end, wraps each entry, stores the read-only collection and returns it.
        /// </summary>
        public ReadOnlyCollection<BausteinKostenstelleTraeger> LoadKostenstellenTraeger(BausteinAdresse mandant, bool loadKtr)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            Dictionary<bool, ReadOnlyCollection<BausteinKostenstelleTraeger>> dict;
            // Creates and registers the inner dictionary in one step, so the lookup below always
            // has a target.
            if (!this.kostenstellenTraeger.TryGetValue(mandant, out dict))
                this.kostenstellenTraeger.Add(mandant, dict = new Dictionary<bool, ReadOnlyCollection<BausteinKostenstelleTraeger>>());

            ReadOnlyCollection<BausteinKostenstelleTraeger> ks;
            // A hit returns the same collection instance as earlier calls.
            if (dict.TryGetValue(loadKtr, out ks))
                return ks;

            if (mandant.VbMandant != null)
            {
                if (!loadKtr)
                {
                    ks = KostenstellenManager.LoadKostenstellen(this.baustein.GetMand(mandant.VbMandant.Nummer))
                        .Select(x => new BausteinKostenstelleTraeger(x)).ToList().AsReadOnly();
                }
                else
                {
                    ks = KostentraegerManager.LoadKostentraeger(this.baustein.GetMand(mandant.VbMandant.Nummer))
                        .Select(x => new BausteinKostenstelleTraeger(x)).ToList().AsReadOnly();
                }
            }
            else if (mandant.PgMandant != null)
            {
                // A sorted dictionary, so the wrapped values come out in ascending key order.
                SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle> solmerexDict;
                if (!loadKtr)
                    solmerexDict = this.baustein.GetManagerPool().GetManager<KostenstelleManager>().LoadKostenstellenMandant(mandant.PgMandant.Id);
                else
                    solmerexDict = this.baustein.GetManagerPool().GetManager<KostenstelleManager>().LoadKostentraegerMandant(mandant.PgMandant.Id);

                // Only the dictionary values are wrapped.
                ks = solmerexDict.Values.Select(x => new BausteinKostenstelleTraeger(x)).ToList().AsReadOnly();
            }
            else
            {
                // An address with neither client type also gets an empty collection cached.
                ks = new List<BausteinKostenstelleTraeger>().AsReadOnly();
            }

            // Stored only after a successful load; if a load throws, nothing is cached and the
            // next call retries.
            dict.Add(loadKtr, ks);

            return ks;
        }

        /// <param name="loadKtr"> 0 = Solmerex+Ktr, 1 = nur Ktr, 2 = nur Solmerex</param>
        public ReadOnlyCollection<BausteinKostenstelleTraegerGruppe> LoadKostenstellenTraegerGruppen(BausteinAdresse mandant, BooleanDefaultable loadKtr)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            ReadOnlyCollection<BausteinKostenstelleTraegerGruppe> gruppen;
            if (mandant.VbMandant != null)
            {
                gruppen = KostenstellenManager.LoadKostenstellenGruppen(this.baustein.GetMand(mandant.VbMandant.Nummer))
                    .Select(x => new BausteinKostenstelleTraegerGruppe(x)).ToList().AsReadOnly();
            }
            else if (mandant.PgMandant != null)
            {
                // Starts empty so an unselected kind adds no groups to the union below.
                SortedDictionary<long, Kostenstellengruppe> dictSolmerex = new SortedDictionary<long, Kostenstellengruppe>();
                if (loadKtr == BooleanDefaultable.False || loadKtr == BooleanDefaultable.Default)
                    dictSolmerex = this.baustein.GetManagerPool().GetManager<KostenstelleManager>().LoadKostenstellengruppenMandant(mandant.PgMandant.Id);

                // Same pattern for Kostenträger groups.
                SortedDictionary<long, Kostenstellengruppe> dictKtr = new SortedDictionary<long, Kostenstellengruppe>();
                if (loadKtr == BooleanDefaultable.True || loadKtr == BooleanDefaultable.Default)
                    dictKtr = this.baustein.GetManagerPool().GetManager<KostenstelleManager>().LoadKostentraegergruppenMandant(mandant.PgMandant.Id);

                // Union drops entries equal under BausteinKostenstelleTraegerGruppe's equality,
                // keeping the first occurrence, so Kostenstellen groups precede Kostenträger
                // groups.
                gruppen = dictSolmerex.Values.Select(x => new BausteinKostenstelleTraegerGruppe(x))
                    .Union(dictKtr.Values.Select(x => new BausteinKostenstelleTraegerGruppe(x))).ToList().AsReadOnly();
            }
            else
            {
                // An address with neither client type gives an empty collection.
                gruppen = new List<BausteinKostenstelleTraegerGruppe>().AsReadOnly();
            }

            return gruppen;
        }

        /// <summary>
        /// Returns only the reclassification amounts (UmbSoll and UmbHaben) per account. For Vb
        /// clients it sums postings in the Bilanz area, and typ is only validated. For Pg clients
        /// it delegates to LoadKontenwert and copies the two amounts.
        /// </summary>
        public Dictionary<BausteinKonto, BausteinKontowert> LoadKontenwertUmbSollHaben(BausteinAdresse mandant, IEnumerable<BausteinKonto> konten, BuchungBilanzTypen typ, DateTime beginn, DateTime ende)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (konten == null)
                throw new ArgumentNullException("konten");
            // GuV and Alle are rejected here, although LoadKontenwert accepts GuV.
            if (typ != BuchungBilanzTypen.Handelsbilanz && typ != BuchungBilanzTypen.Steuerbilanz)
                throw new ArgumentException("Als Typ nur Handels- oder Steuerbilanz gültig.", "typ");

            Dictionary<BausteinKonto, BausteinKontowert> result = new Dictionary<BausteinKonto, BausteinKontowert>();

            if (mandant.VbMandant != null)
            {
                foreach (var item in konten)
                {
                    // Each account gets an entry even when its number does not parse; its amounts
                    // then keep their defaults.
                    BausteinKontowert kw = new BausteinKontowert { KontoNr = item.Nummer };

                    UInt64 nr;
                    // "4711" parses; "", "0" and "12A" do not, so no postings are read for them.
                    if (UInt64.TryParse(item.Nummer, out nr) && nr != 0)
                    {
                        // The account is addressed by the baustein's Lw value, the client number
                        // and the parsed account number.
                        Vallalia.Util.Konto y = new Vallalia.Util.Konto(this.baustein.VallaliaLw, (uint)mandant.Mandantennummer, nr);

                        // Reads the postings between beginn and ende.
                        IErfassungen erf = y.GetErfassungen(this.baustein.GetMand((uint)mandant.Mandantennummer), beginn, ende, true);

                        if (erf != null && erf.Count() > 0)
                        {
                            foreach (IErfassung erfassung in erf)
                            {
                                // Only postings in the Bilanz area count; postings in other areas
                                // are skipped.
                                if (erfassung.Bereich == Vallalia.Util.VallaliaErfBereich.Bilanz)
                                {
                                    kw.UmbSoll += erfassung.BetragSoll;
                                    kw.UmbHaben += erfassung.BetragHaben;
                                }
                            }
                        }
                    }

                    // Dictionary.Add throws if konten holds the same account twice under
                    // BausteinKonto's equality.
                    result.Add(item, kw);
                }
            }
            else if (mandant.PgMandant != null)
            {
                // LoadKontenwert fills every requested account, so each one gets an entry here
                // too.
                foreach (var item in this.LoadKontenwert(mandant, konten, typ, beginn, ende))
                {
                    result.Add(item.Key, new BausteinKontowert { KontoNr = item.Key.Nummer, UmbSoll = item.Value.UmbSoll, UmbHaben = item.Value.UmbHaben });
                }
            }

            return result;
        }

        /// <summary>
        /// Accepts any typ except Alle. Vb clients query the Fibu area that matches typ; Pg clients
        /// use yearly figures when the range aligns with fiscal-year or month bounds, and compute
        /// from bookings otherwise. Every requested account ends up in the result.
        /// </summary>
        public Dictionary<BausteinKonto, BausteinKontowert> LoadKontenwert(BausteinAdresse mandant, IEnumerable<BausteinKonto> konten, BuchungBilanzTypen typ, DateTime beginn, DateTime ende)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (konten == null)
                throw new ArgumentNullException("konten");
            if (typ == BuchungBilanzTypen.Alle)
                throw new ArgumentException("Als Typ nur Handels- oder Steuerbilanz gültig.", "typ");

            Dictionary<BausteinKonto, BausteinKontowert> result = new Dictionary<BausteinKonto, BausteinKontowert>();

            if (mandant.VbMandant != null)
            {
                // Maps the parsed account number back to the requested account; Add throws if two
                // accounts share a number.
                Dictionary<UInt64, BausteinKonto> dict = new Dictionary<ulong, BausteinKonto>();
                foreach (var item in konten)
                {
                    UInt64 nr;
                    if (UInt64.TryParse(item.Nummer, out nr) && nr != 0)
                        dict.Add(nr, item);
                }

                // When no number is valid the back end is not queried and every account gets an
                // empty value below.
                if (dict.Count > 0)
                {
                    // Only Handelsbilanz, Steuerbilanz and GuV reach here, and each is handled by
                    // the switch.
                    VallaliaErfBereich bereich = VallaliaErfBereich.Bilanz;
                    switch (typ)
                    {
                        case BuchungBilanzTypen.Handelsbilanz:
                            bereich = VallaliaErfBereich.Bilanz;
                            break;
                        case BuchungBilanzTypen.Steuerbilanz:
                            bereich = VallaliaErfBereich.Steuerbilanz;
                            break;
                        case BuchungBilanzTypen.GuV:
                            bereich = VallaliaErfBereich.Fibu; // other version: Guv (GuV accounts are booked in the Fibu area)
                            break;
                    }

                    // dict.Keys restricts the query to the requested numbers; the values are
                    // matched back by number.
                    foreach (var kw in Vallalia.Fibu.KontenManager.GetKontenwerte<Vallalia.Fibu.KontoWert>(this.baustein.GetMand((uint)mandant.Mandantennummer), bereich, beginn, ende, dict.Keys).Values)
                    {
                        BausteinKonto k;
                        // Values for numbers that were not requested are ignored.
                        if (dict.TryGetValue(kw.Konto, out k))
                            result.Add(k, new BausteinKontowert { KontoNr = k.Nummer, EB = kw.EBWert, Soll = kw.Soll, Haben = kw.Haben, UmbSoll = kw.UmbuchungSoll, UmbHaben = kw.UmbuchungHaben });
                    }
                }
            }
            else if (mandant.PgMandant != null)
            {
                // Only accounts with a positive KontoId are queried. The first account per id is
                // used, and the others receive an empty value at the end.
                Dictionary<long, BausteinKonto> dict = new Dictionary<long, BausteinKonto>();
                foreach (var item in konten)
                {
                    // An account without a positive id is not queried and later gets an empty
                    // value.
                    if (item.KontoId > 0 && !dict.ContainsKey(item.KontoId))
                        dict.Add(item.KontoId, item);
                }

                if (dict.Count > 0)
                {
                    // Mandant muss WJ enthalten (Pg-Berater auf Mitarbeiterebene), sonst prüfen; sind die Mandanten gecached, ist das schnell
                    if (!mandant.PgMandant.WirtschaftsjahreLoaded)
                        this.baustein.GetManagerPool().GetManager<MandantManager>().LoadWirtschaftsjahre(mandant.PgMandant);

                    // Both ends must fall inside a fiscal year the client knows; otherwise the
                    // computed path is used.
                    Wirtschaftsjahr wjVon = mandant.PgMandant.FindWirtschaftsjahr(beginn);
                    Wirtschaftsjahr wjBis = mandant.PgMandant.FindWirtschaftsjahr(ende);
                    // Aligned means beginn is the fiscal-year start or the first of a month, and
                    // ende is the fiscal-year end or a month's last day. Example: ende on the 30th
                    // of a 30-day month uses yearly figures, while ende on the 15th falls through
                    // to the computed path.
                    if (wjVon != null && wjBis != null && ((beginn.Date == wjVon.Beginndatum.Date || beginn.Day == 1) && (ende.Date == wjBis.Endedatum.Date || ende.Day == DateTime.DaysInMonth(ende.Year, ende.Month))))
                    {
                        // via Jahresverkehrszahlen
                        KontenwertArt buchBilanz = KontenwertArt.Bilanz;
                        // GuV maps to Saldo; Handels- and Steuerbilanz map to Bilanz and BilanzST.
                        switch (typ)
                        {
                            case BuchungBilanzTypen.Handelsbilanz:
                                buchBilanz = KontenwertArt.Bilanz;
                                break;
                            case BuchungBilanzTypen.Steuerbilanz:
                                buchBilanz = KontenwertArt.BilanzST;
                                break;
                            case BuchungBilanzTypen.GuV:
                                buchBilanz = KontenwertArt.Saldo;
                                break;
                        }

                        // An empty id array is passed, and the results are filtered against dict
                        // afterwards.
                        foreach (var kw in this.baustein.GetManagerPool().GetManager<KontenwertManager>().LoadKontenwerte(new long[0], mandant.PgMandant.Id, beginn, ende, buchBilanz).Values)
                        {
                            BausteinKonto k;
                            if (dict.TryGetValue(kw.KontoId, out k))
                                result.Add(k, new BausteinKontowert { KontoNr = k.Nummer, EB = kw.EB, Soll = kw.JvzSoll, Haben = kw.JvzHaben, UmbSoll = kw.UmbSoll, UmbHaben = kw.UmbHaben });
                        }
                    }
                    else
                    {
                        // von Konten errechnen
                        Dictionary<long, global::Vallalia.Rechnungswesen.BuchungBilanzKontenwert> list;
                        // The manager is created per call and disposed before the results are
                        // mapped.
                        using (BuchungBilanzManager mngr = new BuchungBilanzManager(this.baustein.GetManagerPool()))
                        {
                            // Unlike the yearly path, the raw BuchungBilanzTypen value is passed
                            // through.
                            list = mngr.LoadKontenwerte(new long[0], mandant.PgMandant.Id, beginn, ende, typ);
                        }

                        // Mapping is the same as on the yearly path; unmatched ids are skipped.
                        foreach (var kw in list.Values)
                        {
                            BausteinKonto k;
                            if (dict.TryGetValue(kw.KontoId, out k))
                                result.Add(k, new BausteinKontowert { KontoNr = k.Nummer, EB = kw.EB, Soll = kw.JvzSoll, Haben = kw.JvzHaben, UmbSoll = kw.UmbSoll, UmbHaben = kw.UmbHaben });
                        }
                    }
                }
            }

            // fehlende Konten hinzufügen
            foreach (var item in konten)
            {
                // Adds a zero-valued entry for each requested account without a loaded value;
                // ContainsKey keeps loaded values from being overwritten.
                if (!result.ContainsKey(item))
                    result.Add(item, new BausteinKontowert { KontoNr = item.Nummer });
            }

            return result;
        }

        /// <summary>
        /// Returns one saldo per account. Vb clients read money balances for the range, and
        /// accounts without a balance are left out of the result. Pg clients add the GuV saldo from
        /// LoadKontenwert to the KAM balance, for example 100 plus 25 gives 125.
        /// </summary>
        public Dictionary<BausteinKonto, decimal> LoadKontenwertSaldoClearing(BausteinAdresse mandant, IEnumerable<BausteinKonto> konten, DateTime beginn, DateTime ende)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (konten == null)
                throw new ArgumentNullException("konten");

            Dictionary<BausteinKonto, decimal> result = new Dictionary<BausteinKonto, decimal>();
            // Empty input returns an empty dictionary with no back-end call; Count() enumerates
            // konten once here.
            if (konten.Count() == 0)
                return result;

            if (mandant.VbMandant != null)
            {
                // Starts empty, so when no number is valid every lookup below fails and the result
                // stays empty.
                SortedDictionary<ulong, Vallalia.Fibu.GeldSaldo> saldoDict = new SortedDictionary<ulong, Vallalia.Fibu.GeldSaldo>();

                // Unparsable numbers become 0 and are then filtered out.
                List<ulong> ids = konten.Select(x => { ulong u; ulong.TryParse(x.Nummer, out u); return u; }).Where(x => x != 0).ToList();

                if (ids.Count > 0)
                {
                    List<string> fehler;
                    // The error list is received but not used further.
                    saldoDict = Vallalia.Fibu.GeldSaldenManager.LoadSalden<Vallalia.Fibu.GeldSaldo>(this.baustein.VallaliaLw, this.baustein.GetMand((uint)mandant.Mandantennummer), (uint)mandant.Mandantennummer, ids, beginn, ende, out fehler);
                }

                foreach (var item in konten)
                {
                    ulong id;
                    Vallalia.Fibu.GeldSaldo s;
                    // Accounts whose number does not parse, or that have no balance, are left out
                    // of the result; a null Saldo counts as 0.
                    if (ulong.TryParse(item.Nummer, out id) && saldoDict.TryGetValue(id, out s))
                        result.Add(item, s.Saldo.GetValueOrDefault());
                }
            }
            else if (mandant.PgMandant != null)
            {
                // Deduplicates by KontoId; accounts without a positive id are not sent to either
                // query.
                Dictionary<long, BausteinKonto> dict = new Dictionary<long, BausteinKonto>();
                foreach (var item in konten)
                {
                    if (item.KontoId > 0 && !dict.ContainsKey(item.KontoId))
                        dict.Add(item.KontoId, item);
                }

                // When no account has a positive id the Pg result stays empty.
                if (dict.Count > 0)
                {
                    // Always queries with the GuV type over only the deduplicated accounts.
                    Dictionary<BausteinKonto, BausteinKontowert> kwList = this.LoadKontenwert(mandant, dict.Values, BuchungBilanzTypen.GuV, beginn, ende);
                    // Loads the KAM balances for the same ids and range; the first argument is 0.
                    IDictionary<long, decimal> saldi = this.baustein.GetManagerPool().GetManager<KAMBuchungManager>()
                        .GetKamKontenSalden(0, dict.Keys, beginn, ende);

                    // Künstliche BewegBilanz-Konten aus kontenwert errechnen
                    foreach (var item in konten)
                    {
                        // Skips a repeat of the same account so Add below does not throw.
                        if (result.ContainsKey(item))
                            continue;

                        BausteinKontowert kw;
                        // On a miss kw stays null and counts as 0 below; an account skipped by the
                        // dedupe also lands here.
                        kwList.TryGetValue(item, out kw);
                        decimal sd;
                        // On a miss sd stays 0.
                        saldi.TryGetValue(item.KontoId, out sd);

                        // Every account reached here gets a value; one with no hits in either
                        // source gets 0.
                        result.Add(item, (kw?.Saldo ?? 0) + sd);
                    }
                }
            }

            return result;
        }
        #endregion

        #region Opos

        /// <summary>
        /// Returns open items at stichtag, optionally limited to personal accounts and document
        /// numbers. Vb clients filter locally and can add account names; Pg clients pass the
        /// filters to OposManager and load only open items.
        /// </summary>
        public BausteinOpose GetOpose(BausteinAdresse mandant, DateTime stichtag, bool loadKontenForVbBezeichnung, IEnumerable<string> perskontoNummern, IEnumerable<string> belegnummern)
        {
            // mandant must be non-null; it is dereferenced directly.
            if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                List<ulong> personenkontenNr =
                    (perskontoNummern ?? new string[0]).Select(x => { ulong u; ulong.TryParse(x, out u); return u; })
                        .Where(x => x != 0)
                        .Distinct()
                        .ToList();

                // If filter numbers were given but none parsed, an empty result is returned rather
                // than an unfiltered one. Example: ["abc"] gives an empty parsed list with an
                // input count of 1.
                if (personenkontenNr.Count == 0 && (perskontoNummern?.Count() ?? 0) > 0)
                    return new BausteinOpose(new OposKontoSum[0]);

                // The dictionary serves as a case-insensitive set. Distinct with the same comparer
                // runs first so ToDictionary cannot throw on numbers that differ only in case.
                Dictionary<string, object> belege = (belegnummern ?? new string[0]).Distinct(StringComparer.OrdinalIgnoreCase).ToDictionary(x => x, x => (object)null, StringComparer.OrdinalIgnoreCase);
                OPOSCollection opose = OPOSManager.GetOpos(this.baustein.GetMand(mandant.VbMandant.Nummer), personenkontenNr, stichtag);

                // Copies into a new list so RemoveAll does not act on the returned collection.
                List<Vallalia.Fibu.OPOS.OPOS> filtered = new List<Vallalia.Fibu.OPOS.OPOS>(opose);
                if (belege.Count > 0)
                    filtered.RemoveAll(x => !belege.ContainsKey(((OPOSBeleg)x).Belegnummer));

                Dictionary<UInt64, string> dict = new Dictionary<ulong, string>();
                // Names are loaded only when items remain and the caller asked for them.
                if (filtered.Count > 0 & loadKontenForVbBezeichnung)
                {
                    // Keine benutzerdefinierte Bezeichnung -> User könnte assoziiertes SK als PK angelegt haben
                    foreach (BausteinKonto k in this.baustein.GetPersonenkonten(mandant, true))
                    {
                        // The first loop uses true, and the first name stored per account number
                        // wins, so these names take precedence over the second loop's.
                        if (k.VbSachkonto != null && !dict.ContainsKey(k.VbSachkonto.Nummer))
                            dict.Add(k.VbSachkonto.Nummer, k.GetBezeichnung(false, this.baustein.Kontenfremdbezeichnung));
                    }
                    foreach (BausteinKonto k in this.baustein.GetPersonenkonten(mandant, false))
                    {
                        if (k.VbSachkonto != null && !dict.ContainsKey(k.VbSachkonto.Nummer))
                            dict.Add(k.VbSachkonto.Nummer, k.GetBezeichnung(false, this.baustein.Kontenfremdbezeichnung));
                    }
                }

                // Passes the filtered items and the number-to-name map.
                return new BausteinOpose(filtered.Cast<OPOSBeleg>(), dict);
            }
            else if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                using (var mngr = new OposManager(this.baustein.GetManagerPoolEx()))
                {
                    // Keys are case-insensitive. Every account receives the whole belegnummern
                    // list, so a repeated account number gets the list appended again. When
                    // perskontoNummern is null, belegnummern is ignored.
                    Dictionary<string, List<string>> persNr = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                    if (perskontoNummern != null)
                    {
                        foreach (var item in perskontoNummern)
                        {
                            if (!persNr.ContainsKey(item))
                                persNr.Add(item, new List<string>());

                            if (belegnummern != null)
                            {
                                foreach (var belegNr in belegnummern)
                                    persNr[item].Add(belegNr);
                            }
                        }
                    }

                    // Open items in full; this version of LoadOposeByKontenNrs has no skipDetails (the other version skipped details in GetOposeFaellig).
                    return new BausteinOpose(mngr.LoadOposeByKontenNrs(mandant.PgMandant.Id, null, stichtag, persNr
                        , onlyOffen: true, kontenplanId: mandant.PgKontenplan?.Id ?? 0).Values);
                }
            }
            else
            {
                // Any other client type gets an empty result.
                return new BausteinOpose(new OposKontoSum[0]);
            }
        }

        /// <summary>
        /// ueberfaellige selects overdue items, otherwise items due exactly on stichtag. Vb clients
        /// ask OPOSManager for the chosen set. Pg clients load all open items and filter by due
        /// date locally. The account, document and name handling matches GetOpose.
        /// </summary>
        public BausteinOpose GetOposeFaellig(BausteinAdresse mandant, DateTime stichtag, bool ueberfaellige, bool loadKontenForVbBezeichnung, IEnumerable<string> perskontoNummern, IEnumerable<string> belegnummern)
        {
            if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                List<ulong> personenkontenNr =
                    (perskontoNummern ?? new string[0]).Select(x => { ulong u; ulong.TryParse(x, out u); return u; })
                        .Where(x => x != 0)
                        .Distinct()
                        .ToList();

                // Filter numbers that all fail to parse give an empty result, as in GetOpose.
                if (personenkontenNr.Count == 0 && (perskontoNummern?.Count() ?? 0) > 0)
                    return new BausteinOpose(new OposKontoSum[0]);

                // Case-insensitive set of document numbers, built as in GetOpose.
                Dictionary<string, object> belege = (belegnummern ?? new string[0]).Distinct(StringComparer.OrdinalIgnoreCase).ToDictionary(x => x, x => (object)null, StringComparer.OrdinalIgnoreCase);

                OPOSBelegCollection<OPOSBeleg> opose;
                // The choice between overdue and due is made by the back end on this path.
                if (ueberfaellige)
                    opose = OPOSManager.GetUeberFaellige<OPOSBeleg>(this.baustein.GetMand(mandant.VbMandant.Nummer), personenkontenNr, stichtag);
                else
                    opose = OPOSManager.GetFaellige<OPOSBeleg>(this.baustein.GetMand(mandant.VbMandant.Nummer), personenkontenNr, stichtag);

                // A copy, so RemoveAll leaves the back-end collection unchanged.
                List<OPOSBeleg> filtered = new List<OPOSBeleg>(opose);
                if (belege.Count > 0)
                    filtered.RemoveAll(x => !belege.ContainsKey(x.Belegnummer));

                Dictionary<UInt64, string> dict = new Dictionary<ulong, string>();
                // Name lookup follows the same rules as GetOpose.
                if (filtered.Count > 0 & loadKontenForVbBezeichnung)
                {
                    // Keine benutzerdefinierte Bezeichnung -> User könnte assoziiertes SK als PK angelegt haben
                    foreach (BausteinKonto k in this.baustein.GetPersonenkonten(mandant, true))
                    {
                        if (k.VbSachkonto != null && !dict.ContainsKey(k.VbSachkonto.Nummer))
                            dict.Add(k.VbSachkonto.Nummer, k.GetBezeichnung(false, this.baustein.Kontenfremdbezeichnung));
                    }
                    foreach (BausteinKonto k in this.baustein.GetPersonenkonten(mandant, false))
                    {
                        if (k.VbSachkonto != null && !dict.ContainsKey(k.VbSachkonto.Nummer))
                            dict.Add(k.VbSachkonto.Nummer, k.GetBezeichnung(false, this.baustein.Kontenfremdbezeichnung));
                    }
                }

                // Passes the filtered items and the number-to-name map.
                return new BausteinOpose(filtered, dict);
            }
            else if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
            {
                using (var mngr = new OposManager(this.baustein.GetManagerPoolEx()))
                {
                    // Per-account document filter, built as in GetOpose.
                    Dictionary<string, List<string>> persNr = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                    if (perskontoNummern != null)
                    {
                        foreach (var item in perskontoNummern)
                        {
                            if (!persNr.ContainsKey(item))
                                persNr.Add(item, new List<string>());

                            if (belegnummern != null)
                            {
                                foreach (var belegNr in belegnummern)
                                    persNr[item].Add(belegNr);
                            }
                        }
                    }

                    // Loads every open item for the accounts; the due-date filter is applied
                    // below.
                    var opose = mngr.LoadOposeByKontenNrs(mandant.PgMandant.Id, null, stichtag, persNr
                        , onlyOffen: true, kontenplanId: mandant.PgKontenplan?.Id ?? 0);

                    List<OposKontoSumBeleg> filtered;
                    if (ueberfaellige)
                    {
                        // Flattens the documents of all accounts. Overdue means the due date is
                        // strictly before stichtag's date and later than DateTime.FromOADate(0),
                        // so items whose due date is at or before that value are excluded.
                        filtered = opose.Values.SelectMany(x => x.Belege.Values).Where(x => x.Faelligkeitsdatum.Date < stichtag.Date && x.Faelligkeitsdatum > DateTime.FromOADate(0)).ToList();
                    }
                    else
                    {
                        // Due means the due date equals stichtag's date; the time of day is
                        // ignored.
                        filtered = opose.Values.SelectMany(x => x.Belege.Values).Where(x => x.Faelligkeitsdatum.Date == stichtag.Date).ToList();
                    }

                    // Returns a flat document list, without account sums or names.
                    return new BausteinOpose(filtered);
                }
            }
            else
            {
                // Any other client type gets an empty result.
                return new BausteinOpose(new OposKontoSum[0]);
            }
        }

        /// <summary>
        /// Returns discount-eligible open items with the same account, document and name handling
        /// as GetOpose. Only Vb clients produce entries; every other client type, including Pg,
        /// gets an empty result.
        /// </summary>
        [Obsolete("Noch nicht ganz fertig, Postgre fehlt noch")]
        public BausteinOpose GetOposeSkontoFaehige(BausteinAdresse mandant, DateTime stichtag, bool loadKontenForVbBezeichnung, IEnumerable<string> perskontoNummern, IEnumerable<string> belegnummern)
        {
            if (mandant.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
            {
                List<ulong> personenkontenNr =
                    (perskontoNummern ?? new string[0]).Select(x => { ulong u; ulong.TryParse(x, out u); return u; })
                        .Where(x => x != 0)
                        .Distinct()
                        .ToList();

                // Filter numbers that all fail to parse give an empty result.
                if (personenkontenNr.Count == 0 && (perskontoNummern?.Count() ?? 0) > 0)
                    return new BausteinOpose(new OposKontoSum[0]);

                // Case-insensitive set of document numbers.
                Dictionary<string, object> belege = (belegnummern ?? new string[0]).Distinct(StringComparer.OrdinalIgnoreCase).ToDictionary(x => x, x => (object)null, StringComparer.OrdinalIgnoreCase);

                // Asks the back end for discount-eligible items at stichtag.
                OPOSBelegCollection<OPOSBelegSkonto> opose = OPOSManager.GetSkontoFaehige(this.baustein.GetMand(mandant.VbMandant.Nummer), personenkontenNr, stichtag);

                // A copy, so the filter does not alter the back-end collection.
                List<OPOSBelegSkonto> filtered = new List<OPOSBelegSkonto>(opose);
                if (belege.Count > 0)
                    filtered.RemoveAll(x => !belege.ContainsKey(x.Belegnummer));

                Dictionary<UInt64, string> dict = new Dictionary<ulong, string>();
                // Name lookup follows the same rules as GetOpose.
                if (filtered.Count > 0 & loadKontenForVbBezeichnung)
                {
                    // Keine benutzerdefinierte Bezeichnung -> User könnte assoziiertes SK als PK angelegt haben
                    foreach (BausteinKonto k in this.baustein.GetPersonenkonten(mandant, true))
                    {
                        if (k.VbSachkonto != null && !dict.ContainsKey(k.VbSachkonto.Nummer))
                            dict.Add(k.VbSachkonto.Nummer, k.GetBezeichnung(false, this.baustein.Kontenfremdbezeichnung));
                    }
                    foreach (BausteinKonto k in this.baustein.GetPersonenkonten(mandant, false))
                    {
                        if (k.VbSachkonto != null && !dict.ContainsKey(k.VbSachkonto.Nummer))
                            dict.Add(k.VbSachkonto.Nummer, k.GetBezeichnung(false, this.baustein.Kontenfremdbezeichnung));
                    }
                }

                // Passes the filtered items and the number-to-name map.
                return new BausteinOpose(filtered, dict);
            }
            else
            {
                // Pg and any other client type get an empty result.
                return new BausteinOpose(new OposKontoSum[0]);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Can be called repeatedly: clearing empty caches and nulling the field again has no
        /// further effect.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is always true, because the only caller is Dispose().
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clears both caches so the cached lists are released.
                this.afaKontenwerte.Clear();
                this.kostenstellenTraeger.Clear();
                // After this, any method that uses the baustein throws NullReferenceException.
                this.baustein = null;
            }
        }
        #endregion
    }
}
