using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("One-Stop-Shop Umsatzarten")]
    public enum SondermeldungOSSUmsatzArten
    {
        /// <summary>
        /// Members are numbered implicitly from 0, so order must be kept when adding sales kinds.
        /// </summary>
        [Description("Unbekannt")]
        Unknown,

        [Description("Umsätze des Steuerpflichtigen - Dienstleistungen")]
        Dienstleistungen,

        [Description("Umsätze für vom Inland aus durchgeführte innergemeinschaftliche Fernverkäufe")]
        IglFernverkaeufeVomInlandAus,

        [Description("Umsätze der festen Niederlassungen – Dienstleistungen")]
        DienstleistungenFesteNiederlassungen,

        /// <summary>
        /// This display text shortens "innergemeinschaftliche" to "innergem."; the member for
        /// domestic distance sales uses the full word.
        /// </summary>
        [Description("Umsätze für aus anderen Mitgliedstaaten durchgeführte innergem. Fernverkäufe")]
        IglFernverkaeufeAusAnderenMitgliedsstaaten,
        Versandhandelsregelung_3_1b_UStG = 7, // guess: appended for 090 OSSMaskeBuchungModel (revenue kind of a booking without OSS info)
        Grenzueberschreitend = 8, // guess: appended for 090 OSSMaskeMainModel
        Sonstiges = 9, // guess: appended for 090 OSSMaskeMainModel
    }
}
