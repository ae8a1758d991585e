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
        /// Values are fixed explicit numbers, so new legal forms must take the next free number and
        /// existing ones must never be renumbered.
        /// </summary>
        Undefiniert                          =  0,
        Kapitalgesellschaft                  =  1,
        Einzelunternehmen                    =  2,
        Personengesellschaft                 =  3,
        /// <summary>
        /// A Description attribute supplies the display text; members without one are shown by
        /// their bare name through the descriptive converter.
        /// </summary>
        [Description("Eingetragener Verein")]
        Verein                               =  4,
        [Description("GmbH & Co KG")] 
        GmbHCoKG                             =  5,
        Aktiengesellschaft                   =  6,
        [Description("Offene Handelsgesellschaft")]  
        OHG                                  =  7,
        [Description("Kommanditgesellschaft auf Aktien")]  
        KGaA                                 =  8,
        [Description("Land- und Forstwirtschaft")]  
        LandUndForstwirtschaft               =  9,
        [Description("Gesellschaft mit beschränkter Haftung")]  
        GmbH                                 = 10,
        /// <summary>
        /// Custom marks a legal form the user defines, as its display text says.
        /// </summary>
        [Description("Benutzerdefinierte Rechtsform")]  
        Custom                               = 11,
        Bruchteilsgemeinschaft               = 12,
        [Description("Europäische Gesellschaft")]  
        EUGesellschaft                       = 13,
        [Description("Europäische Genossenschaft")]  
        EUGenossenschaft                     = 14,
        [Description("Kommanditgesellschaft")]  
        KG                                   = 15, 
        [Description("Komplementär GmbH")]  
        KompGmbH                             = 16,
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
        /// Einzelkaufmann and Einzelkauffrau are separate members with separate numbers, so code
        /// matching one must also handle the other.
        /// </summary>
        Einzelkaufmann                       = 22,
        [Description("Gesellschaft bürgerlichen Rechts")]  
        GbR                                  = 23,
        Partner                              = 24,
        Partnergesellschaft                  = 25,
        [Description("Stiftung (bürgerlichen Rechts)")]  
        StiftungBuergl                       = 26,
        [Description("Handelsrechtlich andere Juristische Person")]  
        HandelsrechtlAndereJurPerson         = 27,
        [Description("Sonstige juristische Person des privaten Rechts")]  
        SonstJurPersPrivRecht                = 28,
        [Description("Bergrechtliche Gewerkschaft")]  
        BergGew                              = 29,
        [Description("Seerechtliche Gesellschaft")]  
        SeeGes                               = 30,
        [Description("Öffentlich-rechtliches Versicherungsunternehmen")]  
        OeffRechtVers                        = 31,
        [Description("Körperschaft des öffentlichen Rechts")]  
        KoerpOeffRecht                       = 32,
        [Description("Anstalt des öffentlichen Rechts")]  
        AnstaltOeffRecht                     = 33,                               
        Limited                              = 34,
        [Description("Rechtsform ausländischen Rechts HRA")]  
        AuslHRA                              = 35,
        [Description("Rechtsform ausländischen Rechts HRB")]  
        AuslHRB                              = 36,
        [Description("Rechtsform ausländischen Rechts GenR")]  
        AuslGenR                             = 37,
        [Description("Rechtsform ausländischen Rechts PR")]  
        AuslPR                               = 38,
        /// <summary>
        /// The Description marks this member as belonging to an Einnahmeüberschussrechner, as does
        /// Gewerbetreibender43.
        /// </summary>
        [Description("Freiberufler (Einnahmeüberschussrechner)")]  
        Freiberufler43                       = 39,
        [Description("Gewerbetreibender (Einnahmeüberschussrechner)")]  
        Gewerbetreibender43                  = 40,
        [Description("atypisch stille Gesellschaft")]  
        AtypischStilleGesell                 = 41,
        [Description("Mitunternehmer (natürliche Person)")]  
        MitunternehmerNatPers                = 42,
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
        [Description("REIT AG/SE")]  
        Reit                                 = 50,
        [Description("Sonstige Personengesellschaft")]  
        SoPG                                 = 51,
        [Description("Sonstige Kreditanstalt des öffentlichen Rechts")]  
        KAOER                                = 52,
        [Description("Unternehmergesellschaft (haftungsbeschränkt)")]  
        UG                                   = 53,
        [Description("Zentralkasse, die Kredite ausschließlich an ihre Mitglieder gewährt und sich auf genossenschaftl. Aufgaben beschränkt")]  
        ZK                                   = 54,
        /// <summary>
        /// This display text is the same one SteuerRechtsform.EinzelGewerbe uses; keep both texts
        /// in step when either changes.
        /// </summary>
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
        /// <summary>
        /// GmbH &amp; Co OHG and AG &amp; Co OHG were appended at the end, so the numbering stays
        /// unchanged.
        /// </summary>
        [Description("GmbH & Co OHG")]  
        GOHG                                 = 69,
        [Description("Aktiengesellschaft & Co OHG")]  
        AGOHG                                = 70
    }
}
