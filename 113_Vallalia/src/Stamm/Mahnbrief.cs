/*
 * Dunning letter kinds numbered 0 to 3. Only the first two carry descriptions for the descriptive
 * enum converter.
 */
using System;

namespace Vallalia.Stamm
{
    [Serializable()]
    [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Mahnbrief
    {
        [System.ComponentModel.Description("Standard -alle Stufen-")]
        Standard = 0,
        [System.ComponentModel.Description("Standard -getrennt-")]
        StandardGetrennt = 1,
        Individual       = 2,
        Mahnsperre       = 3
    }
}
