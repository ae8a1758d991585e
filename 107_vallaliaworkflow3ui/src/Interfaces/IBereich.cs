/*
 * Read-only contract exposing an area's integer number and its name.
 */
namespace vallalia.workflow3.ui.Interfaces
{
    public interface IBereich
    {
        int Nummer { get; }
        string Name { get; }
    }
}
