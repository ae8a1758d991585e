using System.Threading.Tasks;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents a ViewModel that can be reloaded.
    /// </summary>
    public interface IReloadableViewModel
    {
        /// <summary>
        /// Reloads the ViewModel (typically resetting and executing/reexecuting all API endpoints).
        /// </summary>
        Task ReloadAsync();
    }
}
