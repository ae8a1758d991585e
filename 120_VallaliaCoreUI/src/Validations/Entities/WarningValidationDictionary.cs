using System.Collections.Generic;

namespace Vallalia.Core.UI.Validations.Entities
{
    /// <summary>
    /// Maps Type.FullName to a warning validation type, so the full name must be unique per entry.
    /// </summary>
    public sealed class WarningValidationDictionary : IWarningValidationDictionary
    {
        /// <summary>
        ///     Einzigartiger Name <see cref="System.Type.FullName" />, mit welchem die Value wieder referenzierbar ist.
        /// </summary>
        public Dictionary<string, System.Type> WarningValidations { get; set; } = new();
    }
}
