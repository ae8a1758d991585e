using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// Art der Erweiterung der Spaltenbreite.
  /// </summary>
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportExpands : byte
  {
    /// <summary>
    /// None has a blank description so the display shows an empty entry rather than a name.
    /// </summary>
    [Description(" ")]
    None,
    [Description("auffüllen auf Seitenbreite")]
    Page,
    [Description("anpassen an größten Zellenwert der Spalte")]
    CellText,
    ValueOnly, // guess: appended for 025
  }
}
