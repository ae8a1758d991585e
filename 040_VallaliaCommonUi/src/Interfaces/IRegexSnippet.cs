/*
 * A named regular expression snippet together with a description text.
 */
namespace Vallalia.Common.Ui.Interfaces
{
    public interface IRegexSnippet
    {
        string Name { get; }

        string Snippet { get; }

        string Description { get; }
    }
}
