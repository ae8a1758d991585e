/*
 * Translates database kinds between three forms: an enum value, a short lowercase code, and a full
 * VallaliaDbDefinition giving group, database name, VallaliaDatenbankTyp and table definition
 * file. GetVallaliaDbTypFromEnum turns the enum into a code and throws for Keine or unmapped
 * values. GetDbTypEnumFromString reads a code back case-insensitively and falls back to Keine.
 * GetVallaliaDbInfoFromEnum builds the definition and falls back to an UnbekannteDatenbank
 * definition. The two code maps are not exact inverses: some codes the first writes are not read
 * by the second, and the second accepts a few extra spellings.
 */
using System;

namespace Vallalia.Data
{
    /// <summary>
    /// Klasse zur Bearbeitung von VallaliaDbTypES innerhalb der DAL
    /// </summary>
    public static class VallaliaDbTyp
    {
        /// <summary>
        /// Setzt die in C# definierten Datenbanktypen auf die im VallaliaDbTyp definierten Namen um, die dann bei
        /// den Datenbankabfragen verwendet werden können
        /// </summary>
        public static string GetVallaliaDbTypFromEnum(VallaliaDbTypEnum DbTyp)
        {
            // Every case below either assigns sDb or throws, so this initial empty string is never
            // returned.
            string sDb = "";

            switch (DbTyp)
            {
                // Keine throws ArgumentException instead of mapping to a code, so a caller must
                // choose a real database kind before asking for its code.
                case VallaliaDbTypEnum.Keine: throw new ArgumentException("Es wurde keine Datenbank gewählt!");
                // Custom writes "cust", which GetDbTypEnumFromString has no case for: reading
                // "cust" back yields Keine, not Custom.
                case VallaliaDbTypEnum.Custom: sDb = "cust"; break;
                case VallaliaDbTypEnum.Rew: sDb = "rew"; break;
                case VallaliaDbTypEnum.Org: sDb = "org"; break;
                case VallaliaDbTypEnum.Cockpit: sDb = "cockpit"; break;
                case VallaliaDbTypEnum.RwArchiv: sDb = "rwarchiv"; break;
                case VallaliaDbTypEnum.Adr: sDb = "adr"; break;
                // Chkl's code is "chkls", with a trailing s that the enum name lacks;
                // GetDbTypEnumFromString maps "chkls" back to Chkl.
                case VallaliaDbTypEnum.Chkl: sDb = "chkls"; break;
                case VallaliaDbTypEnum.Info: sDb = "info"; break;
                case VallaliaDbTypEnum.Vcfg: sDb = "vcfg"; break;
                case VallaliaDbTypEnum.Zeit: sDb = "zeit"; break;
                case VallaliaDbTypEnum.Haus: sDb = "haus"; break;
                case VallaliaDbTypEnum.Postbuch: sDb = "postbuch"; break;
                case VallaliaDbTypEnum.Zrep: sDb = "zrep"; break;
                case VallaliaDbTypEnum.Termine: sDb = "termine"; break;
                case VallaliaDbTypEnum.Kalender: sDb = "kalender"; break;
                case VallaliaDbTypEnum.DbSync: sDb = "dbsync"; break;
                case VallaliaDbTypEnum.Bm: sDb = "bm"; break;
                case VallaliaDbTypEnum.EbvExport: sDb = "ebvexp"; break;
                // ProzessManager and its archive write "hmdpm" and "hmdpmarchiv", the same strings
                // GetVallaliaDbInfoFromEnum uses as their database names.
                case VallaliaDbTypEnum.ProzessManager: sDb = "hmdpm"; break;
                case VallaliaDbTypEnum.ProzessManagerArchiv: sDb = "hmdpmarchiv"; break;
                case VallaliaDbTypEnum.Tickets: sDb = "tickets"; break;
                case VallaliaDbTypEnum.EBilZentral: sDb = "ebilz"; break;
                // This code keeps a capital B; GetDbTypEnumFromString lowercases its input and
                // matches "edbilanz", so the round trip still lands on EdBilanz.
                case VallaliaDbTypEnum.EdBilanz: sDb = "edBilanz"; break;
                case VallaliaDbTypEnum.MandWandl: sDb = "mandwandl"; break;
                case VallaliaDbTypEnum.Analyse: sDb = "analyse"; break;
                case VallaliaDbTypEnum.Stammdaten: sDb = "stammdaten"; break;
                case VallaliaDbTypEnum.Steuern: sDb = "steuern"; break;
                case VallaliaDbTypEnum.PMPro: sDb = "pmpro"; break;
                case VallaliaDbTypEnum.Ehz: sDb = "ehz"; break;
                case VallaliaDbTypEnum.Est: sDb = "est"; break;
                case VallaliaDbTypEnum.Fst: sDb = "fst"; break;
                case VallaliaDbTypEnum.Gst: sDb = "gst"; break;
                case VallaliaDbTypEnum.Kap: sDb = "kap"; break;
                case VallaliaDbTypEnum.Solmerex: sDb = "solmerex"; break;
                case VallaliaDbTypEnum.Lse: sDb = "lse"; break;
                case VallaliaDbTypEnum.Ust: sDb = "ust"; break;
                case VallaliaDbTypEnum.Sak: sDb = "sak"; break;
                case VallaliaDbTypEnum.UstVA: sDb = "ustva"; break;
                case VallaliaDbTypEnum.Mand: sDb = "mand"; break;
                // MandAtt writes "mda"; its database name in GetVallaliaDbInfoFromEnum is
                // "anlagen", not this code.
                case VallaliaDbTypEnum.MandAtt: sDb = "mda"; break;
                case VallaliaDbTypEnum.EhzAnlag: sDb = "ehzanlag"; break;
                case VallaliaDbTypEnum.EstAnlag: sDb = "estanlag"; break;
                case VallaliaDbTypEnum.FstAnlag: sDb = "fstanlag"; break;
                case VallaliaDbTypEnum.GstAnlag: sDb = "gstanlag"; break;
                case VallaliaDbTypEnum.KapAnlag: sDb = "kapanlag"; break;
                // SolmerexAnlag writes "kstanlag" rather than a code built from its own name like
                // the other Anlag values; "kstanlag" is also its database name and reads back to
                // SolmerexAnlag.
                case VallaliaDbTypEnum.SolmerexAnlag: sDb = "kstanlag"; break;
                case VallaliaDbTypEnum.LseAnlag: sDb = "lseanlag"; break;
                case VallaliaDbTypEnum.UstAnlag: sDb = "ustanlag"; break;
                case VallaliaDbTypEnum.SakAnlag: sDb = "sakanlag"; break;
                case VallaliaDbTypEnum.Rep: sDb = "rep"; break;
                case VallaliaDbTypEnum.Este: sDb = "este"; break;
                case VallaliaDbTypEnum.Ests: sDb = "ests"; break;
                case VallaliaDbTypEnum.Estrew: sDb = "estrew"; break;
                case VallaliaDbTypEnum.EBilMand: sDb = "ebilm"; break;
                case VallaliaDbTypEnum.Vorg: sDb = "vorg"; break;
                case VallaliaDbTypEnum.VStat: sDb = "vstat"; break;
                // Any enum value without a case lands here, and so does an integer cast to the
                // enum that names no member. The NotImplementedException message carries
                // DbTyp.ToString(), which for an unnamed value is the number itself.
                default: throw new NotImplementedException("Dieser EnumTyp wurde noch nicht implementiert: " + DbTyp.ToString()); 
            }
                return sDb;
        }


        /// <summary>
        /// Blanke Zuordnung des übergebenen Enumwertes der VallaliaDbArt zurück
        /// </summary>
        internal static VallaliaDbTypEnum GetDbTypEnumFromString(string sDbArt)
        {
            // ToLower uses the current culture and throws NullReferenceException on a null
            // argument; it makes matching case-insensitive, e.g. "EST" becomes "est" and returns
            // Est.
            string lDbArt = sDbArt.ToLower();

            // Cases are compared as exact strings after lowercasing, so leading or trailing spaces
            // keep a code from matching.
            switch (lDbArt)
            {
                case "adr": return VallaliaDbTypEnum.Adr;
                case "chkls": return VallaliaDbTypEnum.Chkl;
                case "dbsync": return VallaliaDbTypEnum.DbSync;
                case "ehz": return VallaliaDbTypEnum.Ehz;
                case "ehzanlag": return VallaliaDbTypEnum.EhzAnlag;
                case "est": return VallaliaDbTypEnum.Est;
                case "estanlag": return VallaliaDbTypEnum.EstAnlag;
                case "este": return VallaliaDbTypEnum.Este;
                // Estrew is read from "mandest" and Rep from "mandrep", not from the codes
                // GetVallaliaDbTypFromEnum writes for them.
                case "mandest": return VallaliaDbTypEnum.Estrew;
                case "ests": return VallaliaDbTypEnum.Ests;
                case "fst": return VallaliaDbTypEnum.Fst;
                // "fstanalag" is accepted as a second spelling next to "fstanlag"; both return
                // FstAnlag, but GetVallaliaDbTypFromEnum only ever writes "fstanlag".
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
                // "pbuch" is read as Postbuch as well, though GetVallaliaDbTypFromEnum writes
                // "postbuch".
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
                case "stammdaten": return VallaliaDbTypEnum.Stammdaten;
                case "steuern": return VallaliaDbTypEnum.Steuern;
                case "pmpro": return VallaliaDbTypEnum.PMPro;
                // Unknown codes, the empty string, and codes such as "cust", "rep" or "estrew"
                // fall through to Keine instead of throwing, so callers must check for Keine;
                // passing it on to GetVallaliaDbTypFromEnum would throw ArgumentException.
                default: return VallaliaDbTypEnum.Keine;
            }
        }


        /// <summary>
        /// Setzt den als Enum übergebenen Datenbanktyp in die vollständigen Infos der Datenbank um, z.
        /// B. als Initialisierungsgrundlage des Datenbanktyps der bessere Weg ist, einen DBC zu
        /// erstellen
        /// </summary>
        public static VallaliaDbDefinition GetVallaliaDbInfoFromEnum(VallaliaDbTypEnum dbTyp)
        {
            // Each case passes group, database name, VallaliaDatenbankTyp and table definition
            // file name to VallaliaDbDefinition; an empty file name marks a definition without a
            // table definition file.
            switch (dbTyp)
            {
                // Central entries in group "vallalia" mostly pair a database name with a .tdf file
                // of the same name, e.g. Adr gives hmdadr and hmdadr.tdf.
                case VallaliaDbTypEnum.Adr: return new VallaliaDbDefinition("vallalia", "hmdadr", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdadr.tdf");
                case VallaliaDbTypEnum.Chkl: return new VallaliaDbDefinition("vallalia", "hmdchkls", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdchkls.tdf");
                case VallaliaDbTypEnum.Bm: return new VallaliaDbDefinition("vallalia", "belegmaster", VallaliaDatenbankTyp.ZentraleDatenbank, "belegmaster.tdf");
                case VallaliaDbTypEnum.EbvExport: return new VallaliaDbDefinition("vallalia", "ebvexport", VallaliaDatenbankTyp.ZentraleDatenbank, "ebvexport.tdf");
                // Custom gets a single-space group, an empty name and UnbekannteDatenbank; it
                // differs from the default case at the end only by that one-space group string.
                case VallaliaDbTypEnum.Custom: return new VallaliaDbDefinition(" ", "", VallaliaDatenbankTyp.UnbekannteDatenbank, "");
                case VallaliaDbTypEnum.DbSync: return new VallaliaDbDefinition("vallalia", "dbsync", VallaliaDatenbankTyp.ZentraleDatenbank, "dbsync.tdf");
                // Central databases of a tax type (ehz, est, fst, gst, kap, solmerex, lse, ust, ustva)
                // have no table definition file; their per-client Anlag databases do.
                case VallaliaDbTypEnum.Ehz: return new VallaliaDbDefinition("ehz", "ehz", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.EhzAnlag: return new VallaliaDbDefinition("ehz", "ehzanlag", VallaliaDatenbankTyp.MandantenDatenbank, "ehzanlag.tdf");
                case VallaliaDbTypEnum.Est: return new VallaliaDbDefinition("est", "est", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.EstAnlag: return new VallaliaDbDefinition("est", "estanlag", VallaliaDatenbankTyp.MandantenDatenbank, "estanlag.tdf");
                // Este and Ests share EstAnlag's table definition file estanlag.tdf but name their
                // own databases.
                case VallaliaDbTypEnum.Este: return new VallaliaDbDefinition("est", "este", VallaliaDatenbankTyp.MandantenDatenbank, "estanlag.tdf");
                // Estrew uses database "rew" and rew.tdf like Mand, but under group "est" instead
                // of "rew".
                case VallaliaDbTypEnum.Estrew: return new VallaliaDbDefinition("est", "rew", VallaliaDatenbankTyp.MandantenDatenbank, "rew.tdf");
                case VallaliaDbTypEnum.Ests: return new VallaliaDbDefinition("est", "ests", VallaliaDatenbankTyp.MandantenDatenbank, "estanlag.tdf");
                case VallaliaDbTypEnum.Fst: return new VallaliaDbDefinition("fst", "fst", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.FstAnlag: return new VallaliaDbDefinition("fst", "fstanlag", VallaliaDatenbankTyp.MandantenDatenbank, "fstanlag.tdf");
                case VallaliaDbTypEnum.Gst: return new VallaliaDbDefinition("gst", "gst", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.GstAnlag: return new VallaliaDbDefinition("gst", "gstanlag", VallaliaDatenbankTyp.MandantenDatenbank, "gstanlag.tdf");
                // Haus sits in its own group "haus", unlike the other hmd-prefixed central
                // databases, which are in group "vallalia".
                case VallaliaDbTypEnum.Haus: return new VallaliaDbDefinition("haus", "hmdhaus", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdhaus.tdf");
                case VallaliaDbTypEnum.Info: return new VallaliaDbDefinition("vallalia", "hmdinfo", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdinfo.tdf");
                case VallaliaDbTypEnum.Kap: return new VallaliaDbDefinition("kap", "kap", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.KapAnlag: return new VallaliaDbDefinition("kap", "kapanlag", VallaliaDatenbankTyp.MandantenDatenbank, "kapanlag.tdf");
                case VallaliaDbTypEnum.Solmerex: return new VallaliaDbDefinition("solmerex", "solmerex", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.SolmerexAnlag: return new VallaliaDbDefinition("solmerex", "kstanlag", VallaliaDatenbankTyp.MandantenDatenbank, "kstanlag.tdf");
                case VallaliaDbTypEnum.Lse: return new VallaliaDbDefinition("lse", "lse", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.LseAnlag: return new VallaliaDbDefinition("lse", "lseanlag", VallaliaDatenbankTyp.MandantenDatenbank, "lseanlag.tdf");
                // Mand uses group "rew" with a per-client database. The central Rew type instead
                // uses "hmdrew" in group "vallalia".
                case VallaliaDbTypEnum.Mand: return new VallaliaDbDefinition("rew", "rew", VallaliaDatenbankTyp.MandantenDatenbank, "rew.tdf");
                case VallaliaDbTypEnum.MandAtt: return new VallaliaDbDefinition("rew", "anlagen", VallaliaDatenbankTyp.MandantenDatenbank, "anlagen.tdf");
                case VallaliaDbTypEnum.Org: return new VallaliaDbDefinition("vallalia", "hmdorg", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdorg.tdf");
                // Database and file names keep the mixed case "PersonalCockpit".
                case VallaliaDbTypEnum.Cockpit: return new VallaliaDbDefinition("vallalia", "PersonalCockpit", VallaliaDatenbankTyp.ZentraleDatenbank, "PersonalCockpit.tdf");
                // RwArchiv has no table definition file, unlike the other central databases in
                // group "vallalia".
                case VallaliaDbTypEnum.RwArchiv: return new VallaliaDbDefinition("vallalia", "hmdrwarc", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.Postbuch: return new VallaliaDbDefinition("vallalia", "postbuch", VallaliaDatenbankTyp.ZentraleDatenbank, "postbuch.tdf");
                // Rep and Zrep both use database "rep" and rep.tdf; Rep is a MandantenDatenbank in
                // group "rew", Zrep a ZentraleDatenbank in group "rep".
                case VallaliaDbTypEnum.Rep: return new VallaliaDbDefinition("rew", "rep", VallaliaDatenbankTyp.MandantenDatenbank, "rep.tdf");
                case VallaliaDbTypEnum.Rew: return new VallaliaDbDefinition("vallalia", "hmdrew", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdrew.tdf");
                // Sak sits in group "rating" and, unlike the central Est or Ust definitions,
                // carries a table definition file; SakAnlag uses group "sak" instead.
                case VallaliaDbTypEnum.Sak: return new VallaliaDbDefinition("rating", "sak", VallaliaDatenbankTyp.ZentraleDatenbank, "sak.tdf");
                case VallaliaDbTypEnum.SakAnlag: return new VallaliaDbDefinition("sak", "sakanlag", VallaliaDatenbankTyp.MandantenDatenbank, "sakanlag.tdf");
                case VallaliaDbTypEnum.Termine: return new VallaliaDbDefinition("vallalia", "termine", VallaliaDatenbankTyp.ZentraleDatenbank, "termine.tdf");
                case VallaliaDbTypEnum.Kalender: return new VallaliaDbDefinition("vallalia", "kalender", VallaliaDatenbankTyp.ZentraleDatenbank, "kalender.tdf");
                case VallaliaDbTypEnum.Ust: return new VallaliaDbDefinition("ust", "ust", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.UstAnlag: return new VallaliaDbDefinition("ust", "ustanlag", VallaliaDatenbankTyp.MandantenDatenbank, "ustanlag.tdf");
                case VallaliaDbTypEnum.UstVA: return new VallaliaDbDefinition("ustva", "ustva", VallaliaDatenbankTyp.ZentraleDatenbank, "");
                case VallaliaDbTypEnum.Vcfg: return new VallaliaDbDefinition("vallalia", "hmdvcfg", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdvcfg.tdf");
                // Vorg and VStat have an empty group and are the only Vorgangsdatenbank entries in
                // this method.
                case VallaliaDbTypEnum.Vorg: return new VallaliaDbDefinition("", "hmdvorg", VallaliaDatenbankTyp.Vorgangsdatenbank, "hmdvorg.tdf");
                case VallaliaDbTypEnum.VStat: return new VallaliaDbDefinition("", "hmdvstat", VallaliaDatenbankTyp.Vorgangsdatenbank, "hmdvstat.tdf");
                case VallaliaDbTypEnum.Zeit: return new VallaliaDbDefinition("vallalia", "hmdzeit", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdzeit.tdf");
                case VallaliaDbTypEnum.Zrep: return new VallaliaDbDefinition("rep", "rep", VallaliaDatenbankTyp.ZentraleDatenbank, "rep.tdf");
                case VallaliaDbTypEnum.ProzessManager: return new VallaliaDbDefinition("vallalia", "hmdpm", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdpm.tdf");
                // The archive reuses hmdpm.tdf, so it is described by the same table definitions
                // as ProzessManager under its own database name.
                case VallaliaDbTypEnum.ProzessManagerArchiv: return new VallaliaDbDefinition("vallalia", "hmdpmarchiv", VallaliaDatenbankTyp.ZentraleDatenbank, "hmdpm.tdf");
                case VallaliaDbTypEnum.Tickets: return new VallaliaDbDefinition("vallalia", "tickets", VallaliaDatenbankTyp.ZentraleDatenbank, "tickets.tdf");
                // EBilZentral (group "fib", ZentraleDatenbank) and EBilMand (group "rew",
                // MandantenDatenbank) both name their database "ebilanz" with ebilanz.tdf, so only
                // group and kind tell them apart.
                case VallaliaDbTypEnum.EBilZentral: return new VallaliaDbDefinition("fib", "ebilanz", VallaliaDatenbankTyp.ZentraleDatenbank, "ebilanz.tdf");
                case VallaliaDbTypEnum.EBilMand: return new VallaliaDbDefinition("rew", "ebilanz", VallaliaDatenbankTyp.MandantenDatenbank, "ebilanz.tdf");
                // The database name keeps a capital B, while the file name edbilanz.tdf is all
                // lower case.
                case VallaliaDbTypEnum.EdBilanz: return new VallaliaDbDefinition("vallalia", "edBilanz", VallaliaDatenbankTyp.ZentraleDatenbank, "edbilanz.tdf");
                // MandWandl uses the three-argument VallaliaDbDefinition constructor, with no
                // table definition file argument.
                case VallaliaDbTypEnum.MandWandl: return new VallaliaDbDefinition("vallalia", "mandwandl", VallaliaDatenbankTyp.ZentraleDatenbank);
                case VallaliaDbTypEnum.Analyse: return new VallaliaDbDefinition("vallalia", "analyse", VallaliaDatenbankTyp.ZentraleDatenbank, "analyse.tdf");
                // Stammdaten and Steuern use the mixed-case names "vallaliaStamm" and
                // "vallaliaSteuern", matching their .tdf file names letter for letter.
                case VallaliaDbTypEnum.Stammdaten: return new VallaliaDbDefinition("vallalia", "vallaliaStamm", VallaliaDatenbankTyp.ZentraleDatenbank, "vallaliaStamm.tdf");
                case VallaliaDbTypEnum.Steuern: return new VallaliaDbDefinition("vallalia", "vallaliaSteuern", VallaliaDatenbankTyp.ZentraleDatenbank, "vallaliaSteuern.tdf");
                case VallaliaDbTypEnum.PMPro: return new VallaliaDbDefinition("vallalia", "pmpro", VallaliaDatenbankTyp.ZentraleDatenbank, "pmpro.tdf");
                // Keine and any value without a case get an UnbekannteDatenbank definition with
                // empty strings rather than an exception, unlike GetVallaliaDbTypFromEnum, which
                // throws for both.
                default: return new VallaliaDbDefinition("", "", VallaliaDatenbankTyp.UnbekannteDatenbank, "");
            }
        }
    }
}
