using System;
using Vallalia.ComponentModel;
using System.ComponentModel;


namespace Vallalia.Common
{
  /// <summary>
  /// Enum für den Wertebereich des Feldes FART.
  /// entspricht der Tabelle TBL_Feiertag
  /// </summary>
  public enum FeiertagsArt
  {
    /// <summary>
    /// FART = 'F' ==> fester Feiertag
    /// </summary>
    [Description("fester Feiertag")]
    Fest = 0,
    /// <summary>
    /// FART = 'B' ==> beweglicher Feiertag
    /// </summary>
    [Description("beweglicher Feiertag")]
    Beweglich = 1
  }
}
