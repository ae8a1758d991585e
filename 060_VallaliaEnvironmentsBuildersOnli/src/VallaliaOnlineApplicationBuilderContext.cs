/*
 * Holds the online builder configuration through the base class and adds the ASP environment,
 * which must not be null.
 */
using Vallalia.Applications;
using Vallalia.Environments.Builders;
using Vallalia.Web;
using System;




namespace Vallalia.Environments.Builders.Online;

/// <summary>
/// C# (Online) Applikations-BuilderContext
/// </summary>
public sealed class VallaliaOnlineApplicationBuilderContext : VallaliaApplicationBuilderContextBase<IVallaliaOnlineBuilderConfiguration>, IVallaliaOnlineApplicationBuilderContext
{
    public VallaliaOnlineApplicationBuilderContext(IVallaliaOnlineBuilderConfiguration builderConfig, AspEnvironment aspEnvironment)
        : base(builderConfig)
    {
        AspEnvironment = aspEnvironment ?? throw new ArgumentNullException(nameof(aspEnvironment));
    }

    public AspEnvironment AspEnvironment { get; }
    /// <summary>
    /// Explicit implementation exposing the base class's BuilderConfiguration through the online
    /// context interface.
    /// </summary>
    IVallaliaOnlineBuilderConfiguration IVallaliaOnlineApplicationBuilderContext.BuilderConfiguration => BuilderConfiguration;
}
