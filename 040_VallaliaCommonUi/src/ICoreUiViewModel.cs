/*
 * Contract for a view model that initializes itself asynchronously and returns a Task for the
 * caller to await.
 */
using System.Threading.Tasks;

namespace Vallalia.Common.Ui
{
    public interface ICoreUiViewModel
    {
        Task InitializeAsync();
    }
}
