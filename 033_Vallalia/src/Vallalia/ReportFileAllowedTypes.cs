using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel.Design;
using vallaliaMasken = Vallalia.ComponentModel.Design;

namespace Vallalia
{
    /// <summary>
    /// Flags enum: a report file may allow several sources at once, for example Fibu | HB gives 5.
    /// </summary>
    [Description("Werteherkünfte einer Reportdatei")]
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
    [System.Flags]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum ReportFileAllowedTypes
    {
        /// <summary>
        /// None is zero and means no allowed source; a flag test against None is always true.
        /// </summary>
        None = 0,
        [Description("Finanzbuchhaltung")]
        Fibu = 1,
        [Description("Einkommensteuer")]
        ESt = 2,
        [Description("Handelsbilanz")]
        HB = 4,
        [Description("Steuerbilanz")]
        SB = 8,
        Anfangsbestand = 16, // guess: appended for ReportFileSettings (025), next free flag
        Bilanz = 32, // guess: appended for ReportFileSettings (025), next free flag
        UnterjährigeBilanz = 64 // guess: appended for ReportFileSettings (025), next free flag
    }
}
