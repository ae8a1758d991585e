/*
 * Wraps an entity, exposes it covariantly, and offers a Get<TCast> accessor limited to reference
 * types.
 */
namespace Vallalia.Core.UI.Entities
{
    public interface IEntityWrapper<out T>
    {
        T Entity { get; }
        TCast Get<TCast>() where TCast : class;
    }
}
