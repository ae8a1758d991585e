/*
 * Status of a tax history entry: error (1), query (2) or done (3); Unknown, declared last, is 0
 * and so the default value.
 */
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Status
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum SteuerHistoryStatus
    {
        [Description("Fehler")]
        Error = 1,
        [Description("Rückfrage")]
        Question = 2,
        [Description("Erledigt")]
        Done = 3,
        [Description("Unbekannt")]
        Unknown = 0
    }
}
