/*
 * Exposes a display number, a name and a description as read-only strings.
 */
namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    internal interface INamedItem
    {
        string DisplayNummer { get; }

        string Name { get; }

        string Description { get; }
    }
}
