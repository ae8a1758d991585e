using System.Collections.Generic;

namespace Vallalia.Core.UI
{
    /// <summary>
    /// Interface for objects that provides a xaml-file identified resource
    /// </summary>
    public interface IXamlResourceProvider
    {
        /// <summary>
        /// Returns a list of xaml resources of the provider.
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> GetXamlResources();
    }
}
