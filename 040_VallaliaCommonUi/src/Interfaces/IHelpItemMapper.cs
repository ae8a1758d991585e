/*
 * Maps a help topic to a result string; fileName is passed by reference, so the implementation may
 * change it.
 */
namespace Vallalia.Common.Ui.Interfaces
{
    public interface IHelpItemMapper
    {
        string Map(string helpTopic, ref string fileName);
    }
}
