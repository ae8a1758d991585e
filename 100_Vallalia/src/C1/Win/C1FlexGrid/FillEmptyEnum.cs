namespace C1.Win.C1FlexGrid
{
  /// <summary>
  /// Determines the behavior of <see cref="PrintGrid.PrintGrid"/> when content of last 
  /// row (and the last column) can't print.
  /// </summary>
  public enum FillEmptyEnum
  {
    /// <summary>
    /// Extended all columns of last row 
    /// (columns with cells) and last column (rows with cells).
    /// </summary>
    ExtendAll,
    /// <summary>
    /// Not extended anything.
    /// </summary>
    None,
    /// <summary>
    /// Extended only last column.
    /// </summary>
    ExtendLastCol
  }
}
