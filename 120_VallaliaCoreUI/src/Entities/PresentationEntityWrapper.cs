/*
 * Validation-capable bindable wrapper around a data entity that must be non-null and is fixed at
 * construction, with a helper to view the entity as another reference type.
 */
using System;
using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Core.UI.Entities
{
    public abstract class PresentationEntityWrapper<T> : ValidationBindable, IEntityWrapper<T> where T : class, IDataEntity
    {
        public PresentationEntityWrapper(T entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            Entity = entity;
        }

        public T Entity { get; }

        public TCast Get<TCast>() where TCast : class
        {
            // The as cast yields null instead of throwing when the entity is not a TCast.
            return Entity as TCast;
        }
    }
}
