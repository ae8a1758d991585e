/*
 * Declares three options; ExtendAll is zero, so an unset field of this type holds it.
 */
namespace C1.Win.C1FlexGrid
{
    public enum FillEmptyEnum
    {
        ExtendAll,
        None,
        ExtendLastCol
    }
}
