/*
 * Gives the state of a deletion log entry: running, successful, client folder not deleted, or
 * failed. None (0) is the default.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum DeletedDataLogStatus
    {
        [Description("Unbekannt")]
        None = 0,
        [Description("Läuft")]
        Running,
        [Description("Erfolgreich")]
        CompletedSuccess,
        [Description("Mandantenordner konnte nicht gelöscht werden")]
        MandDirNotDeleted,
        [Description("Fehlgeschlagen")]
        Error
    }
}
