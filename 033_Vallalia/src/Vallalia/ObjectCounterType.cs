/*
 * Defines the number ranges kept in the ObjectCounter table, one member per kind of running
 * number. Each member's Description names what Key1 holds (and, for one member, Key2), and its
 * CounterUsage attribute repeats the entity type that Key1 refers to. All members have fixed
 * explicit values from 0 to 13.
 */
using Vallalia.ComponentModel;
using DrariRia;
using System;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Objektzählertypen - Definiert die Nummerkreise für verschiedene Objekttypen in der Tabelle ObjectCounter
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Definiert die Nummerkreise für verschiedene Objekttypen in der Tabelle ObjectCounter")]
    public enum ObjectCounterType
    {
        /// <summary>
        /// Browsable(false) hides None from property grids; it is also the default value.
        /// </summary>
        [Browsable(false)]
        [Description("Undefiniert")]
        None = 0,
        /// <summary>
        /// Members 1 to 9 all take Wirtschaftsjahr as Key1 and pass typeof(Wirtschaftsjahr) to
        /// CounterUsage; members 10 and 12 use Mandant the same way.
        /// </summary>
        [Description("Fibu-Erfassung (Key1 = Wirtschaftsjahr.Id)")]
        [CounterUsage(true, false, typeof(Wirtschaftsjahr))]
        FibuEBJVZ = 1,
        [Description("Handelsbilanz EB/JVZ (Key1 = Wirtschaftsjahr.Id)")]
        [CounterUsage(true, false, typeof(Wirtschaftsjahr))]
        HBEBJVZ = 2,
        [Description("Steuerbilanz EB/JVZ (Key1 = Wirtschaftsjahr.Id)")]
        [CounterUsage(true, false, typeof(Wirtschaftsjahr))]
        SBEBJVZ = 3,
        [Description("Handelsbilanz Umbuchung (Key1 = Wirtschaftsjahr.Id)")]
        [CounterUsage(true, false, typeof(Wirtschaftsjahr))]
        HBUmb = 4,
        [Description("Steuerbilanz Umbuchung (Key1 = Wirtschaftsjahr.Id)")]
        [CounterUsage(true, false, typeof(Wirtschaftsjahr))]
        SBUmb = 5,
        [Description("Handelsbilanz Betriebsprüfung Umbuchung (Key1 = Wirtschaftsjahr.Id)")]
        [CounterUsage(true, false, typeof(Wirtschaftsjahr))]
        HBBPUmb = 6,
        [Description("Steuerbilanz Betriebsprüfung Umbuchung (Key1 = Wirtschaftsjahr.Id)")]
        [CounterUsage(true, false, typeof(Wirtschaftsjahr))]
        SBBPUmb = 7,
        [Description("Nummerkreis für endgültige Rechnungen in vallalia.faktura (Key1 = Wirtschaftsjahr.Id)")]
        [CounterUsage(true, false, typeof(Wirtschaftsjahr))]
        FakturaRechnungsnummer = 8,
        [Description("Nummerkreis für vorläufige Rechnungen in vallalia.faktura (Key1 = Wirtschaftsjahr.Id)")]
        [CounterUsage(true, false, typeof(Wirtschaftsjahr))]
        FakturaVorlRgNr = 9,
        [Description("Nummerkreis für Dauerbuchungen in der Fibu (Key1 = Mandant.Id)")]
        [CounterUsage(true, false, typeof(Mandant))]
        Dauerbuchungen = 10,
        /// <summary>
        /// Obsolete with error set to true makes any use of Postbuch in code a compile error, and
        /// Browsable(false) together with EditorBrowsableState.Never hide it from grids and
        /// IntelliSense; the value 11 stays taken.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Description("Nummerkreis für die firmenbezogenen Postbücher (Key1 = Postbuchtyp extern/intern/vorläufig)")]
        [CounterUsage(false, false)]
        [Obsolete("Noch nicht verwenden", true)]
        Postbuch = 11,
        [Description("Nummerkreis für Rechnungsabgrenzungen in der Fibu (Key1 = Mandant.Id)")]
        [CounterUsage(true, false, typeof(Mandant))]
        Rechnungsabgrenzungen = 12,
        /// <summary>
        /// OrgaRechnungsnummer is the only range whose description names a Key2 and the only one
        /// with CounterUsage(false, true). Its Key1 is a four-digit calendar year rather than an
        /// entity Id, and no type is passed.
        /// </summary>
        [Description("Nummerkreis für Vallalia.Kanzlei.OrgaRechnungBase.Nummer (Key1 = vierstellige Kalenderjahreszahl, Key2 = RgTyp).")]
        [CounterUsage(false, true)]
        OrgaRechnungsnummer = 13
    }
}
