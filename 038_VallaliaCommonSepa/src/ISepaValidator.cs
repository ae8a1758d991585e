/*
 * Internal contract for types that report their SEPA validation findings as a sequence of
 * messages.
 */
using System.Collections.Generic;

namespace Vallalia.Common.Sepa
{
    internal interface ISepaValidator
    {
        IEnumerable<SepaValidationMessage> GetValidationMessages();
    }
}
