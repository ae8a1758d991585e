using System;
using Microsoft.Extensions.DependencyInjection;

namespace Vallalia.Environments.Builders;

/// <summary>
/// Collects the setup of an application; <see cref="Build"/> creates its environment.
/// </summary>
public interface IVallaliaApplicationBuilder
{
    IVallaliaBuilderConfiguration Configuration { get; }

    void ConfigureDpiAwareness(ProcessDpiAwareness awareness);

    /// <summary>
    /// Sets what shows an exception no caller handled; a later call replaces an earlier one.
    /// </summary>
    void ConfigureDefaultExceptionDialog(Action<Exception> dialog);

    /// <summary>
    /// Registers services; the callback runs at <see cref="Build"/> when the builder's context is a
    /// <typeparamref name="TContext"/>.
    /// </summary>
    void ConfigureServices<TContext>(Action<TContext, IServiceCollection> configure) where TContext : IVallaliaApplicationBuilderContext;

    IVallaliaEnvironment Build();
}
