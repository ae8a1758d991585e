/*
 * Bindable entity with a settable long Id and a Geloescht flag.
 */
using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Core.UI.Entities
{
    public interface IPresentationEntity : IBindable
    {
        long Id { get; set; }
        bool Geloescht { get; set; }
    }
}
