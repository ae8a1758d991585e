/*
 * Marks a report as user-defined (Custom) or not; None is the zero default.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportCustomTypes
  {
    [Description("-")]
    None,
    Custom,
  }
}
