/*
 * Lists the client settings that a client check examines, one member per item, with German display
 * text in each Description attribute. Undefiniert = 0 is the default value, and the other members
 * count up implicitly from 1 to 21 in declaration order.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Zu prüfende Einstellungen für MandantCheckEintrag
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Zu prüfende Einstellungen für MandantCheckEintrag")]
    public enum MandantCheckEintragType
    {
        /// <summary>
        /// Values are positional, so adding or moving a member above another renumbers every later
        /// member. New items therefore go at the end, as GesellschafterSteuerId (20) and
        /// GesellschafterSteuerNr (21) do.
        /// </summary>
        Undefiniert = 0,
        [Description("Mandantenadresse aktuell und komplett")]
        MandantAdresse,
        [Description("Steuernr. (Betriebssteuernr.)")]
        MandantSteuerNr,
        [Description("Mandantenrechtsform")]
        MandantRechtsform,
        [Description("Mandantentelefon")]
        MandantTelefon,
        [Description("Mandant Gewerbeanmeldung")]
        MandantGewerbeanmeldung,
        [Description("Mandant Gründungsdatum")]
        MandantGruendungsdatum,
        [Description("Mandant Registergericht (Registernr., z.B. Handelsregister)")]
        MandantRegistergericht,
        [Description("Mandant Amtsgericht (Ort)")]
        MandantAmtsgericht,
        [Description("Geschäftsführer Adresse")]
        GeschaeftsfuehrerAdresse,
        [Description("Geschäftsführer Eintrittsdatum")]
        GeschaeftsfuehrerEintritt,
        [Description("Geschäftsführer Austrittsdatum")]
        GeschaeftsfuehrerAustritt,
        [Description("Gesellschafter Adresse")]
        GesellschafterAdresse,
        [Description("Gesellschafter Eintrittsdatum")]
        GesellschafterEintritt,
        [Description("Gesellschafter Austrittsdatum")]
        GesellschafterAustritt,
        [Description("Gesellschafter Kapitalanteil")]
        GesellschafterKapitalAnteil,
        [Description("Gesellschafter Kapital einbezahlt")]
        GesellschafterKapitalEinbezahlt,
        [Description("Gesellschafter Gesellschafterkonten")]
        GesellschafterKonten,
        /// <summary>
        /// The two Programme members ask whether program modules are in use rather than checking
        /// client data; they take the values 18 and 19.
        /// </summary>
        [Description("vallalia.anlag im Einsatz?")]
        ProgrammeANLAG,
        [Description("IAB auf vallalia.anlag umgestellt?")]
        ProgrammeIAB,
        [Description("Gesellschafter SteuerId")]
        GesellschafterSteuerId,
        [Description("Gesellschafter Steuernummer")]
        GesellschafterSteuerNr,
    }
}
