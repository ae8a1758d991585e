/*
 * Declares two options; FitIntoArea is zero, so an unset field of this type holds it.
 */
namespace C1.Win.C1FlexGrid
{
    public enum PageBreaksEnum
    {
        FitIntoArea,
        OnColumn
    }
}
