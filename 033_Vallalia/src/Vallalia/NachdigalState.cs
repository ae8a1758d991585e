/*
 * Tracks the sending state of a Nachdigal entry: None (0, the default), Pending while waiting to
 * be sent, Send once sent, and Error after a failure.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Status eines Nachdigaleintrags
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum NachdigalState
    {
        [Description("Undefiniert")]
        None,
        [Description("Soll versendet werden")]
        Pending,
        [Description("Wurde versendet")]
        Send,
        [Description("Ein Problem ist aufgetreten")]
        Error
    }
}
