using System;

namespace Vallalia.Environments;

/// <summary>
/// The running application's environment: its services, events and support state.
/// </summary>
public interface IVallaliaEnvironment
{
    IServiceProvider ServiceProvider { get; }

    IApplicationEventDispatcher EventDispatcher { get; }

    ISupportProvider SupportProvider { get; }
}
