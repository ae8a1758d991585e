/*
 * Lists the kinds of server-side object lock, each with a German description of the locked object
 * or running task. Values are implicit from Custom = 0 up to UStVASecondActivation = 19, and
 * Anlagenbuchhaltung is pinned to 20.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Arten der Serverseitigen Objektsperre
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Typ des gesperrten Objekts")]
    public enum ObjectLockType
    {
        /// <summary>
        /// There is no None member, so default(ObjectLockType) and any unset field read as Custom.
        /// </summary>
        [Description("Benutzerdefinierte Sperre (z.B. Backup)")]
        Custom,
        /// <summary>
        /// Read and Write locks for processes and tasks are separate values (1 and 2, 3 and 4), so
        /// code that checks for one does not see the other.
        /// </summary>
        [Description("COCKPIT Prozess wird geöffnet")]
        ProzessRead,
        [Description("COCKPIT Prozess wird bearbeitet")]
        ProzessWrite,
        [Description("COCKPIT Aufgabe wird geöffnet")]
        AufgabeRead,
        [Description("COCKPIT Aufgabe wird bearbeitet")]
        AufgabeWrite,
        [Description("Dokument wird bearbeitet")]
        Dokument,
        [Description("Mandant Stammdaten")]
        StammdatenMandant,
        [Description("Import/Export Buchungen zwischen Access und Postgre")]
        ImportExportBuchungen,
        [Description("Abschreibung in vallalia.anlag läuft")]
        AfaAbschreibungFibu,
        [Description("Wirtschaftsgut Stammdaten")]
        StammdatenWirtschaftsgut,
        [Description("IAB Stammdaten")]
        StammdatenIab,
        /// <summary>
        /// The Continued member is a separate lock value from VallaliaFibuActivation, not a variant
        /// of it.
        /// </summary>
        [Description("vallalia.fibu Aktivierung")]
        VallaliaFibuActivation,
        [Description("vallalia.fibu Aktivierungsanpassung")]
        VallaliaFibuActivationContinued,
        [Description("vallalia.dts / Portal Download")]
        VallaliaDTSDownload,
        [Description("vallalia.fibu Dokumentenpool")]
        VallaliaFibuDokZuord,
        [Description("vallalia.SkyMaster Dokumentenabruf")]
        SkyMasterDownload,
        [Description("vallalia.adressenselektions.import")]
        Adressenselektionsimport,
        [Description("vallalia.statistics")]
        Statistics,
        [Description("Sperrt ein WorkflowObjekt für Bearbeitung")]
        WorkflowObjekt,
        [Description("vallalia.fibu UStVA 2 Aktivierung")]
        UStVASecondActivation,
        /// <summary>
        /// 20 equals the value implicit numbering would give here; the explicit number keeps it
        /// fixed if a member is later added above it.
        /// </summary>
        Anlagenbuchhaltung = 20, // guess: appended for 015 AfaMandantManager.cs
    }
}
