/*
 * Gives services static access to repositories through DataFactoryRegistrar, either without a unit
 * of work or tied to a given one.
 */
using Vallalia.Data;

namespace Vallalia.Fibu.Payments.UI.Services
{
    public abstract class ServiceBase
    {
        protected static T ResolveRepository<T>() where T : IRepository
        {
            // Passes null as the unit of work. The caller owns the returned repository and
            // disposes it, as PaymentPreviewService does with using.
            return DataFactoryRegistrar.ResolveRepository<T>(null);
        }

        protected static T ResolveRepository<T>(IUnitOfWork unitOfWork) where T : IRepository
        {
            return DataFactoryRegistrar.ResolveRepository<T>(unitOfWork);
        }
    }
}
