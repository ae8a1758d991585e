/*
 * Lists the report kinds on the Solmerex side, with None as the zero default and German captions
 * in the Description attributes.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportSolmerexTypes
  {
    [Description("-")]
    None,
    [Description("Umbuchungsliste")]
    Umbuchungsliste,
    [Description("Kontendruck")]
    Kontendruck,
    [Description("BWA-Chefübersicht")]
    BWAKomplettuebersicht,
  }
}
