/*
 * Non-generic validity entry that can be cloned, carries an EigenschaftId and a UniqueId, and
 * tracks changed properties through reset, exclusion and removal calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Vallalia.Core.UI.Validations.Entities;

namespace Vallalia.Core.UI.Entities
{
    public interface IValidityStichtagZuordnung : IValidityZeitraumangabe, ICloneable
    {
        long EigenschaftId { get; }

        Guid UniqueId { get; }

        IReadOnlyDictionary<string, ChangedPropertyWithValues> GetChangedPropertiesFromEigenschaft();

        void ResetChangedPropertiesFromEigenschaft();

        /// <summary>
        /// Takes a params array, so names may be passed inline or not at all.
        /// </summary>
        void SetExclusionChangedPropertiesFromEigenschaft(params string[] propertNames);

        void RemoveChangedPropertiesFromEigenschaft(params string[] propertyNames);
    }
}
