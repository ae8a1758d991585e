/*
 * Lists the parts of an annual-accounts publication in the Federal Gazette, such as the management
 * report, balance sheet, notes and audit opinion, each with its German display text.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BundesanzeigerPosition
    {
        /// <summary>
        /// There is no None member and numbering starts at 0, so Lagebericht is 0 and is what an
        /// unset field of this type holds.
        /// </summary>
        [Description("Lagebericht")]
        Lagebericht,
        [Description("Bilanz / GuV")]
        BilanzGuV,
        [Description("Anhang")]
        Anhang,
        [Description("Feststellung des Jahresabschlusses")]
        FeststellungJa,
        [Description("Bestätigung- bzw. Versagungsvermerk")]
        BestaetigungVersagensvermerk,
        [Description("Bericht des Aufsichtsrates")]
        BerichtAufsichtsrat,
        [Description("Vorschlag für die Verwendung des Ergebnisses")]
        VorschlagVerwendung,
        [Description("Beschluss für die Verwendung des Ergebnisses")]
        BeschlussVerwendung,
        [Description("Sonstiges")]
        Sonstiges,
        [Description("Anlagespiegel")]
        Anlagespiegel,
        [Description("Angaben unter der Bilanz")]
        AngabenUnterDerBilanz,
        [Description("Segmentberichterstattung")]
        Segmentberichterstattung,
        [Description("Kapitalflussrechnung")]
        Kapitalflussrechnung,
        [Description("Eigenkapitalspiegel")]
        Eigenkapitalspiegel,
        [Description("Erklärung nach § 161 AktG")]
        ErklaerungNach161AktG,
        /// <summary>
        /// NiederschriftHauptversammlung is 15, the last of 16 positional values, so adding new
        /// members after it leaves the earlier numbers unchanged.
        /// </summary>
        [Description("Niederschrift Hauptversammlung")]
        NiederschriftHauptversammlung
    }
}
