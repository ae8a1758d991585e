using System.Collections.ObjectModel;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// The validation results of one edit run (EditPersonControl collects them, ValidationErrorsDialog shows them).
    /// </summary>
    public class ValidationResultCollection : Collection<ValidationResult>
    {
    }
}
