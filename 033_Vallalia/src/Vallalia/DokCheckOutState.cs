/*
 * Tracks a document's check-out state: checked out, changes checked in, or the check-out undone
 * with no changes or with changes discarded. CheckedOut (0) is the default.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum DokCheckOutState
    {
        [Description("Ausgecheckt")]
        CheckedOut,
        [Description("Änderungen eingecheckt")]
        CheckedIn,
        [Description("Keine Änderungen")]
        UndoUnchanged,
        [Description("Änderungen verworfern")]
        UndoChanged
    }
}
