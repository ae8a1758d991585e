using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  /// <summary>Vertikale Ausrichtung von Objekten im Text.</summary>
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportAlignmentVert : byte
  {
    /// <summary>
    /// Byte-backed with values 0, 1, 2; Top is the default of an unset field.
    /// </summary>
    [Description("Oben")]
    Top,
    [Description("Zentriert")]
    Center,
    [Description("Unten")]
    Bottom,
    Default, // guess: appended for 025
  }
}
