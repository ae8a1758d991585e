using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportBilanzTypes
  {
    /// <summary>
    /// None is value 0 and displays a dash when no balance report is chosen.
    /// </summary>
    [Description("-")]
    None,
    /// <summary>
    /// The member name and its displayed description differ; code compares by name, users see the
    /// description.
    /// </summary>
    [Description("Saldenliste")]
    Kontenliste,
    [Description("Umbuchungsliste")]
    Umbuchungsliste,
    [Description("Hauptabschlussübersicht")]
    Hauptabschlussuebersicht,
    [Description("Bilanz / GuV")]
    Gliederung,
    /// <summary>
    /// Members without a Description are displayed by their own name.
    /// </summary>
    Anlagespiegel,
    [Description("Steuerliche Gewinnermittlung")]
    SteuerlicheGewinnermittlung,
    [Description("Überleitungsbilanz")]
    Ueberleitungsbilanz,
    [Description("Überleitungsrechnung")]
    Ueberleitungsrechnung,
    Ergebnisverwendung,
    Kapitalkontenentwicklung,
    // guess: appended for 026 ReportListViewControl (book-value balances, left out for 4(3) cash-basis clients)
    Buchwerte,
    // guess: appended for 026 ReportListViewControl
    NachBuchwerte,
    // guess: appended for 026 ReportListViewControl (reversed book-value balance)
    Umkehrung_Buchwerte,
  }
}
