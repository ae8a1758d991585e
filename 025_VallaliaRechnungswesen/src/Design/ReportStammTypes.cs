/*
 * Lists the master-data lists a report can print: general ledger accounts, debtors, creditors,
 * cost centres, cost units and their groups. None is the zero value, so an unset field selects no
 * list.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportStammTypes
  {
    [Description("-")]
    None,
    [Description("Liste der Sachkonten")]
    Sachkonten,
    [Description("Liste der Debitoren")]
    Debitoren,
    [Description("Liste der Kreditoren")]
    Kreditoren,
    [Description("Liste der Kostenstellen")]
    Kostenstellen,
    [Description("Liste der Kostenträger")]
    Kostentraeger,
    [Description("Liste der Kostenstellengruppen")]
    Kostenstellengruppen,
    [Description("Liste der Kostenträgergruppen")]
    Kostentraegergruppen,
  }
}
