/*
 * Preset lengths for calendar entries, from hourly to full day.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum KalStandardDauer
    {
        /// <summary>
        /// Zero is the default, so hourly applies when unset.
        /// </summary>
        Stuendlich = 0,
        Vormittag = 1,
        Nachmittag = 2,
        Ganztag = 3
    }
}
