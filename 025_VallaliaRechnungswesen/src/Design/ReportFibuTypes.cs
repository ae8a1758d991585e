using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportFibuTypes
  {
    /// <summary>
    /// None is value 0, shown as a dash.
    /// </summary>
    [Description("-")]
    None,
    /// <summary>
    /// Displayed as Saldenliste though the member is named Kontenliste.
    /// </summary>
    [Description("Saldenliste")]
    Kontenliste,
    [Description("Erfassungsliste")]
    Erfassungsliste,
    [Description("BWA")]
    BWA,
    [Description("OPOS-Liste")]
    Oposliste,
    Dauerbuchungen,
    Rechnungsabgrenzungen,
    [Description("Info-Brief")]
    Infobrief,
    Saldenbilanz,
    // guess: appended for 026 ReportListViewControl (Fibu-value reports, left out while the Fibu is inactive)
    FibuWerte,
    // guess: appended for 026 ReportListViewControl
    FibuSALDEN,
    // guess: appended for 026 ReportListViewControl
    FibuKONTEN,
  }
}
