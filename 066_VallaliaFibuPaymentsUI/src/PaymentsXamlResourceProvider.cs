/*
 * Provides no XAML resources: the iterator ends at once, so enumerating it yields an empty
 * sequence.
 */
using System.Collections.Generic;
using Vallalia.Core.UI;
using Vallalia.IO;

namespace Vallalia.Fibu.Payments.UI
{
    public sealed class PaymentsXamlResourceProvider : IXamlResourceProvider
    {
        public IEnumerable<string> GetXamlResources()
        {
            yield break;
        }
    }
}
