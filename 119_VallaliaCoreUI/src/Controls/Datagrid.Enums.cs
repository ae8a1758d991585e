namespace Vallalia.Core.UI.Controls
{
    /// <summary>
    /// Chooses whether the grid draws its adorner inside or outside its own bounds.
    /// </summary>
    public enum AdornerPlacementEnum
    {
        /// <summary>
        /// This will draw the adorner INSIDE the GRID
        /// </summary>
        Inside,

        /// <summary>
        /// This will draw the adorner OUTSIDE the GRID
        /// </summary>
        Outside,
    }
}
