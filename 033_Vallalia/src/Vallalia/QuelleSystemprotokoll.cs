/*
 * Names the tool that wrote a system log entry, with the tool's name as its Description; Unbekannt
 * = 0 is the default.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Angabe der Quelle des Systemprotokolls.
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Angabe Quelle für das Systemprotokoll.")]
    public enum QuelleSystemprotokoll
    {
        Unbekannt = 0,
        [Description("vallalia.mandantchecker")]
        MandantChecker,
        /// <summary>
        /// Export, Import, Backup and Restore share one tool and are told apart only by the suffix
        /// of the description and by their values 2 to 5.
        /// </summary>
        [Description("vallalia.stammdaten.importexport - Export")]
        MandantExport,
        [Description("vallalia.stammdaten.importexport - Import")]
        MandantImport,
        [Description("vallalia.stammdaten.importexport - Backup")]
        MandantBackup,
        [Description("vallalia.stammdaten.importexport - Restore")]
        MandantRestore,
        [Description("vallalia.documentextensionfix")]
        Documentextensionfix,
        [Description("vallalia.mandantpersonchanger")]
        MandantPersonChanger
    }
}
