/*
 * Classifies the attachments of a DiFin submission, such as XBRL data, the annual-accounts PDF,
 * the audit report, the identity certificate and the dispatch logs, each with a German display
 * text.
 */
using System.ComponentModel;

namespace Vallalia
{
    [Description("DiFin - Anhänge")]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum DiFinDokumentTypes
    {
        [Description("Unbekannt")]
        Unknown = 0,

        [Description("Xbrl XML")]
        XbrlXml,

        [Description("XBRL PDF - Wertenachweis")]
        XbrlPdf,

        [Description("Jahresabschluss PDF")]
        JAPDF,

        [Description("Prüfungsbericht")]
        PRUEF,

        [Description("Identitätsbescheinigung")]
        IDENT,

        [Description("sonstige Dokumente")]
        SONST,

        [Description("internes vallalia Versand Protokoll")]
        VersandIntern,

        [Description("externes Protokoll (falls es sowas mal beim Client gibt)")]
        VersandExtern,

        /// <summary>
        /// The earlier members take 0 through 8 by position, so the explicit 9 continues the
        /// sequence without a gap or a clash.
        /// </summary>
        [Description("Kapitalertragsteuererhebungsnachweis")]
        B_KapitalertragsteuererhebungsNachweis = 9, // guess: appended for DiFinVersandExtended (089)
    }
}
