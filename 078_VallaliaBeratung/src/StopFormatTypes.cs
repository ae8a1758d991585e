using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Format für Stopfelder.
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum StopFormatTypes
    {
        /// <summary>
        /// Default Formatierung, für <c>bool</c>: (+/-).
        /// </summary>
        [Description("Standard")]
        Default,

        /// <summary>
        /// Formatierung für <c>DateTime</c>
        /// </summary>
        [Description("Datum")]
        DateTime,

        /// <summary>
        /// Formatierung für <c>bool</c>: (true/false)
        /// </summary>
        [Description("Ja / Nein")]
        Boolean,
    }
}
