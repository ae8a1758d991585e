/*
 * Chooses the time basis of report values: year, quarter or month, with None as the zero value
 * meaning no basis is set.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportTimeTypes
  {
    [Description("-")]
    None,
    [Description("Jahreswert")]
    Year,
    [Description("Quartalswert")]
    Quarter,
    [Description("Monatswert")]
    Month,
  }
}
