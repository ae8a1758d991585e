/*
 * Allocation keys whose German descriptions carry the unit in parentheses, such as qm, cbm, €, km,
 * Anzahl or Min. The values run without gaps from Unbekannt at 0 to 42, and members 1 to 42 follow
 * the alphabetical order of their descriptions.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ZerlegungsmassstabArt {
        /// <summary>
        /// Unbekannt at 0 has no Description and is the value of any unset field.
        /// </summary>
        Unbekannt = 0,
        [Description("Abbaufläche (qm)")]
        Abbauflaeche = 1,
        [Description("Abwassermenge (cbm)")]
        Abwassermenge = 2,
        [Description("Anlagewerte (€)")]
        Anlagewerte = 3,
        [Description("Anschlusswerte (Anzahl)")]
        Anschlusswerte = 4,
        [Description("Arbeitnehmer (Anzahl)")]
        Arbeitnehmer = 5,
        [Description("Arbeitslöhne (€)")]
        Arbeitsloehne = 6,
        /// <summary>
        /// Members 6 to 9 divide wages into the total, network, non-network and controlled-company
        /// parts.
        /// </summary>
        [Description("Arbeitslöhne (Netz) (€)")]
        ArbeitsloehneNetz = 7,
        [Description("Arbeitslöhne (Nicht-Netz) (€)")]
        ArbeitsloehneNichtNetz = 8,
        [Description("Arbeitslöhne (Organgesellschaft) (€)")]
        ArbeitsloehneOrgangesellschaft = 9,
        [Description("Arbeitsstunden (Std)")]
        Arbeitsstunden = 10,
        [Description("Baukosten (€)")]
        Baukosten = 11,
        [Description("Bausparsummen (€)")]
        Bausparsummen = 12,
        [Description("Betriebseinnahmen (€)")]
        Betriebseinnahmen = 13,
        [Description("Bilanzsummenanteile (€)")]
        Bilanzsummenanteile = 14,
        [Description("Familienangehörige (Anzahl)")]
        Familienangehoerige = 15,
        [Description("Gas, Abgabemenge (cbm)")]
        GasAbgabemenge = 16,
        [Description("Gaseinnahmen (€)")]
        Gaseinnahmen = 17,
        [Description("Gewinn (€)")]
        Gewinn = 18,
        [Description("Glasfaserkabellänge (km)")]
        Glasfaserkabellaenge = 19,
        [Description("Grundstücksfläche (qm)")]
        Grundstuecksflaeche = 20,
        [Description("Hauptleitungslänge (km)")]
        Hauptleitungslaenge = 21,
        [Description("Hausanschlüsse (Anzahl)")]
        Hausanschluesse = 22,
        [Description("Kilometer, gefahrene (km)")]
        KilometerGefahrene = 23,
        [Description("Kinder (Anzahl)")]
        Kinder = 24,
        [Description("Kinder, schulpflichtige (Anzahl)")]
        KinderSchulpflichtige = 25,
        [Description("Miete für Anlagegüter (€)")]
        MieteFuerAnlagegueter = 26,
        /// <summary>
        /// NachVereinbarung and Prozentsatz have no physical unit: the first is by agreement, and
        /// the second is a percentage.
        /// </summary>
        [Description("Nach Vereinbarung")]
        NachVereinbarung = 27,
        [Description("Prozentsatz (%)")]
        Prozentsatz = 28,
        [Description("Rohrnetzlänge (km)")]
        Rohrnetzlaenge = 29,
        [Description("Sachanlagevermögen (§29 Abs. 1 Nr. 2 GewStG) (€)")]
        Sachanlagenvermoegen = 30,
        [Description("Sendeminuten (Min)")]
        Sendeminuten = 31,
        [Description("Spareinlagen (€)")]
        Spareinlagen = 32,
        /// <summary>
        /// Units differ even for similar quantities: electricity is measured in kwh, while gas and
        /// water are measured in cbm.
        /// </summary>
        [Description("Strom, Abgabemenge (kwh)")]
        StromAbgabemenge = 33,
        [Description("Stromeinnahmen (€)")]
        Stromeinnahmen = 34,
        [Description("Umsätze (€)")]
        Umsaetze = 35,
        [Description("Umsätze (Netz) (€)")]
        UmsaetzeNetz = 36,
        [Description("Umspannwerke (Anzahl)")]
        Umspannwerke = 37,
        [Description("Warenbezüge (€)")]
        Warenbezuege = 38,
        [Description("Wasser, Abgabemenge (cbm)")]
        WasserAbgabemenge = 39,
        [Description("Wassereinnahmen (€)")]
        Wassereinnahmen = 40,
        [Description("Wasserförderung (cbm)")]
        Wasserfoerderung = 41,
        /// <summary>
        /// ZeitlicheAufteilung is the highest value at 42. A key appended after it would take 43
        /// and fall outside the alphabetical order unless existing values were renumbered, and
        /// renumbering would change stored data.
        /// </summary>
        [Description("Zeitliche Aufteilung (Min)")]
        ZeitlicheAufteilung = 42,
    }
}
