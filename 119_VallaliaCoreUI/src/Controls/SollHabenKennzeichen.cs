using System.ComponentModel;

namespace Vallalia.Core.UI.Controls
{
  /// <summary>
  /// Soll und Haben Kennzeichen
  /// </summary>
  [Description("Soll / Haben Kennzeichen")]
  public enum SollHabenKennzeichen
  {
    /// <summary>
    /// Unbekannt has an empty description and is the default, so an unset marker shows blank.
    /// </summary>
    [Description("")]
    Unbekannt,

    [Description("S")]
    Soll,

    [Description("H")]
    Haben,
  }
}
