/*
 * Says whether a report may run as a Fibu evaluation, a cost-centre evaluation, or both; Both is
 * the zero value and thus the default.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportFibuSolmerexAllowed
  {
    [Description("Fibu- und Kostenstellen Auswertung")]
    Both,
    [Description("Nur Fibu-Auswertung")]
    No,
    [Description("Nur Kostenstellen-Auswertung")]
    OnlySolmerex,
  }
}
