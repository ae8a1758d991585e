using System.Collections.Generic;

namespace Vallalia.Core.UI.Validations.Entities
{
    /// <summary>
    /// Maps Type.FullName to a validation type, so the full name must be unique per entry.
    /// </summary>
    public sealed class EntityValidationDictionary : IEntityValidationDictionary
    {
        /// <summary>
        ///     Einzigartiger Name <see cref="System.Type.FullName" />, mit welchem die Value wieder referenzierbar ist.
        /// </summary>
        public Dictionary<string, System.Type> EntityValidations { get; set; } = new();
    }
}
