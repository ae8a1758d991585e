/*
 * Maps database kinds to their storage descriptions and to short text tokens. GetDefinition builds
 * each description the first time it is requested, through Create, and keeps it in a static
 * dictionary guarded by a lock, so later calls for the same kind return the same object.
 * GetDbToken turns a kind into its token and GetDbTyp turns a token back into a kind; the string
 * overload of GetDefinition chains these two. An unknown kind makes Create or GetDbToken throw,
 * while an unknown token yields Keine, which Create then rejects.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Data
{
    /// <summary>
    /// Immutable description of one database kind: its folder, database file name, storage kind and
    /// optional table definition file. Instances come only from the cached factory GetDefinition,
    /// so there is at most one per VallaliaDbTypEnum value.
    /// </summary>
    [Serializable]
    [global::System.Diagnostics.DebuggerDisplay("{DbTyp} {Verzeichnis}/{DatenbankName}.mdb {TdfDatei}")]
    public class VallaliaDbDefinition
    {
        #region private

        /// <summary>
        /// Storage kind; Create sets it to ZentraleDatenbank, MandantenDatenbank, Vorgangsdatenbank
        /// or UnbekannteDatenbank.
        /// </summary>
        private readonly VallaliaDatenbankTyp dbTyp;
        /// <summary>
        /// Folder name; Create leaves it empty for Vorg, VStat and Custom.
        /// </summary>
        private readonly string verzeichnis;
        /// <summary>
        /// Database file name without extension; the DebuggerDisplay appends ".mdb" only for
        /// display.
        /// </summary>
        private readonly string datenbankName;
        /// <summary>
        /// Table definition file name, or null when the three-argument constructor was used.
        /// </summary>
        private readonly string tdfDatei;

        /// <summary>
        /// Single lock object that serializes every read and write of instances.
        /// </summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Cache of the definitions built so far, keyed by kind. It stays null until the first
        /// GetDefinition call and gains at most one entry per kind.
        /// </summary>
        private static Dictionary<VallaliaDbTypEnum, VallaliaDbDefinition> instances;

        /// <summary>
        /// Used for kinds without a table definition file, such as Est or RwArchiv, so TdfDatei
        /// ends up null.
        /// </summary>
        private VallaliaDbDefinition(string verzeichnis, string datenbankname, VallaliaDatenbankTyp dbTyp)
            :
            this(verzeichnis, datenbankname, dbTyp, null)
        {
        }
        /// <summary>
        /// Stores the values as given without checks, so empty strings are kept as they are, as for
        /// Vorg and Custom.
        /// </summary>
        private VallaliaDbDefinition(string verzeichnis, string datenbankname, VallaliaDatenbankTyp dbTyp, string tdfDatei)
        {
            this.dbTyp = dbTyp;

            this.verzeichnis = verzeichnis;
            this.datenbankName = datenbankname;

            this.tdfDatei = tdfDatei;
        }
        #endregion private

        #region public

        public VallaliaDatenbankTyp DbTyp
        {
            get { return this.dbTyp; }
        }

        public string Verzeichnis
        {
            get { return this.verzeichnis; }
        }

        public string DatenbankName
        {
            get { return this.datenbankName; }
        }

        /// <summary>
        /// Callers must allow for null here, because several kinds are built with no table
        /// definition file.
        /// </summary>
        public string TdfDatei
        {
            get { return this.tdfDatei; }
        }


        #endregion

        #region static


        /// <summary>
        /// On the first call the dictionary is created and the lookup is skipped, because it is
        /// still empty; on later calls a hit returns the cached object. A miss calls Create while
        /// the lock is still held, so two threads asking for the same new kind cannot both add it.
        /// If Create throws, nothing is stored and the next request for that kind tries again.
        /// </summary>
        public static VallaliaDbDefinition GetDefinition(VallaliaDbTypEnum dbtyp)
        {
            lock (VallaliaDbDefinition.syncRoot)
            {
                VallaliaDbDefinition def;
                // init if needed
                if (instances == null)
                    instances = new Dictionary<VallaliaDbTypEnum, VallaliaDbDefinition>(Enum.GetValues(typeof(VallaliaDbTypEnum)).Length);
                else if (instances.TryGetValue(dbtyp, out def))
                    return def;

                // Dictionary.Add throws on a duplicate key; the lock and the lookup just above
                // prevent a second add for the same kind.
                instances.Add(dbtyp, def = VallaliaDbDefinition.Create(dbtyp));

                return def;
            }
        }

        /// <summary>
        /// A null or empty token throws ArgumentException from GetDbTyp. An unrecognised token maps
        /// to Keine, and Create then throws NotImplementedException for it.
        /// </summary>
        internal static VallaliaDbDefinition GetDefinition(string dbToken)
        {
            return GetDefinition(GetDbTyp(dbToken));
        }


        /// <summary>
        /// Keine throws ArgumentException, and any kind without a case, such as Access or Eurodata,
        /// throws NotImplementedException. GetDbTyp does not turn every token back into its kind:
        /// it has no case for "cust", and it reads Estrew and Rep from "mandest" and "mandrep"
        /// rather than from "estrew" and "rep".
        /// </summary>
        internal static string GetDbToken(VallaliaDbTypEnum DbTyp)
        {
            string dbtoken;
            switch (DbTyp)
            {
                case VallaliaDbTypEnum.Keine: throw new ArgumentException("Es wurde keine Datenbank gewählt!");
                case VallaliaDbTypEnum.Custom: dbtoken = "cust"; break;
                case VallaliaDbTypEnum.Rew: dbtoken = "rew"; break;
                case VallaliaDbTypEnum.Org: dbtoken = "org"; break;
                case VallaliaDbTypEnum.Cockpit: dbtoken = "cockpit"; break;
                case VallaliaDbTypEnum.RwArchiv: dbtoken = "rwarchiv"; break;
                case VallaliaDbTypEnum.Adr: dbtoken = "adr"; break;
                case VallaliaDbTypEnum.Chkl: dbtoken = "chkls"; break;
                case VallaliaDbTypEnum.Info: dbtoken = "info"; break;
                case VallaliaDbTypEnum.Vcfg: dbtoken = "vcfg"; break;
                case VallaliaDbTypEnum.Zeit: dbtoken = "zeit"; break;
                case VallaliaDbTypEnum.Haus: dbtoken = "haus"; break;
                case VallaliaDbTypEnum.Postbuch: dbtoken = "postbuch"; break;
                case VallaliaDbTypEnum.Zrep: dbtoken = "zrep"; break;
                case VallaliaDbTypEnum.Termine: dbtoken = "termine"; break;
                case VallaliaDbTypEnum.Kalender: dbtoken = "kalender"; break;
                case VallaliaDbTypEnum.DbSync: dbtoken = "dbsync"; break;
                case VallaliaDbTypEnum.Bm: dbtoken = "bm"; break;
                case VallaliaDbTypEnum.EbvExport: dbtoken = "ebvexp"; break;
                case VallaliaDbTypEnum.ProzessManager: dbtoken = "hmdpm"; break;
                case VallaliaDbTypEnum.ProzessManagerArchiv: dbtoken = "hmdpmarchiv"; break;
                case VallaliaDbTypEnum.Tickets: dbtoken = "tickets"; break;
                case VallaliaDbTypEnum.EBilZentral: dbtoken = "ebilz"; break;
                // The token keeps its capital B; GetDbTyp lowercases its input, so "edBilanz"
                // still parses back to EdBilanz.
                case VallaliaDbTypEnum.EdBilanz: dbtoken = "edBilanz"; break;
                case VallaliaDbTypEnum.MandWandl: dbtoken = "mandwandl"; break;
                case VallaliaDbTypEnum.Analyse: dbtoken = "analyse"; break;
                case VallaliaDbTypEnum.Steuern: dbtoken = "steuern"; break;
                case VallaliaDbTypEnum.Ehz: dbtoken = "ehz"; break;
                case VallaliaDbTypEnum.Est: dbtoken = "est"; break;
                case VallaliaDbTypEnum.Fst: dbtoken = "fst"; break;
                case VallaliaDbTypEnum.Gst: dbtoken = "gst"; break;
                case VallaliaDbTypEnum.Kap: dbtoken = "kap"; break;
                case VallaliaDbTypEnum.Solmerex: dbtoken = "solmerex"; break;
                case VallaliaDbTypEnum.Lse: dbtoken = "lse"; break;
                case VallaliaDbTypEnum.Ust: dbtoken = "ust"; break;
                case VallaliaDbTypEnum.Sak: dbtoken = "sak"; break;
                case VallaliaDbTypEnum.UstVA: dbtoken = "ustva"; break;
                case VallaliaDbTypEnum.Mand: dbtoken = "mand"; break;
                case VallaliaDbTypEnum.MandAtt: dbtoken = "mda"; break;
                case VallaliaDbTypEnum.EhzAnlag: dbtoken = "ehzanlag"; break;
                case VallaliaDbTypEnum.EstAnlag: dbtoken = "estanlag"; break;
                case VallaliaDbTypEnum.FstAnlag: dbtoken = "fstanlag"; break;
                case VallaliaDbTypEnum.GstAnlag: dbtoken = "gstanlag"; break;
                case VallaliaDbTypEnum.KapAnlag: dbtoken = "kapanlag"; break;
                // SolmerexAnlag uses the token "kstanlag", which is also its database name in
                // Create.
                case VallaliaDbTypEnum.SolmerexAnlag: dbtoken = "kstanlag"; break;
                case VallaliaDbTypEnum.LseAnlag: dbtoken = "lseanlag"; break;
                case VallaliaDbTypEnum.UstAnlag: dbtoken = "ustanlag"; break;
                case VallaliaDbTypEnum.SakAnlag: dbtoken = "sakanlag"; break;
                case VallaliaDbTypEnum.Rep: dbtoken = "rep"; break;
                case VallaliaDbTypEnum.Este: dbtoken = "este"; break;
                case VallaliaDbTypEnum.Ests: dbtoken = "ests"; break;
                case VallaliaDbTypEnum.Estrew: dbtoken = "estrew"; break;
                case VallaliaDbTypEnum.EBilMand: dbtoken = "ebilm"; break;
                case VallaliaDbTypEnum.Vorg: dbtoken = "vorg"; break;
                case VallaliaDbTypEnum.VStat: dbtoken = "vstat"; break;
                // Reached by Access, Eurodata and any other value that has no case above.
                default: throw new NotImplementedException("Dieser EnumTyp wurde noch nicht implementiert: " + DbTyp.ToString());
            }
            return dbtoken;
        }

        /// <summary>
        /// Matching ignores case. A null or empty token throws, but an unknown one returns Keine
        /// without throwing, so callers have to check for Keine themselves.
        /// </summary>
        internal static VallaliaDbTypEnum GetDbTyp(string dbToken)
        {
            if (string.IsNullOrEmpty(dbToken))
                throw new ArgumentException("Kein Datenbankkürzel angegeben.", "dbToken");
            // ToLowerInvariant ignores the current culture, so the result of the comparison does
            // not depend on the thread culture.
            var laufwerk = dbToken.ToLowerInvariant();
            switch (laufwerk)
            {
                case "adr": return VallaliaDbTypEnum.Adr;
                case "chkls": return VallaliaDbTypEnum.Chkl;
                case "dbsync": return VallaliaDbTypEnum.DbSync;

                case "ehz": return VallaliaDbTypEnum.Ehz;
                case "ehzanlag": return VallaliaDbTypEnum.EhzAnlag;
                case "est": return VallaliaDbTypEnum.Est;
                case "estanlag": return VallaliaDbTypEnum.EstAnlag;
                case "este": return VallaliaDbTypEnum.Este;
                // Estrew is matched from "mandest" and Rep, below, from "mandrep"; neither is the
                // string GetDbToken produces for that kind.
                case "mandest": return VallaliaDbTypEnum.Estrew;
                case "ests": return VallaliaDbTypEnum.Ests;
                case "fst": return VallaliaDbTypEnum.Fst;
                // Both spellings, "fstanalag" and "fstanlag", lead to FstAnlag, just as "pbuch"
                // and "postbuch" both lead to Postbuch further down.
                case "fstanalag":
                case "fstanlag": return VallaliaDbTypEnum.FstAnlag;
                case "gst": return VallaliaDbTypEnum.Gst;
                case "gstanlag": return VallaliaDbTypEnum.GstAnlag;

                case "haus": return VallaliaDbTypEnum.Haus;
                case "info": return VallaliaDbTypEnum.Info;

                case "kap": return VallaliaDbTypEnum.Kap;
                case "kapanlag": return VallaliaDbTypEnum.KapAnlag;
                case "solmerex": return VallaliaDbTypEnum.Solmerex;
                case "kstanlag": return VallaliaDbTypEnum.SolmerexAnlag;
                case "lse": return VallaliaDbTypEnum.Lse;
                case "lseanlag": return VallaliaDbTypEnum.LseAnlag;

                case "mand": return VallaliaDbTypEnum.Mand;
                case "mda": return VallaliaDbTypEnum.MandAtt;

                case "org": return VallaliaDbTypEnum.Org;
                case "cockpit": return VallaliaDbTypEnum.Cockpit;
                case "rwarchiv": return VallaliaDbTypEnum.RwArchiv;

                case "pbuch":
                case "postbuch": return VallaliaDbTypEnum.Postbuch;
                case "mandrep": return VallaliaDbTypEnum.Rep;
                case "rew": return VallaliaDbTypEnum.Rew;

                case "sak": return VallaliaDbTypEnum.Sak;
                case "sakanlag": return VallaliaDbTypEnum.SakAnlag;
                case "termine": return VallaliaDbTypEnum.Termine;
                case "kalender": return VallaliaDbTypEnum.Kalender;
                case "ust": return VallaliaDbTypEnum.Ust;
                case "ustanlag": return VallaliaDbTypEnum.UstAnlag;
                case "ustva": return VallaliaDbTypEnum.UstVA;

                case "vcfg": return VallaliaDbTypEnum.Vcfg;
                case "vorg": return VallaliaDbTypEnum.Vorg;
                case "vstat": return VallaliaDbTypEnum.VStat;

                case "zeit": return VallaliaDbTypEnum.Zeit;
                case "zrep": return VallaliaDbTypEnum.Zrep;

                case "bm": return VallaliaDbTypEnum.Bm;
                case "ebvexp": return VallaliaDbTypEnum.EbvExport;
                case "hmdpm": return VallaliaDbTypEnum.ProzessManager;
                case "hmdpmarchiv": return VallaliaDbTypEnum.ProzessManagerArchiv;
                case "tickets": return VallaliaDbTypEnum.Tickets;
                case "ebilz": return VallaliaDbTypEnum.EBilZentral;
                case "ebilm": return VallaliaDbTypEnum.EBilMand;
                case "edbilanz": return VallaliaDbTypEnum.EdBilanz;
                case "mandwandl": return VallaliaDbTypEnum.MandWandl;
                case "analyse": return VallaliaDbTypEnum.Analyse;
                case "steuern": return VallaliaDbTypEnum.Steuern;
                // Every other token ends here, including "cust", "estrew" and "rep".
                default: return VallaliaDbTypEnum.Keine;
            }
        }



        /// <summary>
        /// Builds a new definition for one kind. It is called only from GetDefinition under the
        /// lock, so each kind is built once and then served from the cache. Central databases get
        /// ZentraleDatenbank, client databases MandantenDatenbank, and process-area databases
        /// Vorgangsdatenbank with an empty folder.
        /// </summary>
        private static VallaliaDbDefinition Create(VallaliaDbTypEnum dbTyp)
        {
            switch (dbTyp)
            {
                case VallaliaDbTypEnum.Adr:
                    return new VallaliaDbDefinition("vallalia", "hmdadr",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdadr.tdf");
                case VallaliaDbTypEnum.Analyse:
                    return new VallaliaDbDefinition("vallalia", "analyse",
                    VallaliaDatenbankTyp.ZentraleDatenbank, "analyse.tdf");
                case VallaliaDbTypEnum.Bm:
                    return new VallaliaDbDefinition("vallalia", "belegmaster",
                      VallaliaDatenbankTyp.ZentraleDatenbank, "belegmaster.tdf");
                case VallaliaDbTypEnum.Chkl:
                    return new VallaliaDbDefinition("vallalia", "hmdchkls",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdchkls.tdf");
                case VallaliaDbTypEnum.Cockpit:
                    return new VallaliaDbDefinition("vallalia", "PersonalCockpit",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "PersonalCockpit.tdf");
                case VallaliaDbTypEnum.DbSync:
                    return new VallaliaDbDefinition("vallalia", "dbsync",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "dbsync.tdf");
                case VallaliaDbTypEnum.EBilZentral:
                    // EBilZentral and EBilMand share the name "ebilanz" and the file ebilanz.tdf.
                    // They differ in folder ("fib" against "rew") and in storage kind.
                    return new VallaliaDbDefinition("fib", "ebilanz",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "ebilanz.tdf");
                case VallaliaDbTypEnum.EbvExport:
                    return new VallaliaDbDefinition("vallalia", "ebvexport",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "ebvexport.tdf");
                case VallaliaDbTypEnum.EdBilanz:
                    return new VallaliaDbDefinition("vallalia", "edBilanz",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "edbilanz.tdf");
                case VallaliaDbTypEnum.Ehz:
                    // Ehz, Est, Fst, Gst, Kap, Solmerex, Lse, Ust and UstVA name their folder and
                    // database after the kind itself and have no table definition file.
                    return new VallaliaDbDefinition("ehz", "ehz",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Est:
                    return new VallaliaDbDefinition("est", "est",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Fst:
                    return new VallaliaDbDefinition("fst", "fst",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Gst:
                    return new VallaliaDbDefinition("gst", "gst",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Haus:
                    return new VallaliaDbDefinition("haus", "hmdhaus",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdhaus.tdf");
                case VallaliaDbTypEnum.Info:
                    return new VallaliaDbDefinition("vallalia", "hmdinfo",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdinfo.tdf");
                case VallaliaDbTypEnum.Kalender:
                    return new VallaliaDbDefinition("vallalia", "kalender",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "kalender.tdf");
                case VallaliaDbTypEnum.Kap:
                    return new VallaliaDbDefinition("kap", "kap",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Solmerex:
                    return new VallaliaDbDefinition("solmerex", "solmerex",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Lse:
                    return new VallaliaDbDefinition("lse", "lse",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.MandWandl:
                    // MandWandl and RwArchiv, below, are central databases that have no table
                    // definition file.
                    return new VallaliaDbDefinition("vallalia", "mandwandl",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Org:
                    return new VallaliaDbDefinition("vallalia", "hmdorg",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdorg.tdf");
                case VallaliaDbTypEnum.Postbuch:
                    return new VallaliaDbDefinition("vallalia", "postbuch",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "postbuch.tdf");
                case VallaliaDbTypEnum.ProzessManager:
                    return new VallaliaDbDefinition("vallalia", "hmdpm",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdpm.tdf");
                case VallaliaDbTypEnum.ProzessManagerArchiv:
                    // The archive has its own database file but reuses hmdpm.tdf from
                    // ProzessManager.
                    return new VallaliaDbDefinition("vallalia", "hmdpmarchiv",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdpm.tdf");
                case VallaliaDbTypEnum.Rew:
                    return new VallaliaDbDefinition("vallalia", "hmdrew",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdrew.tdf");
                case VallaliaDbTypEnum.RwArchiv:
                    return new VallaliaDbDefinition("vallalia", "hmdrwarc",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Sak:
                    return new VallaliaDbDefinition("rating", "sak",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "sak.tdf");
                case VallaliaDbTypEnum.Steuern:
                    return new VallaliaDbDefinition("vallalia", "vallaliaSteuern",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "vallaliaSteuern.tdf");
                case VallaliaDbTypEnum.Termine:
                    return new VallaliaDbDefinition("vallalia", "termine",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "termine.tdf");
                case VallaliaDbTypEnum.Tickets:
                    return new VallaliaDbDefinition("vallalia", "tickets",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "tickets.tdf");
                case VallaliaDbTypEnum.Ust:
                    return new VallaliaDbDefinition("ust", "ust",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.UstVA:
                    return new VallaliaDbDefinition("ustva", "ustva",
                        VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Vcfg:
                    return new VallaliaDbDefinition("vallalia", "hmdvcfg",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdvcfg.tdf");
                case VallaliaDbTypEnum.Zeit:
                    return new VallaliaDbDefinition("vallalia", "hmdzeit",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "hmdzeit.tdf");
                case VallaliaDbTypEnum.Zrep:
                    return new VallaliaDbDefinition("rep", "rep",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "rep.tdf");
                // Eurodata can be built here, but neither GetDbToken nor GetDbTyp has a token for
                // it.
                case VallaliaDbTypEnum.Eurodata:
                    return new VallaliaDbDefinition("vallalia", "eurodata",
                        VallaliaDatenbankTyp.ZentraleDatenbank, "eurodata.tdf");
                case VallaliaDbTypEnum.EBilMand:
                    return new VallaliaDbDefinition("rew", "ebilanz",
                        VallaliaDatenbankTyp.MandantenDatenbank, "ebilanz.tdf");
                case VallaliaDbTypEnum.EhzAnlag:
                    return new VallaliaDbDefinition("ehz", "ehzanlag",
                        VallaliaDatenbankTyp.MandantenDatenbank, "ehzanlag.tdf");
                case VallaliaDbTypEnum.EstAnlag:
                    return new VallaliaDbDefinition("est", "estanlag",
                        VallaliaDatenbankTyp.MandantenDatenbank, "estanlag.tdf");
                case VallaliaDbTypEnum.Este:
                    // Este and Ests use their own database files but reuse estanlag.tdf from
                    // EstAnlag.
                    return new VallaliaDbDefinition("est", "este",
                        VallaliaDatenbankTyp.MandantenDatenbank, "estanlag.tdf");
                case VallaliaDbTypEnum.Estrew:
                    // Estrew opens a database named "rew" in the "est" folder, with rew.tdf as its
                    // table file.
                    return new VallaliaDbDefinition("est", "rew",
                        VallaliaDatenbankTyp.MandantenDatenbank, "rew.tdf");
                case VallaliaDbTypEnum.Ests:
                    return new VallaliaDbDefinition("est", "ests",
                        VallaliaDatenbankTyp.MandantenDatenbank, "estanlag.tdf");
                case VallaliaDbTypEnum.FstAnlag:
                    return new VallaliaDbDefinition("fst", "fstanlag",
                        VallaliaDatenbankTyp.MandantenDatenbank, "fstanlag.tdf");
                case VallaliaDbTypEnum.GstAnlag:
                    return new VallaliaDbDefinition("gst", "gstanlag",
                        VallaliaDatenbankTyp.MandantenDatenbank, "gstanlag.tdf");
                case VallaliaDbTypEnum.KapAnlag:
                    return new VallaliaDbDefinition("kap", "kapanlag",
                        VallaliaDatenbankTyp.MandantenDatenbank, "kapanlag.tdf");
                case VallaliaDbTypEnum.SolmerexAnlag:
                    return new VallaliaDbDefinition("solmerex", "kstanlag",
                        VallaliaDatenbankTyp.MandantenDatenbank, "kstanlag.tdf");
                case VallaliaDbTypEnum.LseAnlag:
                    return new VallaliaDbDefinition("lse", "lseanlag",
                        VallaliaDatenbankTyp.MandantenDatenbank, "lseanlag.tdf");
                // Mand and Access produce equal values, but each gets its own cached instance
                // because the cache is keyed by kind.
                case VallaliaDbTypEnum.Mand:
                // Access is the client's bookkeeping database, as 015 opens it with the client number.
                case VallaliaDbTypEnum.Access:
                    return new VallaliaDbDefinition("rew", "rew",
                        VallaliaDatenbankTyp.MandantenDatenbank, "rew.tdf");
                case VallaliaDbTypEnum.MandAtt:
                    return new VallaliaDbDefinition("rew", "anlagen",
                        VallaliaDatenbankTyp.MandantenDatenbank, "anlagen.tdf");
                case VallaliaDbTypEnum.Rep:
                    return new VallaliaDbDefinition("rew", "rep",
                        VallaliaDatenbankTyp.MandantenDatenbank, "rep.tdf");
                case VallaliaDbTypEnum.SakAnlag:
                    return new VallaliaDbDefinition("sak", "sakanlag",
                        VallaliaDatenbankTyp.MandantenDatenbank, "sakanlag.tdf");
                case VallaliaDbTypEnum.UstAnlag:
                    return new VallaliaDbDefinition("ust", "ustanlag",
                        VallaliaDatenbankTyp.MandantenDatenbank, "ustanlag.tdf");
                case VallaliaDbTypEnum.Vorg:
                    // Vorg and VStat leave the folder empty and differ from each other only in
                    // their database and table file names.
                    return new VallaliaDbDefinition(string.Empty, "hmdvorg",
                        VallaliaDatenbankTyp.Vorgangsdatenbank, "hmdvorg.tdf");
                case VallaliaDbTypEnum.VStat:
                    return new VallaliaDbDefinition(string.Empty, "hmdvstat",
                        VallaliaDatenbankTyp.Vorgangsdatenbank, "hmdvstat.tdf");
                case VallaliaDbTypEnum.Custom:
                    // Custom ends up with an empty folder, an empty name and a null table file.
                    return new VallaliaDbDefinition(string.Empty, string.Empty,
                        VallaliaDatenbankTyp.UnbekannteDatenbank);
                // Keine ends here, because it has no case, as does any value the enum does not
                // define.
                default: throw new NotImplementedException("Datenbanktyp " + dbTyp.ToString() + " nicht bekannt.");
            }
        }
        #endregion static
    }
}
