/*
 * Exposes one settable flag, IsRestrictedValidatingChildren.
 */
namespace Vallalia.Core.UI.Validations.Entities
{
    public interface IRestrictedValidationBase
    {
        bool IsRestrictedValidatingChildren { get; set; }
    }
}
