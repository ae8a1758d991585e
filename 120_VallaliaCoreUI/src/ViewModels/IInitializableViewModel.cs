using System.Threading;
using System.Threading.Tasks;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents a ViewModel that can be initalized asynchronously.
    /// </summary>
    public interface IInitializableViewModel
    {
        /// <summary>
        /// Initializes the ViewModel Asynchronously.
        /// This method will be called when the ViewModel will be opended on the user interface. 
        /// Typically the preloading of data should be done in here.
        /// Api-Calls could also be done in this step (so do NOT use the constructor for Api-Calls).
        /// </summary>
        /// <param name="token">represents a token that is cancelled when the ViewModel is not used anymore</param>
        Task InitializeAsync(CancellationToken token);
    }
}
