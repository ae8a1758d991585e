/*
 * Numbers the legal forms a client or company can take. Members 0–70 are the selectable forms,
 * most with a German Description text. Members 1000–1178 are further names, each marked
 * Browsable(false), which hides them from any list that honors that attribute, while casts,
 * Enum.Parse and Enum.GetValues still reach them. Every member has an explicit number, so
 * inserting or reordering members shifts no existing value, and no two members share a value.
 */
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Rechtsformen
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Rechtsformen
    {
        /// <summary>
        /// Undefiniert is 0, so it is the value of default(Rechtsformen) and of any field of this
        /// type that was never set. It is a different value from the hidden Unbekannt, Unbenannt
        /// and Unknown (1140–1142).
        /// </summary>
        Undefiniert                          =  0,
        Kapitalgesellschaft                  =  1,
        Einzelunternehmen                    =  2,
        Personengesellschaft                 =  3,
        /// <summary>
        /// Verein (4) is the one browsable member for a registered association; the hidden
        /// eV_EingetragenerVerein holds 1164, so a test against Verein does not match it.
        /// </summary>
        [Description("Eingetragener Verein")]
        Verein                               =  4,
        /// <summary>
        /// GmbHCoKG (5), GmbHKommanditgesellschaft (1038), GmbH_Co_KG (1039) and GmbhUndCoKG (1041)
        /// are four distinct numbers; a switch case or equality test for one covers none of the
        /// others.
        /// </summary>
        [Description("GmbH & Co KG")] 
        GmbHCoKG                             =  5,
        /// <summary>
        /// Aktiengesellschaft (6) and the hidden AG_Plc (1002) are distinct values, as are KGaA (8)
        /// and the hidden KommanditGesellschaftAufAktien (1062).
        /// </summary>
        Aktiengesellschaft                   =  6,
        [Description("Offene Handelsgesellschaft")]  
        OHG                                  =  7,
        [Description("Kommanditgesellschaft auf Aktien")]  
        KGaA                                 =  8,
        [Description("Land- und Forstwirtschaft")]  
        LandUndForstwirtschaft               =  9,
        /// <summary>
        /// GmbH (10) and the hidden GmbH_Ltd (1040) and UG_GmbH (1139) are separate values; a GmbH
        /// check by value sees only 10.
        /// </summary>
        [Description("Gesellschaft mit beschränkter Haftung")]  
        GmbH                                 = 10,
        /// <summary>
        /// Custom (11) only marks the form as user-defined; an enum value carries no further data,
        /// so a user-chosen name for the form cannot be held in it.
        /// </summary>
        [Description("Benutzerdefinierte Rechtsform")]  
        Custom                               = 11,
        Bruchteilsgemeinschaft               = 12,
        /// <summary>
        /// EUGesellschaft (13) differs from the hidden Societas__p__Europaea (1125) and
        /// eUEuropGesellschaft (1161).
        /// </summary>
        [Description("Europäische Gesellschaft")]  
        EUGesellschaft                       = 13,
        [Description("Europäische Genossenschaft")]  
        EUGenossenschaft                     = 14,
        [Description("Kommanditgesellschaft")]  
        KG                                   = 15, 
        [Description("Komplementär GmbH")]  
        KompGmbH                             = 16,
        /// <summary>
        /// AGCoKG (17) is distinct from the hidden AGKG (1000), AGKommanditgesellschaft (1001) and
        /// MitunternehmerschaftAGundCoKG (1076), though their names are close.
        /// </summary>
        [Description("Aktiengesellschaft & Co Kommanditgesellschaft")]  
        AGCoKG                               = 17,
        [Description("Eingetragene Genossenschaft")]  
        EG                                   = 18,
        [Description("Versicherungsverein auf Gegenseitigkeit")]  
        VVaG                                 = 19,
        [Description("Betriebsstätte/Niederlassung eines ausländischen Versicherungsunternehmens")]  
        BNVA                                 = 20,
        [Description("Europäische wirtschaftliche Interessenvereinigung")]  
        EWI                                  = 21,
        /// <summary>
        /// Einzelkaufmann (22) and Einzelkauffrau (68) are two members with two numbers; code that
        /// treats sole traders alike has to test both.
        /// </summary>
        Einzelkaufmann                       = 22,
        [Description("Gesellschaft bürgerlichen Rechts")]  
        GbR                                  = 23,
        /// <summary>
        /// Partner (24) and Partnergesellschaft (25) differ from the hidden PARTG (1087), PartG
        /// (1089) and Partnerschaftsgesellschaft (1092); PARTG and PartG coexist because C# names
        /// are case-sensitive.
        /// </summary>
        Partner                              = 24,
        Partnergesellschaft                  = 25,
        /// <summary>
        /// StiftungBuergl (26) is separate from the hidden STIFT (1120), Stiftung (1135) and
        /// StiftungRras (1136).
        /// </summary>
        [Description("Stiftung (bürgerlichen Rechts)")]  
        StiftungBuergl                       = 26,
        [Description("Handelsrechtlich andere Juristische Person")]  
        HandelsrechtlAndereJurPerson         = 27,
        [Description("Sonstige juristische Person des privaten Rechts")]  
        SonstJurPersPrivRecht                = 28,
        /// <summary>
        /// BergGew (29) carries as its text the same words as the hidden
        /// BergrechtlicheGewerkschaft's name, yet holds a different number, 29 against 1014.
        /// </summary>
        [Description("Bergrechtliche Gewerkschaft")]  
        BergGew                              = 29,
        [Description("Seerechtliche Gesellschaft")]  
        SeeGes                               = 30,
        [Description("Öffentlich-rechtliches Versicherungsunternehmen")]  
        OeffRechtVers                        = 31,
        /// <summary>
        /// KoerpOeffRecht (32) is distinct from the hidden KOER (1054), KOeR (1057), KdöR (1059)
        /// and KöR (1065); C# allows umlauts in identifiers and tells names apart by case, so all
        /// of them compile side by side.
        /// </summary>
        [Description("Körperschaft des öffentlichen Rechts")]  
        KoerpOeffRecht                       = 32,
        /// <summary>
        /// AnstaltOeffRecht (33) likewise differs from the hidden AOER (1003), AOeR (1004),
        /// AnstaltDesOeffentlichenRechts (1012) and AÖR (1013).
        /// </summary>
        [Description("Anstalt des öffentlichen Rechts")]  
        AnstaltOeffRecht                     = 33,                               
        Limited                              = 34,
        /// <summary>
        /// AuslHRA to AuslPR (35–38) carry the register names of Registerart without its VR, but
        /// the numbers differ, e.g. AuslHRA is 35 while Registerart.HRA is 1, so no cast maps one
        /// onto the other.
        /// </summary>
        [Description("Rechtsform ausländischen Rechts HRA")]  
        AuslHRA                              = 35,
        [Description("Rechtsform ausländischen Rechts HRB")]  
        AuslHRB                              = 36,
        [Description("Rechtsform ausländischen Rechts GenR")]  
        AuslGenR                             = 37,
        [Description("Rechtsform ausländischen Rechts PR")]  
        AuslPR                               = 38,
        /// <summary>
        /// The 43 in Freiberufler43 and Gewerbetreibender43 is not their value, which is 39 and 40;
        /// the hidden FB43 (1027) and G43 (1031) are separate values again.
        /// </summary>
        [Description("Freiberufler (Einnahmeüberschussrechner)")]  
        Freiberufler43                       = 39,
        [Description("Gewerbetreibender (Einnahmeüberschussrechner)")]  
        Gewerbetreibender43                  = 40,
        [Description("atypisch stille Gesellschaft")]  
        AtypischStilleGesell                 = 41,
        [Description("Mitunternehmer (natürliche Person)")]  
        MitunternehmerNatPers                = 42,
        /// <summary>
        /// MitunternehmerPersG (43) differs from the hidden MUPersG (1070) and MuPersG1 to MuPersG3
        /// (1078–1080).
        /// </summary>
        [Description("Mitunternehmer (PersG)")]  
        MitunternehmerPersG                  = 43,
        [Description("Mitunternehmer (KapG)")]  
        MitunternehmerKapG                   = 44,
        [Description("Sonstige / ausländische Rechtsform Typ Einzelunternehmen")]  
        SonstAuslEinzelunternehmen           = 45,
        [Description("Sonstige / ausländische Rechtsform Typ Körperschaft")]  
        SonstAuslKoerperschaft               = 46,
        [Description("Sonstige / ausländische Rechtsform Typ Mitunternehmerschaft")]  
        SonstAuslMitunternehmerschaft        = 47,
        [Description("Sonstige Rechtsform")]  
        Sonstige                             = 48,
        Realgemeinde                         = 49,
        /// <summary>
        /// Reit (50) and the hidden REIT (1097) differ only by case;
        /// Enum.Parse(typeof(Rechtsformen), "Reit") gives 50 and "REIT" gives 1097, since the
        /// two-argument Parse matches case-sensitively.
        /// </summary>
        [Description("REIT AG/SE")]  
        Reit                                 = 50,
        /// <summary>
        /// SoPG (51) and the hidden soPG (1169) differ only by case, as do SoSB (56) and soSB
        /// (1170) further down.
        /// </summary>
        [Description("Sonstige Personengesellschaft")]  
        SoPG                                 = 51,
        [Description("Sonstige Kreditanstalt des öffentlichen Rechts")]  
        KAOER                                = 52,
        [Description("Unternehmergesellschaft (haftungsbeschränkt)")]  
        UG                                   = 53,
        [Description("Zentralkasse, die Kredite ausschließlich an ihre Mitglieder gewährt und sich auf genossenschaftl. Aufgaben beschränkt")]  
        ZK                                   = 54,
        [Description("Sonstige(r) Einzelgewerbetreibende(r) (außer Hausgewerbetreibende oder gleichgestellte Person nach dem Heimarbeitergesetz)")]  
        EUNotherThanHGT                      = 55,
        [Description("Sonstige selbständig tätige Person")]  
        SoSB                                 = 56,
        [Description("Gebietskörperschaft")]  
        GK                                   = 57,
        [Description("Kreditgenossenschaft, die Kredite ausschließlich an ihre Mitglieder gewährt")]  
        KREDITG                              = 58,
        [Description("Angehörige(r) der freien Berufe")]  
        FB                                   = 59,
        [Description("Öffentliche oder unter Staatsaufsicht stehende Sparkasse")]  
        OEFSP                                = 60,
        [Description("Öffentl.rechtl. Versorgungs-, Verkehrs- oder Hafenbetrieb")]  
        OERVERS                              = 61,
        [Description("Öffentl.-rechtl. Religionsgesellschaft")]  
        OERREL                               = 62,
        [Description("Nichtrechtsfähiger Verein, Anstalt, Stiftung oder anderes Zweckvermögen")]  
        NRV                                  = 63,
        [Description("Andere Erwerbs- oder Wirtschaftsgenossenschaft")]  
        EWG                                  = 64,
        [Description("Landwirtschaftliche Nutzungs- oder Verwaltungsgenossenschaft")]  
        LANDWG                               = 65,
        [Description("Land- oder Forstwirt - als Einzelunternehmer")]  
        LFW                                  = 66,
        [Description("Hausgewerbetreibende oder gleichgestellte Person nach dem Heimarbeitergesetz")]  
        EUNasHGT                             = 67,
        Einzelkauffrau                       = 68,
        [Description("GmbH & Co OHG")]  
        GOHG                                 = 69,
        /// <summary>
        /// AGOHG (70) closes the browsable run, which is gap-free from 0. No member holds 71–999,
        /// so a new selectable form can take 71 without meeting the hidden range;
        /// Enum.IsDefined(typeof(Rechtsformen), 71) is false until then.
        /// </summary>
        [Description("Aktiengesellschaft & Co OHG")]  
        AGOHG                                = 70,
        // Names of other versions of this enum that callers use (appended by the merge; see README).
        [Browsable(false)] AGKG = 1000,
        /// <summary>
        /// The hidden run starts at AGKG (1000) and rises by one per member up to 1178; the numbers
        /// only count position here, so an alias inserted among the names needs a fresh number of
        /// its own rather than a renumbering of those after it.
        /// </summary>
        [Browsable(false)] AGKommanditgesellschaft = 1001,
        [Browsable(false)] AG_Plc = 1002,
        [Browsable(false)] AOER = 1003,
        [Browsable(false)] AOeR = 1004,
        [Browsable(false)] AS = 1005,
        [Browsable(false)] ASG = 1006,
        [Browsable(false)] AgUndCoKGaA = 1007,
        [Browsable(false)] AlleInhaberhaftenderGesellKommanditGes = 1008,
        [Browsable(false)] AnderePersonenvereinigung = 1009,
        [Browsable(false)] AndereSondergemeinschaften = 1010,
        [Browsable(false)] AnlagegesellschaftStille = 1011,
        [Browsable(false)] AnstaltDesOeffentlichenRechts = 1012,
        [Browsable(false)] AÖR = 1013,
        [Browsable(false)] BergrechtlicheGewerkschaft = 1014,
        [Browsable(false)] EK = 1015,
        [Browsable(false)] EU = 1016,
        [Browsable(false)] EUF = 1017,
        [Browsable(false)] EUN = 1018,
        [Browsable(false)] EUN_Other = 1019,
        [Browsable(false)] EU_KauflUntEinzelUnternehmen = 1020,
        [Browsable(false)] EV = 1021,
        [Browsable(false)] EV_ = 1022,
        [Browsable(false)] EuropaeischeUnionFilialeEinerAusserhalbDerEuropaeischenUnionGelegenenGesellschaft = 1023,
        [Browsable(false)] EuropaeischeUnionNicht__p__SEtv__p__verwendendesProdTypTyp = 1024,
        [Browsable(false)] Europäische_Union = 1025,
        [Browsable(false)] Ev = 1026,
        [Browsable(false)] FB43 = 1027,
        [Browsable(false)] FB43_Freie_Berufe = 1028,
        [Browsable(false)] Familienstiftung43 = 1029,
        [Browsable(false)] FreierBerufMitunternehmerschaft = 1030,
        [Browsable(false)] G43 = 1031,
        [Browsable(false)] GKG = 1032,
        [Browsable(false)] GMX = 1033,
        [Browsable(false)] Gemeinschaft43 = 1034,
        [Browsable(false)] Gemeinschaftskonto = 1035,
        [Browsable(false)] Gemeinschaftspraxen = 1036,
        [Browsable(false)] GewerblichMitunternehmerschaft = 1037,
        [Browsable(false)] GmbHKommanditgesellschaft = 1038,
        [Browsable(false)] GmbH_Co_KG = 1039,
        [Browsable(false)] GmbH_Ltd = 1040,
        [Browsable(false)] GmbhUndCoKG = 1041,
        [Browsable(false)] HAJP = 1042,
        [Browsable(false)] HANDWE = 1043,
        [Browsable(false)] HBesHRAUnterbleibenden = 1044,
        [Browsable(false)] HBesHRAUnterbleibenden2 = 1045,
        [Browsable(false)] HBesHRBUnterbleibenden = 1046,
        [Browsable(false)] HBesHRBUnterbleibenden2 = 1047,
        [Browsable(false)] HaJP = 1048,
        [Browsable(false)] HandelsgesHRBbeiHRAgesetzeldPers = 1049,
        [Browsable(false)] HandelsgesellschaftAndererJuristischerPerson = 1050,
        [Browsable(false)] HörperschaftDesÖffentlichenRechtsMitEinrichtung = 1051,
        [Browsable(false)] KAG = 1052,
        [Browsable(false)] KDSreg = 1053,
        [Browsable(false)] KOER = 1054,
        [Browsable(false)] KOER_Other = 1055,
        [Browsable(false)] KOG = 1056,
        [Browsable(false)] KOeR = 1057,
        [Browsable(false)] KapitalGes_Gewo44bis79Genossensch = 1058,
        [Browsable(false)] KdöR = 1059,
        [Browsable(false)] KoerperschaftOeffnRechts_45bisGen = 1060,
        [Browsable(false)] Koerperschaft__p__des__p__oeffentlichen__p__Rechts = 1061,
        [Browsable(false)] KommanditGesellschaftAufAktien = 1062,
        [Browsable(false)] Kommanditgesellschaft__p__rol__p__SolmeRex = 1063,
        [Browsable(false)] Kran_od_Land_a_Weitere_Korp_Wie_Kom_Zuss = 1064,
        [Browsable(false)] KöR = 1065,
        [Browsable(false)] LandUndForstwAchtsClichMitunternehmerschaft = 1066,
        [Browsable(false)] MUKapG = 1067,
        [Browsable(false)] MUN = 1068,
        [Browsable(false)] MUN_Other = 1069,
        [Browsable(false)] MUPersG = 1070,
        [Browsable(false)] MUnP = 1071,
        [Browsable(false)] MehrmodKapitalGesellschaft = 1072,
        [Browsable(false)] MehrmodPersongesellschaft = 1073,
        [Browsable(false)] MehrmodUntBesondererArt = 1074,
        [Browsable(false)] Mehrr_Organisationen_Ohne_Rechtp = 1075,
        [Browsable(false)] MitunternehmerschaftAGundCoKG = 1076,
        [Browsable(false)] MitunternehmerschaftGmbHundCoKG = 1077,
        [Browsable(false)] MuPersG1 = 1078,
        [Browsable(false)] MuPersG2 = 1079,
        [Browsable(false)] MuPersG3 = 1080,
        [Browsable(false)] OTHEREUN = 1081,
        [Browsable(false)] OTHERKOER = 1082,
        [Browsable(false)] OtherEUN = 1083,
        [Browsable(false)] OtherKOER = 1084,
        [Browsable(false)] OtherMUN = 1085,
        [Browsable(false)] PA = 1086,
        [Browsable(false)] PARTG = 1087,
        [Browsable(false)] PG = 1088,
        [Browsable(false)] PartG = 1089,
        [Browsable(false)] Partenrschaft = 1090,
        [Browsable(false)] PartgGesPartnerschaftsgesellschaft = 1091,
        [Browsable(false)] Partnerschaftsgesellschaft = 1092,
        [Browsable(false)] Personenaussengesellschaft = 1093,
        [Browsable(false)] PublicPartnership = 1094,
        [Browsable(false)] RAG = 1095,
        [Browsable(false)] RAP = 1096,
        [Browsable(false)] REIT = 1097,
        [Browsable(false)] RG = 1098,
        [Browsable(false)] RHRA = 1099,
        [Browsable(false)] RHRB = 1100,
        [Browsable(false)] RealEstateInvestmentTrust__p__Aktiengesellschaft__p__fuer__p__Immobilien = 1101,
        [Browsable(false)] Rechtsgemeinschaft = 1102,
        [Browsable(false)] RelevanteHandelsRegistereinheitAbtGenossenschaften = 1103,
        [Browsable(false)] RelevanteHandelsregistereinheitAbtPartnerschaftsregister = 1104,
        [Browsable(false)] RelevanteHandelsstätteAbtA = 1105,
        [Browsable(false)] RelevanteHandelsstätteAbtB = 1106,
        [Browsable(false)] Rentengesellschaft = 1107,
        [Browsable(false)] SBA43 = 1108,
        [Browsable(false)] SBG = 1109,
        [Browsable(false)] SBG43 = 1110,
        [Browsable(false)] SCE = 1111,
        [Browsable(false)] SCEEuropaeischeGesellschaft = 1112,
        [Browsable(false)] SE = 1113,
        [Browsable(false)] SG = 1114,
        [Browsable(false)] SGLandwirtschaftliche__Alterskasse = 1115,
        [Browsable(false)] SJPR = 1116,
        [Browsable(false)] SPG = 1117,
        [Browsable(false)] SR = 1118,
        [Browsable(false)] ST = 1119,
        [Browsable(false)] STIFT = 1120,
        [Browsable(false)] S_Erfurt_Od_Gleichwertigen_LandesGes = 1121,
        [Browsable(false)] SchwZGesLandKts = 1122,
        [Browsable(false)] SitzverlegteRechtstraeger = 1123,
        [Browsable(false)] Societas__p__Cooperativa__p__Europaea = 1124,
        [Browsable(false)] Societas__p__Europaea = 1125,
        [Browsable(false)] Sondergemeinschaften = 1126,
        [Browsable(false)] SonstigeJPöffentlichenRechts = 1127,
        [Browsable(false)] SonstigePersonengesellschaft = 1128,
        [Browsable(false)] SonstigeUndCoKG = 1129,
        [Browsable(false)] Sonstige_Einzelunternehmen = 1130,
        [Browsable(false)] Sonstige_KörperschaftÖR = 1131,
        [Browsable(false)] Sonstige_PersonenGesellschaft = 1132,
        [Browsable(false)] Sonstige_SondermögenBzw_Betriebsvermögen = 1133,
        [Browsable(false)] Sonstige__p__juristische__p__Person = 1134,
        [Browsable(false)] Stiftung = 1135,
        [Browsable(false)] StiftungRras = 1136,
        [Browsable(false)] StillegerJurPerson_LIQ = 1137,
        [Browsable(false)] TeilrechtsfähigerVerein = 1138,
        [Browsable(false)] UG_GmbH = 1139,
        /// <summary>
        /// Being non-zero, Unbekannt, Unbenannt and Unknown pass a test such as value !=
        /// Rechtsformen.Undefiniert, so that test counts them as set.
        /// </summary>
        [Browsable(false)] Unbekannt = 1140,
        [Browsable(false)] Unbenannt = 1141,
        [Browsable(false)] Unknown = 1142,
        /// <summary>
        /// The suffixes of Unknown_24 to Unknown_57 are part of the names only: Unknown_24 is 1143
        /// and Unknown_57 is 1156, continuing the run by one each.
        /// </summary>
        [Browsable(false)] Unknown_24 = 1143,
        [Browsable(false)] Unknown_30 = 1144,
        [Browsable(false)] Unknown_35 = 1145,
        [Browsable(false)] Unknown_36 = 1146,
        [Browsable(false)] Unknown_37 = 1147,
        [Browsable(false)] Unknown_38 = 1148,
        [Browsable(false)] Unknown_39 = 1149,
        [Browsable(false)] Unknown_40 = 1150,
        [Browsable(false)] Unknown_45 = 1151,
        [Browsable(false)] Unknown_46 = 1152,
        [Browsable(false)] Unknown_47 = 1153,
        [Browsable(false)] Unknown_48 = 1154,
        [Browsable(false)] Unknown_56 = 1155,
        [Browsable(false)] Unknown_57 = 1156,
        [Browsable(false)] VOER = 1157,
        [Browsable(false)] VOeR = 1158,
        [Browsable(false)] VerbandOeffentlRechts = 1159,
        [Browsable(false)] Verband__p__des__p__oeffentlichen__p__Rechts = 1160,
        [Browsable(false)] eUEuropGesellschaft = 1161,
        [Browsable(false)] eUKaufmEinzelunternehmen = 1162,
        /// <summary>
        /// eV (1163) and eV_EingetragenerVerein (1164) follow the upper-case names because the
        /// block sorts by character code, lower case after upper case.
        /// </summary>
        [Browsable(false)] eV = 1163,
        [Browsable(false)] eV_EingetragenerVerein = 1164,
        [Browsable(false)] my_RAG = 1165,
        [Browsable(false)] my_RAP = 1166,
        [Browsable(false)] my_RHRA = 1167,
        [Browsable(false)] my_RHRB = 1168,
        [Browsable(false)] soPG = 1169,
        [Browsable(false)] soSB = 1170,
        [Browsable(false)] sonstPG = 1171,
        [Browsable(false)] sonst_SB = 1172,
        [Browsable(false)] sonstigePersonenmehrheit = 1173,
        [Browsable(false)] sonstigeRechtsform_PG = 1174,
        [Browsable(false)] vKDSreg = 1175,
        /// <summary>
        /// Mandant, BetriebGewerblicherArt and KapitalgesellschaftCo (1176–1178) come after the
        /// sorted block; a further hidden member would take 1179.
        /// </summary>
        [Browsable(false)] Mandant = 1176, // guess: appended for 087 GliederungCalculator
        [Browsable(false)] BetriebGewerblicherArt = 1177, // guess: appended for 087 XbrlValuesManager
        /// <summary>
        /// KapitalgesellschaftCo (1178) is a separate value from Kapitalgesellschaft (1) and from
        /// GmbHCoKG (5).
        /// </summary>
        [Browsable(false)] KapitalgesellschaftCo = 1178, // guess: appended for 095 MandantRechtsformDialog (a capital company & Co, like GmbHCoKG, needs no taxonomy branch)
    }
}
