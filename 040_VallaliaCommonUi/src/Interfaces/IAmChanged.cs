/*
 * A single flag through which an object reports whether it has been changed.
 */
namespace Vallalia.Common.Ui.Interfaces
{
    public interface IAmChanged
    {
        bool IsChanged { get; }
    }
}
