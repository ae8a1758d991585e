/*
 * License check results: 1 means the license is valid, 0 and the negative values name specific
 * license-file or license problems, and 1024 and 1025 mark an exception in an external call or an
 * unknown error. Each Description holds the German message for its code.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Common
{
  /// <summary>
  ///   entspricht der Tabelle TBL_Lizenz und HMDLIZENZCOMMACCESS.VALLALIA_LICENCE_ENUM
  /// </summary>
  [TypeConverter(typeof(DescriptiveEnumConverter))]
  public enum VallaliaLizenzEnum : int
  {
    /// <summary>
    /// The error codes sit far above the check results, so they cannot collide with the values from
    /// 1 down to -7.
    /// </summary>
    [Description(@"Bei einem externen Funktionsaufruf ist eine Ausnahme ausgelöst.")]
    InteropError = 1024,
    [Description(@"Unbekannter Fehler.")]
    UnknownError = 1025,
    [Description(@"Lizenz in Ordnung.")]
    LizenzInOrdnung = 1,
    [Description(@"Lizenzdatei nicht vorhanden oder defekt.")]
    KeineLizenzdatei = 0,
    [Description(@"Lizenzdatei enthält keine Lizenzen.")]
    KeineLizenzInLizenzdatei = -1,
    [Description(@"Gesuchte Lizenz nicht enthalten.")]
    KeineLizenz = -2,
    [Description(@"Für gesuchte Lizenz keine Unterlizenzen vorhanden.")]
    KeineUnterlizenz = -3,
    [Description(@"Lizenz bzw. Unterlizenz abgelaufen.")]
    LizenzAbgelaufen = -4,
    [Description(@"Zu wenige Lizenzen.")]
    ZuWenigLizenzen = -5,
    [Description(@"Gesuchte Unterlizenz nicht vorhanden.")]
    UnterlizenzExistiertNicht = -6,
    [Description(@"Lizenzart ungültig.")]
    LizenzArtUngueltig = -7,
  } // VallaliaLizenzEnum
}
