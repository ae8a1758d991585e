/*
 * Declares three options; StretchToFit is zero, so an unset field of this type holds it.
 */
namespace C1.Win.C1FlexGrid
{
    public enum RowHeightEnum
    {
        StretchToFit,
        LikeGrid,
        StretchToMax
    }
}
