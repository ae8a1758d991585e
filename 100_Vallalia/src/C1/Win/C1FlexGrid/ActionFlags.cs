using System;

namespace C1.Win.C1FlexGrid
{
  /// <summary>
  /// Specifies what allowed to do user with grid.
  /// </summary>
  [Flags]
  public enum ActionFlags
  {
    /// <summary>
    /// Nothing allowed.
    /// </summary>
    None = 0x00,
    /// <summary>
    /// User allowed to print grid.
    /// </summary>
    Print = 0x01,
    /// <summary>
    /// User allowed to preview grid.
    /// </summary>
    Preview = 0x02,
    /// <summary>
    /// User allowed to export grid.
    /// </summary>
    Export = 0x04,
    /// <summary>
    /// Mask for all functions.
    /// </summary>
    MaskAll = -1
  }
}
