/*
 * Groups the choice lists for a client's holdings records: payment interval, term unit, kind of
 * holding, kind of security, insurance and loan type. Every member has an explicit number, so
 * reordering the lines does not change any value.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Die einzelnen Zahlungsintervalle
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MdBestandZahlungsintervall
    {
        monatlich = 0,
        [Description("vierteljährlich")]
        vierteljaehrlich = 1,
        [Description("halbjährlich")]
        halbjaehrlich = 2,
        [Description("jährlich")]
        jaehrlich = 3,
    }

    /// <summary>
    /// die einzelnen Laufzeitarten
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MdBestandLaufzeitart
    {
        Monate = 0,
        Jahre = 1
    }

    /// <summary>
    /// die einzelnen Bestandsarten
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MdBestandart
    {
        Keine = 0,
        Darlehen = 1,
        /// <summary>
        /// Hypothek and Buergschaft also exist in MdBestandArtSicherheit, but Buergschaft is 3 here
        /// and 4 there. Values must therefore be mapped between the two enums by name, not cast by
        /// number.
        /// </summary>
        Hypothek = 2,
        [Description("Bürgschaft")]
        Buergschaft = 3,
        Immobilie = 4,
        [Description("Grundstück")]
        Grundstueck = 5,
        Fuhrpark = 6
    }

    /// <summary>
    /// die einzelnen Sicherheiten
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MdBestandArtSicherheit
    {
        Keine = 0,
        Grundschuld = 1,
        Hypothek = 2,
        Festgeld = 3,
        [Description("Bürgschaft")]
        Buergschaft = 4
    }

    /// <summary>
    /// Versicherungsart des Bestands
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MdBestandVersicherungsart
    {
        Keine = 0,
        Haftpflicht = 1,
    }

    /// <summary>
    /// art des darlehens
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MdBestandDarlehenart
    {
        /// <summary>
        /// Annuitaet is 0, so an unset loan type reads as annuity.
        /// </summary>
        [Description("Annuität")]
        Annuitaet = 0,
        [Description("Zins/Tilgung")]
        ZinsTilgung = 1,
    }
}
