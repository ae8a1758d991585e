/*
 * Picks a fixed month for a report or, with None, a dynamic one; Januar through Dezember map to
 * the values 1 through 12.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportTimeMonths
  {
    [Description("Monat dynamisch")]
    None,
    Januar,
    Februar,
    [Description("März")]
    Maerz,
    April,
    Mai,
    Juni,
    Juli,
    August,
    September,
    Oktober,
    November,
    Dezember,
  }
}
