/*
 * Column kinds that a CSV bank statement import can map, each with a display description, plus the
 * places where import settings can come from.
 */
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public enum KamCsvImportColumnTyp
    {
        [Description("Buchungsdatum (dd.MM.yyyy oder dd.MM.yy) - wenn kein Buchungsdatum dann wird Valutadatum gesetzt")]
        Buchungsdatum,
        [Description("Valutadatum (dd.MM.yyyy oder dd.MM.yy)")]
        Valutadatum,
        /// <summary>
        /// Per the descriptions, Betrag alone may carry the sign, while BetragSoll and BetragHaben
        /// split debit and credit into two columns.
        /// </summary>
        [Description("Betrag (Betrag S, Betrag H oder -/+Betrag)")]
        Betrag,
        [Description("Verwendungszweck")]
        Verwendungszweck,
        [Description("Währungsart")]
        Waehrungsart,
        [Description("Betrag Soll (-)")]
        BetragSoll,
        [Description("Betrag Haben (+)")]
        BetragHaben,
        /// <summary>
        /// Buchungstext, Kundenreferenz, Mandatsreferenz and GlaeubigerID are all labelled as parts
        /// of the payment purpose (Verwendungszweck).
        /// </summary>
        [Description("Verwendungszweck (Umsatzart)")]
        Buchungstext,
        [Description("Verwendungszweck (Kundenreferenz)")]
        Kundenreferenz,
        [Description("Verwendungszweck (Mandatsreferenz)")]
        Mandatsreferenz,
        [Description("Verwendungszweck (Gläubiger ID)")]
        GlaeubigerID,
        [Description("BIC (Bankkennung)")]
        BIC,
        [Description("IBAN (Kontonummer)")]
        IBAN,
        [Description("Zahlungspflichtiger/Auftraggeber")]
        Zahlungspflichtiger,
        [Description("Zahlungsempfänger/Begünstigter")]
        Zahlungsempfaenger,
        /// <summary>
        /// BetragBrutto is described as optional alongside BetragNetto.
        /// </summary>
        [Description("Betrag Brutto (optional zu Betrag Netto)")]
        BetragBrutto,
        [Description("Betrag Netto")]
        BetragNetto
    }

    public enum KamCsvImportSettingsHerkunft
    {
        [Description("Einstellungen für alle Mandanten (mandantenübergreifend)")]
        Kanzlei,
        [Description("Einstellungen für diesen Mandanten (mandantenbezogen)")]
        Mandant,
        [Description("Einstellungen von vallalia")]
        Vallalia,
        /// <summary>
        /// Local has the same value as Kanzlei (0) and Browsable(false) hides it from property
        /// grids; converting the value 0 to a name may give either name.
        /// </summary>
        [Browsable(false)]
        Local = Kanzlei
    }
}
