/*
 * Three modes for when a search runs: instantly, delayed, or on Enter. Instant is the default.
 */
namespace Vallalia.Common.Ui.Controls
{
    public enum SearchMode
    {
        Instant,
        Delayed,
        OnEnter
    }
}
