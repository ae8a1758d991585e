/*
 * Exposes a settable IncrementCounter alongside a read-only IsIncrementLocked flag.
 */
namespace Vallalia.Common.Ui.Interfaces
{
    public interface IIncrementLocked
    {
        int IncrementCounter { get; set; }
        bool IsIncrementLocked { get; }
    }
}
