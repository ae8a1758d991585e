/*
 * Numbers legal forms for tax purposes with explicit, gapped values grouped by tens: 11–19 natural
 * persons, 20–29 partnerships, 31–37 capital companies, 41–49 cooperatives and similar, 51–61
 * other private-law bodies, 71–82 public-law bodies and 91–99 foreign forms; None is 0. Unnamed
 * numbers inside a group, such as 17, 30 or 33, still cast to this type, but Enum.IsDefined
 * reports them as undefined. The numbering is independent of Rechtsformen: Gmbh here is 35, while
 * Rechtsformen.GmbH is 10 and (Rechtsformen)35 is AuslHRA, so the two enums cannot be cast into
 * each other.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("Rechtsform innerhalb der Steuer")]
    public enum SteuerRechtsform
    {
        [Description("Undefiniert")]
        None = 0,

        /// <summary>
        /// Hausgewerbe (11) and EinzelGewerbe (12) split sole traders by the Heimarbeitergesetz; 17
        /// and 18 are left open before SonstigeNatPerson (19).
        /// </summary>
        [Description("Hausgewerbetreibende oder gleichgestellte Person nach dem Heimarbeitergesetz")]
        Hausgewerbe = 11,

        [Description("Sonstige(r) Einzelgewerbetreibende(r) (außer Hausgewerbetreibende oder gleichgestellte Person nach dem Heimarbeitergesetz)")]
        EinzelGewerbe = 12,

        [Description("Land- oder Forstwirt")]
        LuF = 13,

        [Description("Angehörige(r) der freien Berufe")]
        FreieBerufe = 14,

        [Description("Sonstige selbstständig tätige Person")]
        SonstigeSelbststaendige = 15,

        [Description("Person mit Beteiligungen an gewerbl. Personengesellschaften")]
        PersonMitBetiligung = 16,

        [Description("Sonstige natürliche Person")]
        SonstigeNatPerson = 19,

        /// <summary>
        /// StilleGesellschaft opens the partnership group at 20; the group ends with
        /// SonstigePersGesellschaft at 29, and 30 holds no member.
        /// </summary>
        [Description("Atypische stille Gesellschaft")]
        StilleGesellschaft = 20,

        [Description("Offene Handelsgesellschaft")]
        OffeneHandelsgesellschaft = 21,
        
        [Description("Kommanditgesellschaft")]
        Kommanditgesellschaft = 22,
        
        [Description("GmbH u. Co. KG")]
        GmbhCoKg = 23,
        
        [Description("GmbH u. Co. OHG")]
        GmbhCoOhg = 24,
        
        [Description("Aktiengesellschaft u. Co. KG")]
        AgCoKg = 25,

        [Description("Aktiengesellschaft u. Co. OHG")]
        AgCoOhg = 26,

        [Description("Gesellschaft des bürgerlichen Rechts")]
        Gbr = 27,
        
        [Description("Europäische wirtschaftliche Interessenvereinigung")]
        EuropWirtschaftlichVereinigung = 28,

        [Description("Sonstige Personengesellschaft (z.B. Grundstücksgemeinschaft o.Ä.)")]
        SonstigePersGesellschaft = 29,
        
        /// <summary>
        /// Capital companies start at 31; 33 and 36 are not named, so Gmbh is 35 and
        /// Unternehmensgesellschaft 37.
        /// </summary>
        [Description("Aktiengesellschaft")]
        Aktiengesellschaft = 31,

        [Description("Kommanditgesellschaft auf Aktien")]
        Kga = 32,
        
        [Description("Bergrechtliche Gewerkschaft")]
        BergrechtlicheGewerkschaft = 34,
        
        [Description("Gesellschaft mit beschränkter Haftung")]
        Gmbh = 35,
        
        [Description("Unternehmergesellschaft (haftungsbeschränkt)")]
        Unternehmensgesellschaft = 37,
        
        /// <summary>
        /// Cooperatives use 41–44 and 49; 45–48 hold no member.
        /// </summary>
        [Description("Kreditgenossenschaft, die Kredite ausschließlich an ihre Mitglieder gewährt")]
        Kreditgenossenschaft = 41,
        
        [Description("Zentralkasse, die Kredite ausschließlich an ihre Mitglieder gewährt und sich auf genossenschaftl. Aufgaben beschränkt")]
        Zentralkasse = 42,
        
        [Description("Landwirtschaftl. Nutzungs- oder Verwaltungsgenossenschaft")]
        LufVerwaltungsgenossenschaft = 43,
        
        [Description("Realgemeinde")]
        Realgemeinde = 44,
        
        [Description("Andere Erwerbs- oder Wirtschaftsgenossenschaft")]
        AndereErwWirtschaftsGen = 49,
        
        [Description("Versicherungsverein auf Gegenseitigkeit")]
        Versicherungsverein = 51,

        [Description("Sonstige juristische Person des privaten Rechts")]
        SonstigeJur = 59,
        
        [Description("Nichtrechtsfähiger Verein, Anstalt, Stiftung oder anderes Zweckvermögen")]
        NichtVerein = 61,
        
        /// <summary>
        /// Public-law credit institutions and businesses take 71–74 and 79, public bodies 81–82.
        /// </summary>
        [Description("Staatsbank")]
        Staatsbank = 71,
        
        [Description("Öffentliche oder unter Staatsaufsicht stehende Sparkasse")]
        SpkStaat = 72,
        
        [Description("Sonstige Kreditanstalt des öffentlichen Rechts")]
        SonstigeKredit = 73,
        
        [Description("Öffentl.-rechtl. Versorgungs-, Verkehrs- oder Hafenbetrieb")]
        HafenBetrieb = 74,
        
        [Description("Sonstiger Betrieb gewerblicher Art von jur. Personen des öffentlichen Rechts")]
        SonstigerBetriebJur = 79,
        
        [Description("Gebietskörperschaft")]
        Gebietskoerperschaft = 81,
        
        [Description("Öffentl.-rechtl. Religionsgesellschaft")]
        Relligionsgesellschaft = 82,

        [Description("Ausländische Körperschaft")]
        AuslKoerperschaft = 91,

        [Description("Ausländische Personengesellschaft")]
        AuslPersG = 92,
        
        /// <summary>
        /// SonstAuslRechtsform (99) is the highest value; 93–98 hold no member.
        /// </summary>
        [Description("Sonstige ausländische Rechtsform")]
        SonstAuslRechtsform = 99
    }
}
