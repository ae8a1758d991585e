/*
 * Selects whether a country is output by its name or its ISO code, using
 * SortedAfaDescriptiveEnumConverter.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;

namespace Vallalia.Beratung {

    [TypeConverter(typeof(SortedAfaDescriptiveEnumConverter))]
    internal enum LandWerte {
        Bezeichnung,
        [Description("ISO-Code")]
        ISO,
    }
}
