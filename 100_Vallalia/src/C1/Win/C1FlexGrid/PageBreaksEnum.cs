namespace C1.Win.C1FlexGrid
{
  /// <summary>
  /// Determines the behavior of <see cref="PrintGrid.PrintGrid"/> when content won't 
  /// fit into the printer page.
  /// </summary>
  /// <seealso cref="PrintGrid.PageBreaks"/>
  public enum PageBreaksEnum
  {
    /// <summary>
    /// All columns fit into the horizontal page area;
    /// </summary>
    FitIntoArea,
    /// <summary>
    /// Try to fit as much content as possible on one page,
    /// wrap to next page at the column boundaries.
    /// </summary>
    OnColumn
  }
}
