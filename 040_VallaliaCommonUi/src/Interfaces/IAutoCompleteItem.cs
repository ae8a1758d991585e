/*
 * Autocomplete entry made of Key and Name strings plus the underlying Item object.
 */
namespace Vallalia.Common.Ui.Interfaces
{
    public interface IAutoCompleteItem
    {
        string Key { get; }
        string Name { get; }
        object Item { get; }
    }
}
