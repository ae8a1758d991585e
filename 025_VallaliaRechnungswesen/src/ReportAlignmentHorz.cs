using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  /// <summary>Horizontaler Ausrichtung von Objekten im Text.</summary>
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportAlignmentHorz : byte
  {
    /// <summary>
    /// Underlying byte values 0, 1, 2 follow declaration order, so new members go at the end to
    /// keep stored values.
    /// </summary>
    [Description("Links")]
    Left,
    [Description("Zentriert")]
    Center,
    [Description("Rechts")]
    Right,
    Default, // guess: appended for 025
  }
}
