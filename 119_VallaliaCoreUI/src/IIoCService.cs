/*
 * Contract for adding default registrations to a dependency-injection IServiceCollection.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Vallalia.Core.UI
{
    public interface IIoCService
    {
        void RegisterDefaultServices(IServiceCollection serviceCollection);
    }
}
