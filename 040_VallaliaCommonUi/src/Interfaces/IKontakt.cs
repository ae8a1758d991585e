/*
 * Display data for a contact entry: icon, info, line, URL and name strings.
 */
namespace Vallalia.Common.Ui.Interfaces
{
    public interface IKontakt
    {
        string Icon { get; }

        string Info { get; }

        string Line { get; }

        string Url { get; }

        string Name { get; }
    }
}
