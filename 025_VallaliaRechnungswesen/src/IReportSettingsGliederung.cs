using Vallalia.BusinessObjects;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// If implemented: The possibility to add a new report to settings with the same parameters as this report.
  /// </summary>
  public interface IReportSettingsGliederung
  {
    /// <summary>
    /// DefaultValue is only metadata for designers and serializers; it does not set the property.
    /// </summary>
    [DefaultValue(false)]
    bool CreateSettingsWithGliederung { get; set; }

    /// <summary>
    /// Identifier of the chosen Gliederung.
    /// </summary>
    long GliederungId { get; set; }

  }
}
