using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Extensions.DependencyInjection;

namespace Vallalia.Environments.Builders;

/// <summary>
/// The steps every application builder shares: DPI awareness, the exception dialog, the service
/// registrations and, at <see cref="Build"/>, the trace listener and the environment.
/// </summary>
public abstract class VallaliaApplicationBuilderBase<TContext, TConfig> : IVallaliaApplicationBuilder
    where TContext : IVallaliaApplicationBuilderContext
    where TConfig : IVallaliaBuilderConfiguration
{
    private readonly List<Action<IServiceCollection>> _serviceConfigurations = new();
    private Action<Exception> _exceptionDialog;
    private IVallaliaEnvironment _environment;

    protected VallaliaApplicationBuilderBase(TConfig configuration, TContext builderContext)
    {
        if (configuration == null) throw new ArgumentNullException(nameof(configuration));
        if (builderContext == null) throw new ArgumentNullException(nameof(builderContext));
        Configuration = configuration;
        BuilderContext = builderContext;
        _exceptionDialog = configuration.ConfigureDefaultExceptionDialog;
    }

    public TConfig Configuration { get; }

    IVallaliaBuilderConfiguration IVallaliaApplicationBuilder.Configuration => Configuration;

    public TContext BuilderContext { get; }

    /// <summary>
    /// The exception dialog configured last.
    /// </summary>
    public Action<Exception> ExceptionDialog => _exceptionDialog;

    /// <summary>
    /// The listener the trace is written to, or null for none.
    /// </summary>
    protected abstract TraceListener? GetTraceListener();

    public void ConfigureDpiAwareness(ProcessDpiAwareness awareness)
    {
        try
        {
            DpiNativeMethods.SetProcessDpiAwareness((int)awareness);
        }
        catch (Exception ex) when (ex is DllNotFoundException or EntryPointNotFoundException)
        {
            // Before Windows 8.1 only the system-wide setting exists; elsewhere there is none.
            try
            {
                if (awareness != ProcessDpiAwareness.Unaware)
                    DpiNativeMethods.SetProcessDPIAware();
            }
            catch (Exception inner) when (inner is DllNotFoundException or EntryPointNotFoundException)
            {
                Trace.TraceInformation($"{nameof(ConfigureDpiAwareness)}: not supported here");
            }
        }
    }

    public void ConfigureDefaultExceptionDialog(Action<Exception> dialog) => _exceptionDialog = dialog;

    public void ConfigureServices<TBuilderContext>(Action<TBuilderContext, IServiceCollection> configure) where TBuilderContext : IVallaliaApplicationBuilderContext
    {
        if (configure == null) throw new ArgumentNullException(nameof(configure));
        _serviceConfigurations.Add(collection =>
        {
            if (BuilderContext is TBuilderContext context)
                configure(context, collection);
        });
    }

    /// <summary>
    /// Builds the services and sets the environment; a second call returns the first environment.
    /// </summary>
    public IVallaliaEnvironment Build()
    {
        if (_environment != null)
            return _environment;

        var listener = GetTraceListener();
        if (listener != null && !Trace.Listeners.Contains(listener))
            Trace.Listeners.Add(listener);

        var dispatcher = new ApplicationEventDispatcher();
        var supportProvider = new SupportProvider(dispatcher);
        var collection = new ServiceCollection();
        collection.AddLogging();
        collection.AddSingleton<IApplicationEventDispatcher>(dispatcher);
        collection.AddSingleton<ISupportProvider>(supportProvider);
        foreach (var configuration in _serviceConfigurations)
            configuration(collection);

        _environment = new VallaliaEnvironmentInstance(collection.BuildServiceProvider(), dispatcher, supportProvider);
        VallaliaEnvironment.SetInstance(_environment);

        AppDomain.CurrentDomain.UnhandledException += (_, args) =>
        {
            if (args.ExceptionObject is Exception exception)
            {
                exception.LogUnhandledException(nameof(AppDomain.UnhandledException));
                if (!Configuration.IgnoreUiConfigurations)
                    _exceptionDialog?.Invoke(exception);
            }
        };

        return _environment;
    }
}

internal static class DpiNativeMethods
{
    [DllImport("shcore.dll")]
    internal static extern int SetProcessDpiAwareness(int value);

    [DllImport("user32.dll")]
    internal static extern bool SetProcessDPIAware();
}
