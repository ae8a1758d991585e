/*
 * Builds an online data factory from an application model registered for the online scenario and
 * the context's ASP environment. It registers the factory with DataFactoryRegistrar and adds it as
 * the IDataFactory singleton.
 */
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Online;
using Microsoft.Extensions.DependencyInjection;

namespace Vallalia.Environments.Builders.Online;

public static class DataFactoryExtensions
{
    public static void ConfigureOnlineDataFactory(this IVallaliaOnlineApplicationBuilder builder, IVallaliaOnlineApplicationBuilderContext context)
    {
        var applicationModel = DefaultApplicationModel.Register(
            ApplicationScenario.Online
            );

        var factory = new OnlineDataFactory(applicationModel, context.AspEnvironment);

        DataFactoryRegistrar.Register(factory);

        // The factory is created once, up front, so the registrar and the service collection share
        // the same instance.
        builder.ConfigureServices<IVallaliaOnlineApplicationBuilderContext>((_, collection) =>
        {
            collection.AddSingleton<IDataFactory>(factory);
        });
    }

}
