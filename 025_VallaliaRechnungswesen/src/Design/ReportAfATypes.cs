/*
 * Lists the AfA report kinds, with German captions in the Description attributes and
 * DescriptiveEnumConverter attached to the type.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Design
{
  [Serializable]
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportAfATypes
  {
    /// <summary>
    /// None is the zero value, so an unset field of this type selects no AfA report.
    /// </summary>
    [Description("-")]
    None,
    [Description("Liste der Wirtschaftsgüter")]
    WgListe,
    [Description("Wirtschaftsgüter mit Förderung")]
    Foerderung,
    /// <summary>
    /// Abschreibungslisten, Investitionsabzugsbetrag and Anlagengitter carry no Description
    /// attribute.
    /// </summary>
    Abschreibungslisten,
    [Description("Entwicklung des Anlagevermögens")]
    EntwicklungAnlag,
    Investitionsabzugsbetrag,
    [Description("Steuerliches Verzeichnis")]
    SteuerlichesVerzeichnis,
    Anlagengitter,
    [Description("Eröffnungsbilanz")]
    Eroeffnungsbilanz,
    // guess: appended for 026 ReportListViewControl (left out while the Fibu is inactive)
    AfA_CAFM,
  }
}
