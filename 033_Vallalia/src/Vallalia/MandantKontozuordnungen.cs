/*
 * Names the account assignments used to fill an equity statement, and each Kke member carries its
 * German label in a Description attribute. Unbekannt = 0 has no label and is the default, and the
 * 27 Kke members take 1 to 27 in declaration order.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Kontozuordnungen für Informationen im Eigenkapitalspiegel
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MandantKontozuordnungen
    {
        /// <summary>
        /// Numbers are implicit, so inserting a member shifts all later values; new assignments
        /// belong after KkeAndere.
        /// </summary>
        Unbekannt = 0,
        [Description("Festkapital")]
        KkeFestkapital,
        [Description("Kommanditkapital")]
        KkeKommanditkapital,
        [Description("Variables Kapital")]
        KkeVariablesKapital,
        [Description("Verlustvortragskonto")]
        KkeVerlustvortragskonto,
        [Description("Entnahmen")]
        KkeEntnahmen,
        [Description("Einlagen")]
        KkeEinlagen,
        [Description("Gesellschafterdarlehen als Eigenkapital")]
        KkeGesellschafterdarlehenAlsEigenkapital,
        [Description("steuerlicher Ausgleichsposten")]
        KkeSteuerlicherAusgleichsposten,
        [Description("Jahresüberschuss")]
        KkeJahresueberschuss,
        [Description("Jahresfehlbetrag")]
        KkeJahresfehlbetrag,
        [Description("Gewinn- / Verlustvortrag i. S. des § 264c Abs. 2 HGB bei PG")]
        KkeGewinnVerlustvortrag,
        [Description("Genussrechtskapital mit EK-Charakter")]
        KkeGenussrechtskapital,
        [Description("Nachrangiges Kapital (EK-Charakter)")]
        KkeNachrangigesKapital,
        [Description("Gewinnrücklagen/Ergebnisrücklagen")]
        KkeGewinnErgebnisRuecklagen,
        [Description("Einlagen stiller Gesellschafter mit EK-Charakter")]
        KkeEinlagenStillerGesellschafter,
        [Description("nicht eingeforderte ausstehende Einlagen")]
        KkeNichtEingeforderteAustehendeEinlagen,
        [Description("Anteile an den Rücklagen")]
        KkeAnteileAnDenRuecklagen,
        [Description("Währungsumrechnungsdifferenzen")]
        KkeWaehrungsumrechnungsdifferenz,
        /// <summary>
        /// The [Aktivseite] members are values of their own: KkeNachrangigesKapitalAktiv is 19
        /// against 13 for KkeNachrangigesKapital, and KkeEinlagenStillerGesellschafterAktiv is 20
        /// against 15, so code handling both sides must test each value.
        /// </summary>
        [Description("Nachrangiges Kapital [Aktivseite]")]
        KkeNachrangigesKapitalAktiv,
        [Description("Einlagen stiller Gesellschafter mit EK-Charakter [Aktivseite]")]
        KkeEinlagenStillerGesellschafterAktiv,
        /// <summary>
        /// KkeAusstehendeEinlagenNichtEingefordert (21) is a separate value from
        /// KkeNichtEingeforderteAustehendeEinlagen (16), so a switch that covers one does not cover
        /// the other.
        /// </summary>
        [Description("ausstehende Einlagen nicht eingefordert")]
        KkeAusstehendeEinlagenNichtEingefordert,
        [Description("Dotationskapital")]
        KkeDotationskapital,
        [Description("Darlehen mit FK-Charakter")]
        KkeDarlehenMitFkCharakter,
        [Description("Forderungen")]
        KkeForderungenFk,
        [Description("Verrechnungskonto Einzahlungsverpflichtungen")]
        KkeVerrechnungskontoEinzahlungsverpflichtungen,
        [Description("ausstehende Einlagen eingefordert")]
        KkeAusstehendeEinlagenEingefordert,
        [Description("andere")]
        KkeAndere
    }
}
