namespace C1.Win.C1FlexGrid
{
  /// <summary>
  /// Determines how to handle rows with <b>RowHeight</b> = -1.
  /// </summary>
  /// <seealso cref="PrintGrid.RowHeight"/>
  public enum RowHeightEnum
  {
    /// <summary>
    /// Rows has to fill the page height.
    /// </summary>
    StretchToFit,
    /// <summary>
    /// Rows are treated the same as in the grid (could be in the range from 3 to 255).
    /// </summary>
    LikeGrid,
    /// <summary>
    /// Each row is stretched to the maximum height of the cells in the row.
    /// </summary>
    StretchToMax
  }
  /// <summary>
  /// Determines where to wrap text of printed cell.
  /// </summary>
  /// <seealso cref="PrintGrid.WrapText"/>
  public enum WrapTextEnum
  {
    /// <summary>
    /// Wrap text of the cell to make row height as need
    /// and try to make column wider for better fit without wrapping
    /// if <see cref="PrintGrid.AllowPrintingBeyondMargins"/> = <b>true</b>.
    /// </summary>
    Wrap,
    /// <summary>
    /// Don't wrap text of the cell.
    /// </summary>
    NoWrap,
    /// <summary>
    /// Use the same <b>WordWrap</b> property as in the grid.
    /// </summary>
    LikeCell
  }
}
