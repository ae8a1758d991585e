/*
 * Generic form of the validity entry that adds the typed Eigenschaft; T must be a cloneable,
 * change-notifying IPresentationEntity.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Vallalia.Core.UI.Validations.Entities;

namespace Vallalia.Core.UI.Entities
{
    /// <summary>
    /// It does not derive from the non-generic IValidityStichtagZuordnung, so its instances do not
    /// convert to that interface.
    /// </summary>
    public interface IValidityStichtagZuordnung<T> : IValidityZeitraumangabe, ICloneable where T : IPresentationEntity, ICloneable, System.ComponentModel.INotifyPropertyChanged
    {
        T Eigenschaft { get; }
        long EigenschaftId { get; }

        Guid UniqueId { get; }

        IReadOnlyDictionary<string, ChangedPropertyWithValues> GetChangedPropertiesFromEigenschaft();

        void ResetChangedPropertiesFromEigenschaft();

        void SetExclusionChangedPropertiesFromEigenschaft(params string[] propertNames);

        void RemoveChangedPropertiesFromEigenschaft(params string[] propertyNames);
    }
}
