/*
 * Declares three options; Wrap is zero, so an unset field of this type holds it.
 */
namespace C1.Win.C1FlexGrid
{
    public enum WrapTextEnum
    {
        Wrap,
        NoWrap,
        LikeCell
    }
}
