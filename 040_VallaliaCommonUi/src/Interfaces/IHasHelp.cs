/*
 * Exposes a HelpTopic string for objects that are linked to a help entry.
 */
namespace Vallalia.Common.Ui.Interfaces
{
    public interface IHasHelp
    {
        string HelpTopic { get; }
    }
}
