/*
 * Flag set of AfA bases allowed for a report; each value is a single bit, so Einkommensteuer,
 * Handelsbilanz and Steuerbilanz combine freely.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable, Flags]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportAfAAllowedTypes
  {
    [Description(" ")]
    None = 0,
    [Description("Einkommensteuer")]
    ESt = 1 << 0,
    [Description("Handelsbilanz")]
    HB = 1 << 1,
    [Description("Steuerbilanz")]
    SB = 1 << 2,
  }
}
