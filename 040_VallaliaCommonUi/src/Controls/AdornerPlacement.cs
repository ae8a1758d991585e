/*
 * Two placement choices for an adorner, inside or outside; Inside is 0 and therefore the default.
 */
namespace Vallalia.Common.Ui.Controls
{
    public enum AdornerPlacement
    {
        Inside,
        Outside
    }
}
