using System;

namespace Vallalia.Environments;

/// <summary>
/// The environment an application builder creates once its services are built.
/// </summary>
public sealed class VallaliaEnvironmentInstance : IVallaliaEnvironment
{
    public VallaliaEnvironmentInstance(IServiceProvider serviceProvider, IApplicationEventDispatcher eventDispatcher, ISupportProvider supportProvider)
    {
        ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        EventDispatcher = eventDispatcher ?? throw new ArgumentNullException(nameof(eventDispatcher));
        SupportProvider = supportProvider ?? throw new ArgumentNullException(nameof(supportProvider));
    }

    public IServiceProvider ServiceProvider { get; }

    public IApplicationEventDispatcher EventDispatcher { get; }

    public ISupportProvider SupportProvider { get; }
}
