/*
 * Defines a closed, immutable catalogue of payment purpose-code records. Each record pairs a short
 * Code string with a German booking text, an integer SwiftGvCode, an optional DtaText and a German
 * definition. The constructor is private, so the only instances are the static properties declared
 * here. They are created once when the type is first initialized, and SepaPurposeCodes then
 * collects them into one array for iteration or lookup. Identity rests on Code alone: Equals,
 * GetHashCode and the == and != operators all compare that string, and the other four values play
 * no part. The public array field is the only shared state callers can change.
 */
using System;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators;

/// <summary>
/// Being sealed, the type can have no subclass adding fields that the Code-only equality would
/// ignore. Implementing IEquatable&lt;T&gt; lets generic collections such as Dictionary and HashSet
/// call the typed Equals directly, instead of going through the object overload and its type test.
/// </summary>
public sealed class SepaPurposeCode : IEquatable<SepaPurposeCode>
{
    #region Constructor

    /// <summary>
    /// Private, so the static properties below are the only way to get an instance; code outside
    /// the class cannot create a record with a new Code, and finding one by string has to go
    /// through existing instances such as the SepaPurposeCodes array. Arguments are stored as
    /// given, including a null dtaText, with no validation.
    /// </summary>
    private SepaPurposeCode(string code, string buchungsText, int swiftGvCode, string dtaText, string definition)
    {
        Code = code;
        BuchungsText = buchungsText;
        SwiftGvCode = swiftGvCode;
        DtaText = dtaText;
        Definition = definition;
    }
    #endregion

    #region Comperators

    /// <summary>
    /// Compares through the static object.Equals on the two Code strings rather than through the
    /// instance Equals, so either side may be null without throwing. Traced: null == null becomes
    /// Equals(null, null), which is true; SALA == null becomes Equals("SALA", null), which is
    /// false; BENE == GOVT compares "BENE" with "GOVT" and is false, even though both share
    /// SwiftGvCode 156.
    /// </summary>
    public static bool operator ==(SepaPurposeCode a, SepaPurposeCode b)
    {
        return Equals(a?.Code, b?.Code);
    }

    /// <summary>
    /// Written as the negation of the same Code comparison used by ==, not as a call to ==. The two
    /// operators stay exact opposites only while their expressions match, so change them together.
    /// </summary>
    public static bool operator !=(SepaPurposeCode a, SepaPurposeCode b)
    {
        return !Equals(a?.Code, b?.Code);
    }

    /// <summary>
    /// Typed equality used by generic collections through IEquatable. A null argument always gives
    /// false here, while the == operator treats two null references as equal. Code that mixes the
    /// two styles can therefore see different answers when null is involved.
    /// </summary>
    public bool Equals(SepaPurposeCode other)
    {
        // Checked first so that reading other.Code below cannot throw on a null argument.
        if (other is null)
            return false;
        // Only a shortcut. Each declared entry is a single shared instance, so comparing a
        // property with itself usually ends here, and the Code comparison below would give the
        // same answer anyway.
        if (ReferenceEquals(this, other))
            return true;

        // string.Equals with two string arguments is ordinal and case-sensitive, so a lower-case
        // "sala" never matches the Code of SALA, and neither does a string with surrounding
        // spaces.
        return string.Equals(Code, other.Code);
    }

    /// <summary>
    /// Object overload used by non-generic code and by the static object.Equals.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;

        // The pattern match sends any SepaPurposeCode on to the typed Equals. Any other type,
        // including a bare string such as "SALA", returns false, so a record never equals the raw
        // code text it holds.
        return obj is SepaPurposeCode code && Equals(code);
    }

    /// <summary>
    /// Hashes only Code, which matches the equality rule: two instances that compare equal always
    /// produce the same hash. For example, a HashSet holding SALA finds it again when asked with
    /// SepaPurposeCode.SALA, because both the hash and the comparison come from "SALA". String
    /// hashes in .NET may differ between process runs, so this number should not be stored or sent
    /// elsewhere.
    /// </summary>
    public override int GetHashCode()
    {
        // The ?. and ?? pair maps a null Code to 0 instead of throwing. The entries declared below
        // all pass a non-null Code.
        return Code?.GetHashCode() ?? 0;
    }

    #endregion

    #region Public
    /// <summary>
    /// The only value used for equality and hashing. It is set once by the constructor and never
    /// changes, which keeps an instance's hash stable while it sits in a dictionary or set.
    /// </summary>
    public string Code { get; }

    /// <summary>
    /// Several codes share the same booking text; for example, CDCD and CSDB both carry
    /// "Cash-Auszahlung". This value therefore cannot serve as a lookup key.
    /// </summary>
    public string BuchungsText { get; }

    /// <summary>
    /// Zero for most entries. The first eight entries use values in the 150s and 160s, and CASH is
    /// the only later entry with a nonzero value, 833. Values repeat across codes: BENE, GOVT and
    /// SSBE all have 156, so this number cannot identify a code either.
    /// </summary>
    public int SwiftGvCode { get; }

    /// <summary>
    /// Set only for the first eight entries and null everywhere else, including CASH despite its
    /// nonzero SwiftGvCode, so readers must handle null. Where it is set, it equals the last two
    /// digits of SwiftGvCode: CHAR's 169 pairs with "69", and SALA's 153 pairs with "53".
    /// </summary>
    public string DtaText { get; }

    /// <summary>
    /// Explanatory text for display only; it takes no part in comparison or hashing.
    /// </summary>
    public string Definition { get; }
    #endregion

    #region Definition of codes
    /// <summary>
    /// Each entry is a static auto-property initializer, run in the order written when the type is
    /// first used, and each creates one shared instance. The first eight entries, through SSBE, are
    /// the only ones that carry both a nonzero SwiftGvCode and a DtaText.
    /// </summary>
    public static SepaPurposeCode BENE { get; } = new SepaPurposeCode("BENE", "SEPA Gutschrift Arbeitslosengeld", 156, "56", "Transaktion bezieht sich auf Zahlungen an eine Person die arbeitslos/behindert ist.");
    public static SepaPurposeCode BONU { get; } = new SepaPurposeCode("BONU", "SEPA Gutschrift Bonuszahlung", 153, "53", "Transaktion bezieht sich auf eine Zahlung für einen Bonus.");
    public static SepaPurposeCode CBFF { get; } = new SepaPurposeCode("CBFF", "SEPA Gutschrift VL-Zahlung / VWL-Zahlung", 154, "54", "Transaktion bezieht sich auf Anlagevermögen Gebäude Randvermögen, d.h.Anlagevermögen Gebäude für Pensionierungen(Vermögenswirksame Leistungen)");
    public static SepaPurposeCode CHAR { get; } = new SepaPurposeCode("CHAR", "SEPA Gutschrift Spendenzahlung", 169, "69", "Transaktion ist eine Zahlung aus Wohlfahrtsgründen.");
    public static SepaPurposeCode GOVT { get; } = new SepaPurposeCode("GOVT", "SEPA Gutschrift öffentliche Kassen", 156, "56", "Transaktion ist eine Zahlung an oder von einer Regierungsstelle / Kommune.");
    public static SepaPurposeCode PENS { get; } = new SepaPurposeCode("PENS", "SEPA Gutschrift Rente / Pension", 153, "53", "Transaktion ist die Pensionszahlung.");
    public static SepaPurposeCode SALA { get; } = new SepaPurposeCode("SALA", "SEPA Gutschrift Lohn / Gehalt", 153, "53", "Transaktion ist Gehaltszahlung.");
    public static SepaPurposeCode SSBE { get; } = new SepaPurposeCode("SSBE", "SEPA Gutschrift Sozialleistung", 156, "56", "Transaktion ist ein Zuschuss für Sozialabgaben, d.h.Zahlung der Regierung um Einzelne zu unterstützen.");
    /// <summary>
    /// From this entry on, SwiftGvCode is 0 and DtaText is null, except for CASH below.
    /// </summary>
    public static SepaPurposeCode CBLK { get; } = new SepaPurposeCode("CBLK", "Massenkartenverrechnung", 0, null, "Eine Dienstleistung die Geld für eine Masse von Kartenzahlungen übertragt, während auf eine spezifische Transaktionsdatei oder andere Informationen wie Terminal ID, Kartenempfänger ID oder andere Transaktionsdetails Bezug genommen wird.");
    public static SepaPurposeCode CDCB { get; } = new SepaPurposeCode("CDCB", "Kartenzahlung mit CashBack", 0, null, "Einkauf von Waren und Dienstleistungen mit zusätzlichen Cash-Auszahlungen am POI (Cashback)");
    public static SepaPurposeCode CDCD { get; } = new SepaPurposeCode("CDCD", "Cash-Auszahlung", 0, null, "Geldautomaten Barabhebung in einem unbesetzten oder Vorauszahlung in einem bewachten Umfeld (POI oder Bankschalter).");
    public static SepaPurposeCode CDCS { get; } = new SepaPurposeCode("CDCS", "Cash-Auszahlung mit Aufgeld", 0, null, "Geldautomaten Barabhebung in einem unbesetzten oder Vorauszahlung in einem bewachten Umfeld (POI oder Bankschalter) mit Aufgeld.");
    public static SepaPurposeCode CDOC { get; } = new SepaPurposeCode("CDOC", "Original Kredit", 0, null, "Eine Dienstleistung die es dem Kartenempfänger erlaubt, einen Kredit für ein Karteninhaberkonto zu erreichen. Anders als eine Händlerzurückzahlung, ist der Originalkredit nicht durch eine Kartenzahlung vorangegangen. Diese Dienstleistung wird genutzt für bspw. Kreditierung von Gewinnen aus Spielen.");
    public static SepaPurposeCode CDQC { get; } = new SepaPurposeCode("CDQC", "Quasi-Geld", 0, null, "Einkauf von Waren welche äquivalent zum Geld wie Coupons in Casinos sind / Gutschrift für Bargeldersatz.");
    public static SepaPurposeCode ETUP { get; } = new SepaPurposeCode("ETUP", "Elektronischer Geldbeutel aufbessern", 0, null, "Transaktion ist mit einer Dienstleistung in Verbindung, die zuerst Geld von einem Kartenkonto reserviert und dann einen elektronischen Geldbeutel Antrag um diesen Betrag lädt.");
    public static SepaPurposeCode FCOL { get; } = new SepaPurposeCode("FCOL", "Gebührensammlung", 0, null, "Eine Dienstleistung die Gebühren von Kartentransaktionen zweier Personen begleicht.");
    public static SepaPurposeCode MTUP { get; } = new SepaPurposeCode("MTUP", "Handy aufladen", 0, null, "Eine Dienstleistung die zuerst Geld von einem Kartenkonto reserviert und dann ein Prepaid-Handy um diesen Betrag lädt.");
    public static SepaPurposeCode ACCT { get; } = new SepaPurposeCode("ACCT", "Kontoverwaltung", 0, null, "Kontenmanagement: Transaktion bewegt sich zwischen 2 Konten des selben Kontoinhabers bei der selben Bank.");
    /// <summary>
    /// The only entry after the first eight with a nonzero SwiftGvCode (833), while its DtaText
    /// stays null. A nonzero SwiftGvCode therefore does not imply that DtaText is set.
    /// </summary>
    public static SepaPurposeCode CASH { get; } = new SepaPurposeCode("CASH", "Cash-Management Überweisung", 833, null, "Transaktion ist eine generelle Cash-Management Anweisung / Dispositionszahlung.");
    public static SepaPurposeCode COLL { get; } = new SepaPurposeCode("COLL", "Sammelzahlung", 0, null, "Transaktion ist eine Sammlung aus Geldern initiiert über eine Überweisung oder Einzugsermächtigung/Lastschriftverfahren.");
    public static SepaPurposeCode CSDB { get; } = new SepaPurposeCode("CSDB", "Cash-Auszahlung", 0, null, "Transaktion bezieht sich auf eine Cash-Auszahlung / Entgeltverrechnung .");
    public static SepaPurposeCode DEPT { get; } = new SepaPurposeCode("DEPT", "Einzahlung", 0, null, "Transaktion bezieht sich auf eine Einzahlung.");
    public static SepaPurposeCode INTC { get; } = new SepaPurposeCode("INTC", "interne Firmenzahlung", 0, null, "Transaktion ist eine unternehmensinterne Bezahlung, d.h. eine Bezahlung zwischen 2 Firmen die zur gleichen Gruppe / Konzern gehören.");
    public static SepaPurposeCode LIMA { get; } = new SepaPurposeCode("LIMA", "Liquiditätsverwaltung", 0, null, "Bank initiierte Kontenüberweisung um eine valutenneutrale Umbuchung, Pooling oder das Leerräumen von Konten zu unterstützen / Liquiditätsmanagement.");
    public static SepaPurposeCode NETT { get; } = new SepaPurposeCode("NETT", "Verrechnung", 0, null, "Transaktion bezieht sich auf eine Verrechnungsvorgang / Spitzenausgleich.");
    public static SepaPurposeCode AGRT { get; } = new SepaPurposeCode("AGRT", "landwirtschaftliche Überweisung", 0, null, "Transaktion bezieht sich auf eine landwirtschaftlichen Gegenstand.");
    public static SepaPurposeCode AREN { get; } = new SepaPurposeCode("AREN", "Debitoreneingänge", 0, null, "Transaktion bezieht sich auf eine Zahlung verbunden mit einem Forderungseingang.");
    public static SepaPurposeCode BEXP { get; } = new SepaPurposeCode("BEXP", "Geschäftsausgaben", 0, null, "Transaktion bezieht sich auf eine Zahlung von Geschäftsausgaben.");
    public static SepaPurposeCode BOCE { get; } = new SepaPurposeCode("BOCE", "Umwandlung eines Eingangs bei einer Abwicklungsstelle", 0, null, "Transaktion bezieht sich auf eine Zahlung verbunden mit einer Umwandlung/Umtausch bei einer Abwicklungsstelle.");
    public static SepaPurposeCode COMC { get; } = new SepaPurposeCode("COMC", "Handelszahlung", 0, null, "Transaktion bezieht sich auf eine Zahlung von Warenkredit oder Handelslastschrift. (früher Warenkredit)");
    public static SepaPurposeCode CPYR { get; } = new SepaPurposeCode("CPYR", "Urheberrecht/schutz", 0, null, "Transaktion ist die Zahlung des Urheberrechts / Urheberschutzes.");
    public static SepaPurposeCode GDDS { get; } = new SepaPurposeCode("GDDS", "Einkauf/Verkauf von Waren", 0, null, "Transaktion bezieht sich auf Einkauf und Verkauf von Waren.");
    public static SepaPurposeCode GDSV { get; } = new SepaPurposeCode("GDSV", "Einkauf/Verkauf von Waren und Dienstleistungen", 0, null, "Transaktion bezieht sich auf Einkauf und Verkauf von Waren und Dienstleistungen mit Rückvergütung.");
    public static SepaPurposeCode GSCB { get; } = new SepaPurposeCode("GSCB", "Einkauf/Verkauf von Waren und Dienstleistungen mit CashBack", 0, null, "Transaktion bezieht sich auf Einkauf und Verkauf von Waren und Dienstleistungen mit CashBack.");
    public static SepaPurposeCode LICF { get; } = new SepaPurposeCode("LICF", "Lizenzgebühr", 0, null, "Transaktion ist die Zahlung einer Lizenzgebühr.");
    public static SepaPurposeCode POPE { get; } = new SepaPurposeCode("POPE", "Zahlung am Point of Sale", 0, null, "Transaktion bezieht sich auf eine Zahlung verbunden mit dem Punkt des Einkaufseingangs.");
    public static SepaPurposeCode ROYA { get; } = new SepaPurposeCode("ROYA", "Patentgebühr", 0, null, "Transaktion ist die Zahlung einer Patentgebühr bzw. Tantiemen.");
    public static SepaPurposeCode SCVE { get; } = new SepaPurposeCode("SCVE", "Einkauf/Verkauf von Dienstleistungen", 0, null, "Transaktion bezieht sich auf den Einkauf und Verkauf von Dienstleistungen.");
    public static SepaPurposeCode SUBS { get; } = new SepaPurposeCode("SUBS", "Abonnementgebühr", 0, null, "Transaktion bezieht sich auf eine Zahlung von Informations- oder Unterhaltungsdienstleistungen entweder in gedruckter oder elektronischer Form.");
    public static SepaPurposeCode SUPP { get; } = new SepaPurposeCode("SUPP", "Lieferantenzahlung", 0, null, "Transaktion bezieht sich auf eine Zahlung an einen Lieferanten.");
    public static SepaPurposeCode TRAD { get; } = new SepaPurposeCode("TRAD", "Handelsdienstleistung", 0, null, "Transaktion bezieht sich auf einen Handelsgeschäft.");
    public static SepaPurposeCode COMT { get; } = new SepaPurposeCode("COMT", "Konsument für dritte Person konsolidierte Zahlung", 0, null, "Transaktion ist eine Zahlung genutzt von einer Dritten Person welche Geldmittel im Namen des Konsumenten sammeln kann, d.h. Kreditberatungs- oder rechnungsbegleichende Firmen.");
    public static SepaPurposeCode CLPR { get; } = new SepaPurposeCode("CLPR", "Autodarlehen Ablösung", 0, null, "Transaktion ist eine Zahlung einer Ausleihgebühr für ein Auto als Hauptrückzahlung.");
    public static SepaPurposeCode DBTC { get; } = new SepaPurposeCode("DBTC", "Lastschriftsammelzahlung", 0, null, "Sammlung von Geldern initiiert über ein Einzugsverfahren.");
    public static SepaPurposeCode GOVI { get; } = new SepaPurposeCode("GOVI", "Regierungsversicherung", 0, null, "Transaktion bezieht sich auf eine Zahlung für eine Regierungsversicherung.");
    public static SepaPurposeCode HLRP { get; } = new SepaPurposeCode("HLRP", "Wohnungsdarlehensrückzahlung", 0, null, "Transaktion bezieht sich auf die Ablösung eines Hausdarlehens.");
    public static SepaPurposeCode INPC { get; } = new SepaPurposeCode("INPC", "Versicherungsbeitrag Auto", 0, null, "Transaktion ist eine Zahlung eines Versicherungsbeitrags für das Auto.");
    public static SepaPurposeCode INSU { get; } = new SepaPurposeCode("INSU", "Versicherungsbeitrag", 0, null, "Transaktion ist eine Zahlung eines Premium-Versicherungsbeitrags.");
    public static SepaPurposeCode INTE { get; } = new SepaPurposeCode("INTE", "Zinsen", 0, null, "Transaktion ist eine Zinszahlung.");
    public static SepaPurposeCode LBRI { get; } = new SepaPurposeCode("LBRI", "Versicherung Arbeit", 0, null, "Transaktion ist eine Zahlung der Arbeitslosenversicherung.");
    public static SepaPurposeCode LIFI { get; } = new SepaPurposeCode("LIFI", "Lebensversicherung", 0, null, "Transkation ist eine Zahlung der Lebensversicherung.");
    public static SepaPurposeCode LOAN { get; } = new SepaPurposeCode("LOAN", "Darlehen", 0, null, "Transaktion bezieht sich auf eine Überweisung eines Darlehens an den Darlehensnehmer.");
    public static SepaPurposeCode LOAR { get; } = new SepaPurposeCode("LOAR", "Darlehensrückzahlung", 0, null, "Transaktion bezieht sich auf eine Rückzahlung eines Darlehens an den Darlehensgeber.");
    public static SepaPurposeCode PENO { get; } = new SepaPurposeCode("PENO", "Zahlung basiert auf einem Vollstreckungsbefehl", 0, null, "Zahlung basiert auf einem Vollstreckungsbefehlen mit Ausnahme derer die sich durch Alimentezahlungen ergeben.");
    public static SepaPurposeCode PPTI { get; } = new SepaPurposeCode("PPTI", "Hausratversicherung", 0, null, "Transaktion ist eine Sachversicherungszahlung.");
    public static SepaPurposeCode RINP { get; } = new SepaPurposeCode("RINP", "Wiederholende Ratenzahlungen", 0, null, "Transaktion bezieht sich auf Zahlung von sich wiederholenden Raten die sich aus regulären Intervallen ergeben.");
    public static SepaPurposeCode TRFD { get; } = new SepaPurposeCode("TRFD", "Treuhandfond", 0, null, "Transaktion bezieht sich auf Zahlung eines Treuhänderfonds.");
    public static SepaPurposeCode ADMG { get; } = new SepaPurposeCode("ADMG", "administrative Verwaltung/Management", 0, null, "Transaktion bezieht sich auf Zahlung bezogen auf administrative Verwaltung.");
    public static SepaPurposeCode ADVA { get; } = new SepaPurposeCode("ADVA", "ansteigende Zahlung", 0, null, "Kreditzahlung: Transaktion ist eine ansteigende Zahlung.");
    public static SepaPurposeCode BLDM { get; } = new SepaPurposeCode("BLDM", "Gebäudeinstandhaltung", 0, null, "Transaktion bezieht sich auf eine Zahlung bezogen auf Gebäudeinstandhaltung.");
    public static SepaPurposeCode CCRD { get; } = new SepaPurposeCode("CCRD", "Kreditkartenzahlung", 0, null, "Transaktion bezieht sich auf eine Zahlung eines Kreditkartenkontos.");
    public static SepaPurposeCode CDBL { get; } = new SepaPurposeCode("CDBL", "Kreditkartenrechnung", 0, null, "Transaktion bezieht sich auf eine Zahlung einer Kreditkartenrechnung.");
    public static SepaPurposeCode CFEE { get; } = new SepaPurposeCode("CFEE", "Annullierungskosten", 0, null, "Transaktion bezieht sich auf eine Zahlung für Stornogebühren.");
    public static SepaPurposeCode COST { get; } = new SepaPurposeCode("COST", "Kosten", 0, null, "Transaktion bezieht sich auf eine Zahlung für Kosten.");
    public static SepaPurposeCode DCRD { get; } = new SepaPurposeCode("DCRD", "Debit-Kartenzahlung", 0, null, "Transaktion bezieht sich auf eine Debit-Kartenzahlung.");
    public static SepaPurposeCode FAND { get; } = new SepaPurposeCode("FAND", "Finanzielle Unterstützung bei dem Eintritt von Naturkatastrophen", 0, null, "Finanzielle Unterstützung durch Staatsgewalt für Abschaffung von Folgen von Naturkatastrophen.");
    public static SepaPurposeCode ICCP { get; } = new SepaPurposeCode("ICCP", "Unwiderrufliche Kreditkartenzahlung", 0, null, "Transaktion ist der Ausgleich eines negativen Kreditkartensaldos über das Girokonto.");
    public static SepaPurposeCode IDCP { get; } = new SepaPurposeCode("IDCP", "Unwiderrufliche Debit-Kartenzahlung", 0, null, "Transaktion ist Rückzahlung einer Debit-Kartenzahlung.");
    public static SepaPurposeCode IHRP { get; } = new SepaPurposeCode("IHRP", "Raten-/Mieteinkauf-Vereinbarung", 0, null, "Transaktion ist eine Zahlung für eine Raten-/Mietkaufvereinbarung.");
    public static SepaPurposeCode INSM { get; } = new SepaPurposeCode("INSM", "Rate", 0, null, "Transaktion bezieht sich auf eine Zahlung einer Rate.");
    public static SepaPurposeCode MSVC { get; } = new SepaPurposeCode("MSVC", "vielfache Dienstleistungstypen", 0, null, "Transaktion bezieht sich auf eine Zahlung für unterschiedliche Dienstleistungstypen.");
    public static SepaPurposeCode NOWS { get; } = new SepaPurposeCode("NOWS", "Nicht anders vorgeschrieben", 0, null, "Transaktion bezieht sich auf eine Zahlung für Typen von nicht weiter spezifizierten Dienstleistungen.");
    public static SepaPurposeCode OFEE { get; } = new SepaPurposeCode("OFEE", "Eröffnungsgebühr", 0, null, "Transaktion bezieht sich auf eine Zahlung einer Eröffnungsgebühr.");
    /// <summary>
    /// An ordinary entry like the others rather than a built-in fallback; equality treats it like
    /// any other code. The empty-code placeholder is Dummy at the end of the list.
    /// </summary>
    public static SepaPurposeCode OTHR { get; } = new SepaPurposeCode("OTHR", "Andere", 0, null, "Andere Zahlungsgründe.");
    public static SepaPurposeCode PADD { get; } = new SepaPurposeCode("PADD", "davor authorisierte Lastschrift", 0, null, "Transaktion bezieht sich auf davor authorisierten Lastschriftenursprung.");
    public static SepaPurposeCode PTSP { get; } = new SepaPurposeCode("PTSP", "Zahlungsbedingungen", 0, null, "Transaktion bezieht sich auf Zahlungsbedingungsspezifikationen.");
    public static SepaPurposeCode RCKE { get; } = new SepaPurposeCode("RCKE", "nochmals vorgelegte Scheckzahlung", 0, null, "Transaktion bezieht sich auf eine Zahlung bezogen auf eine nochmals vorgelegte Eingabekontrolle.");
    public static SepaPurposeCode RCPT { get; } = new SepaPurposeCode("RCPT", "Erhaltene Zahlung", 0, null, "Transaktion bezieht sich auf eine akzeptierte Zahlung.");
    public static SepaPurposeCode REFU { get; } = new SepaPurposeCode("REFU", "Rückzahlung", 0, null, "Transaktion ist eine Gutschrift / Rücküberweisung.");
    public static SepaPurposeCode RENT { get; } = new SepaPurposeCode("RENT", "Miete/Pacht", 0, null, "Transaktion ist eine Miet-/Pachtzahlung.");
    public static SepaPurposeCode STDY { get; } = new SepaPurposeCode("STDY", "Studiengebühr", 0, null, "Transaktion bezieht sich auf eine Zahlung von Studien-/Unterrichtskosten.");
    public static SepaPurposeCode TELI { get; } = new SepaPurposeCode("TELI", "Telefon-initiierte Transaktion", 0, null, "Transaktion bezieht sich auf eine Zahlung welche über das Telefon veranlasst wurde.");
    public static SepaPurposeCode WEBI { get; } = new SepaPurposeCode("WEBI", "Internet-initiierte Transaktion", 0, null, "Zahlung bezieht sich auf eine Zahlung welche über das Internet veranlasst wurde.");
    public static SepaPurposeCode ANNI { get; } = new SepaPurposeCode("ANNI", "Wiederkehrende Zahlung", 0, null, "Transaktion begleicht Jahreszahlung bezogen auf einen Kredit, Versicherung, Investitionen, Rente, andere.");
    public static SepaPurposeCode CAFI { get; } = new SepaPurposeCode("CAFI", "Hausmeistergebühr Inhouse", 0, null, "Transaktion ist eine Zahlung einer Hausmeistergebühr wo die Hausmeisterbank und Girokontobank übereinstimmen.");
    public static SepaPurposeCode CFDI { get; } = new SepaPurposeCode("CFDI", "Anlagevermögen fällig innerbetrieblich", 0, null, "Transaktion ist eine Zahlung von Anlagevermögen fällig innerbetrieblich wo die Hausmeisterbank und die Girokontobank übereinstimmen.");
    public static SepaPurposeCode CMDT { get; } = new SepaPurposeCode("CMDT", "Warenüberweisung", 0, null, "Transaktion ist eine Zahlung für Wirtschaftsgüter / Waren / Rohstoffe.");
    public static SepaPurposeCode DERI { get; } = new SepaPurposeCode("DERI", "Derivative", 0, null, "Transaktion bezieht sich auf Derivativtransaktionen.");
    public static SepaPurposeCode DIVD { get; } = new SepaPurposeCode("DIVD", "Dividende", 0, null, "Transaktion ist eine Dividendenzahlung.");
    public static SepaPurposeCode FREX { get; } = new SepaPurposeCode("FREX", "Devisenkurs", 0, null, "Transaktion bezieht sich auf einen Devisenkursvorgang.");
    public static SepaPurposeCode HEDG { get; } = new SepaPurposeCode("HEDG", "Hedging", 0, null, "Transaktion bezieht sich auf einen Deckungsgeschäft.");
    public static SepaPurposeCode PRME { get; } = new SepaPurposeCode("PRME", "Edelmetall", 0, null, "Transaktion bezieht sich auf einen Edelmetallvorgang.");
    public static SepaPurposeCode SAVG { get; } = new SepaPurposeCode("SAVG", "Ersparnisse", 0, null, "Überweisung an Ersparnis- /Pensions- /Rentenkonto.");
    public static SepaPurposeCode SECU { get; } = new SepaPurposeCode("SECU", "Sicherheiten", 0, null, "Transaktion ist eine Sicherheitenzahlung.");
    public static SepaPurposeCode SEPI { get; } = new SepaPurposeCode("SEPI", "Sicherheiten Einkauf intern", 0, null, "Transaktion ist die Zahlung eines Einkaufes von Sicherheiten wo die Hausmeisterbank und Girokontobank übereinstimmen.");
    public static SepaPurposeCode TREA { get; } = new SepaPurposeCode("TREA", "Finanzamt-Zahlung", 0, null, "Transaktion bezieht sich auf Steuererstattung.");
    public static SepaPurposeCode ANTS { get; } = new SepaPurposeCode("ANTS", "Narkosedienstleistungen", 0, null, "Transaktion ist eine Narkosedienstleistungszahlung.");
    public static SepaPurposeCode CVCF { get; } = new SepaPurposeCode("CVCF", "Genesungs-/Heilungseinrichtung", 0, null, "Transaktion ist eine Zahlung für Genesungs-/Heilungseinrichtungsdienstleistungen.");
    public static SepaPurposeCode DMEQ { get; } = new SepaPurposeCode("DMEQ", "strapazierfähiges Medizinequipment", 0, null, "Transaktion ist eine Zahlung für die Benutzung von strapazierfähigem Medizinausrüstung.");
    public static SepaPurposeCode DNTS { get; } = new SepaPurposeCode("DNTS", "Zahnarzt", 0, null, "Transaktion ist eine Zahlung an den Zahnarzt.");
    public static SepaPurposeCode HLTC { get; } = new SepaPurposeCode("HLTC", "häusliche Krankenpflege/Hauspflege", 0, null, "Transaktion ist eine Zahlung für Hauspflege.");
    public static SepaPurposeCode HLTI { get; } = new SepaPurposeCode("HLTI", "Krankenversicherung", 0, null, "Transaktion ist eine Zahlung für die Krankenversicherung.");
    public static SepaPurposeCode HSPC { get; } = new SepaPurposeCode("HSPC", "Krankenhauspflege", 0, null, "Transaktion ist eine Zahlung für Dienste im Krankenhaus.");
    public static SepaPurposeCode ICRF { get; } = new SepaPurposeCode("ICRF", "Betreuungseinrichtung", 0, null, "Transaktion ist eine Zahlung für Dienste der Kurzzeitbetreuung.");
    public static SepaPurposeCode LTCF { get; } = new SepaPurposeCode("LTCF", "Langzeitbetreuungseinrichtung", 0, null, "Transaktion ist Zahlung für eine Langzeitbetreuungseinrichtungsdienstleistung.");
    public static SepaPurposeCode MDCS { get; } = new SepaPurposeCode("MDCS", "Sanitätsdienst", 0, null, "Transaktion ist eine Zahlung für Medizinservice.");
    public static SepaPurposeCode VIEW { get; } = new SepaPurposeCode("VIEW", "Vision Care", 0, null, "Transaktion ist eine Zahlung für Dienste der Augenvorsorge.");
    public static SepaPurposeCode ALMY { get; } = new SepaPurposeCode("ALMY", "Alimentezahlung", 0, null, "Transaktion ist eine Zahlung für Unterhalt.");
    public static SepaPurposeCode AEMP { get; } = new SepaPurposeCode("AEMP", "aktive Arbeitsmarktpolitik", 0, null, "Zahlung betreffend aktive Arbeitsmarktpolitik.");
    public static SepaPurposeCode BECH { get; } = new SepaPurposeCode("BECH", "Kindergeld", 0, null, "Transaktion bezieht sich auf Zahlungen um Eltern/Vormunde zur Pflege des Kindes zu unterstützen.");
    public static SepaPurposeCode COMM { get; } = new SepaPurposeCode("COMM", "Provision", 0, null, "Transaktion ist eine Kommissionszahlung.");
    public static SepaPurposeCode CSLP { get; } = new SepaPurposeCode("CSLP", "Sozialkreditzahlung einer Firma an die Bank", 0, null, "Transaktion ist eine Zahlung einer Firma an die Bank um einen Sozialkredit für einen Mitarbeiter zu finanzieren.");
    public static SepaPurposeCode GFRP { get; } = new SepaPurposeCode("GFRP", "Garantie- /Fond- /Rechte-Zahlung", 0, null, "Kompensation von arbeitslosen Personen während Insolvenzverfahren.");
    /// <summary>
    /// GVEA through GVED differ only in the category letter in their Code and texts. Each is a
    /// separate instance, and none equals another.
    /// </summary>
    public static SepaPurposeCode GVEA { get; } = new SepaPurposeCode("GVEA", "Österreichische Regierungsangestellte Kategorie A", 0, null, "Transaktion ist Zahlung an Kategorie A Österreichische Regierungsangestellte.");
    public static SepaPurposeCode GVEB { get; } = new SepaPurposeCode("GVEB", "Österreichische Regierungsangestellte Kategorie B", 0, null, "Transaktion ist Zahlung an Kategorie B Österreichische Regierungsangestellte.");
    public static SepaPurposeCode GVEC { get; } = new SepaPurposeCode("GVEC", "Österreichische Regierungsangestellte Kategorie C", 0, null, "Transaktion ist Zahlung an Kategorie C Österreichische Regierungsangestellte.");
    public static SepaPurposeCode GVED { get; } = new SepaPurposeCode("GVED", "Österreichische Regierungsangestellte Kategorie D", 0, null, "Transaktion ist Zahlung an Kategorie D Österreichische Regierungsangestellte.");
    public static SepaPurposeCode GWLT { get; } = new SepaPurposeCode("GWLT", "Regierungs-Kriegsgesetze Überweisung", 0, null, "Zahlung an Opfer von Kriegsgewalt und an behinderte/geschädigte# Soldaten.");
    public static SepaPurposeCode EPAY { get; } = new SepaPurposeCode("EPAY", "paydirekt-Transaktion", 0, null, "Abwicklung der Zahlung im Interbankenverkehr: SEPA DD COR1.");
    public static SepaPurposeCode PAYR { get; } = new SepaPurposeCode("PAYR", "Gehaltsliste", 0, null, "Transaktion bezieht sich auf Zahlungen Gehaltsliste.");
    public static SepaPurposeCode PRCP { get; } = new SepaPurposeCode("PRCP", "Preiszahlung", 0, null, "Transaktion bezieht sich auf die Zahlung vom Preis.");
    public static SepaPurposeCode RHBS { get; } = new SepaPurposeCode("RHBS", "Rehabilitationsunterstützung", 0, null, "Zuschuss für die Dauer von Berufsrehabilitation.");
    public static SepaPurposeCode ESTX { get; } = new SepaPurposeCode("ESTX", "Erbschaftsteuer", 0, null, "Transaktion bezieht sich auf Zahlung der Vermögenssteuer.");
    public static SepaPurposeCode HSTX { get; } = new SepaPurposeCode("HSTX", "Wohnungssteuer", 0, null, "Transaktion bezieht sich auf Zahlung für Haus- und Grundsteuer.");
    public static SepaPurposeCode INTX { get; } = new SepaPurposeCode("INTX", "Einkommenssteuer", 0, null, "Transaktion bezieht sich auf Zahlung der Einkommenssteuer.");
    public static SepaPurposeCode NITX { get; } = new SepaPurposeCode("NITX", "Steuer auf Gewinn", 0, null, "Transaktion bezieht sich auf die Gewinnsteuer / Einkommensteuer.");
    public static SepaPurposeCode TAXS { get; } = new SepaPurposeCode("TAXS", "Steuerzahlung", 0, null, "Transaktion ist Zahlung Steuer.");
    public static SepaPurposeCode VATX { get; } = new SepaPurposeCode("VATX", "Umsatzsteuerzahlung", 0, null, "Transaktion ist die Zahlung der Umsatzsteuer / Mehrwertsteuer.");
    public static SepaPurposeCode WHLD { get; } = new SepaPurposeCode("WHLD", "Quellensteuer", 0, null, "Transaktion bezieht sich auf Zahlung für Quellensteuer / Kapitalertragssteuer.");
    public static SepaPurposeCode TAXR { get; } = new SepaPurposeCode("TAXR", "Steuerrückzahlung", 0, null, "Transaktion ist die Rückzahlung einer Steuerzahlung oder Verpflichtung.");
    public static SepaPurposeCode AIRB { get; } = new SepaPurposeCode("AIRB", "Luftfracht", 0, null, "Transaktion ist die Zahlung für Luftransport bezogen auf Handel.");
    public static SepaPurposeCode BUSB { get; } = new SepaPurposeCode("BUSB", "BUS", 0, null, "Transaktion ist die Zahlung für den Bustransport bezogen auf Handel.");
    public static SepaPurposeCode FERB { get; } = new SepaPurposeCode("FERB", "Fähre", 0, null, "Transaktion ist die Zahlung für Fähre bezogen auf Handel.");
    public static SepaPurposeCode RLWY { get; } = new SepaPurposeCode("RLWY", "Eisenbahn", 0, null, "Transaktion ist die Zahlung für Eisenbahntransport bezogen auf Handel.");
    public static SepaPurposeCode CBTV { get; } = new SepaPurposeCode("CBTV", "KabelTV-Rechnung", 0, null, "Transaktion bezogen auf die Zahlung der KabelTV-Rechnung.");
    public static SepaPurposeCode ELEC { get; } = new SepaPurposeCode("ELEC", "Elektrikrechnung", 0, null, "Transaktion bezogen auf die Stromrechnungszahlung.");
    public static SepaPurposeCode ENRG { get; } = new SepaPurposeCode("ENRG", "Energie", 0, null, "Transaktion bezogen auf die Leistung.");
    public static SepaPurposeCode GASB { get; } = new SepaPurposeCode("GASB", "Gasrechnung", 0, null, "Transaktion bezogen auf die Gasrechnungsbezahlung.");
    public static SepaPurposeCode NWCH { get; } = new SepaPurposeCode("NWCH", "Netzwerkgebühr", 0, null, "Transaktion bezogen auf die Netzwerkgebührzahlungen.");
    public static SepaPurposeCode NWCM { get; } = new SepaPurposeCode("NWCM", "Netzwerkkommunikation", 0, null, "Transaktion auf die Netzwerkkommunikationszahlungen.");
    public static SepaPurposeCode OTLC { get; } = new SepaPurposeCode("OTLC", "Andere Telekom bezogene Rechnungen", 0, null, "Transaktion bezogen auf andere Telekom bezogene Rechnungszahlungen.");
    public static SepaPurposeCode PHON { get; } = new SepaPurposeCode("PHON", "Telefonrechnung", 0, null, "Transaktion bezogen auf die Telefonrechnungszahlung.");
    public static SepaPurposeCode WTER { get; } = new SepaPurposeCode("WTER", "Wasserrechnung", 0, null, "Transaktion bezogen auf die Wasserrechnungszahlung.");
    /// <summary>
    /// A placeholder whose Code is the empty string, with display text "&lt;Leer&gt;". It is not
    /// listed in SepaPurposeCodes, so code that iterates that array never sees it. Its Code is not
    /// null, so Dummy == null is false, and it equals no other declared entry.
    /// </summary>
    public static SepaPurposeCode Dummy { get; } = new SepaPurposeCode("", "<Leer>", 0, null, "Kein Code");
    /// <summary>
    /// The placement after every property matters. Static initializers run top to bottom, so all
    /// the properties are already assigned when this array is built; moved above them, the array
    /// would capture nulls. The entries follow the declaration order above, not alphabetical order,
    /// so iteration yields BENE first and WTER last. This is a public field that is not readonly
    /// and holds a single shared array. Any caller that reassigns the field or writes into an
    /// element changes what every other caller sees, while the static properties keep pointing at
    /// the original instances.
    /// </summary>
    public static SepaPurposeCode[] SepaPurposeCodes = new[] { BENE, BONU, CBFF, CHAR, GOVT, PENS, SALA, SSBE, CBLK, CDCB, 
        CDCD, CDCS, CDOC, CDQC, ETUP, FCOL, MTUP, ACCT, CASH, COLL, CSDB, DEPT, INTC, LIMA, NETT, AGRT, AREN, BEXP, BOCE, COMC, 
        CPYR, GDDS, GDSV, GSCB, LICF, POPE, ROYA, SCVE, SUBS, SUPP, TRAD, COMT, CLPR, DBTC, GOVI, HLRP, INPC, INSU, INTE, 
        LBRI, LIFI, LOAN, LOAR, PENO, PPTI, RINP, TRFD, ADMG, ADVA, BLDM, CCRD, CDBL, CFEE, COST, DCRD, FAND, ICCP, IDCP, 
        IHRP, INSM, MSVC, NOWS, OFEE, OTHR, PADD, PTSP, RCKE, RCPT, REFU, RENT, STDY, TELI, WEBI, ANNI, CAFI, CFDI, CMDT, DERI, 
        DIVD, FREX, HEDG, PRME, SAVG, SECU, SEPI, TREA, ANTS, CVCF, DMEQ, DNTS, HLTC, HLTI, HSPC, ICRF, LTCF, MDCS, VIEW, ALMY, 
        AEMP, BECH, COMM, CSLP, GFRP, GVEA, GVEB, GVEC, GVED, GWLT, EPAY, PAYR, PRCP, RHBS, ESTX, HSTX, INTX, NITX, TAXS, VATX, WHLD, TAXR, AIRB, BUSB, FERB, RLWY, CBTV, 
        ELEC, ENRG, GASB, NWCH, NWCM, OTLC, PHON, WTER };
    #endregion
}
