/*
 * Editing modes with explicit values: Read 0, Edit 1 and Add 2.
 */
namespace Vallalia.Core.UI.Entities
{
    public enum ValidityEditingMode
    {
        Read = 0,
        Edit = 1,
        Add = 2
    }
}
