using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Vallalia.Environments;

/// <summary>
/// Entry to the environment of the running application. <see cref="Instance"/> stays null until an
/// application builder has built one; every member allows for that.
/// </summary>
public static class VallaliaEnvironment
{
    private static Action<string> _notAuthenticatedDialog;
    private static Action<string> _notAutorisedDialog;
    private static Action<string> _notLicensedDialog;

    public static IVallaliaEnvironment Instance { get; private set; }

    public static IApplicationEventDispatcher EventDispatcher => Instance?.EventDispatcher;

    /// <summary>
    /// Sets the environment the builder built; a later one replaces the earlier.
    /// </summary>
    public static void SetInstance(IVallaliaEnvironment environment) => Instance = environment;

    public static T GetService<T>() where T : class
    {
        var provider = Instance?.ServiceProvider;
        return provider == null ? null : provider.GetService<T>();
    }

    public static ILogger<T> CreateLogger<T>()
    {
        var factory = GetService<ILoggerFactory>();
        return factory == null ? NullLogger<T>.Instance : factory.CreateLogger<T>();
    }

    public static ILogger CreateLogger(Type type)
    {
        var factory = GetService<ILoggerFactory>();
        return factory == null ? NullLogger.Instance : factory.CreateLogger(type);
    }

    public static void RegisterNotAuthenticatedDialog(Action<string> dialog) => _notAuthenticatedDialog = dialog;

    public static void RegisterNotAutorisedDialog(Action<string> dialog) => _notAutorisedDialog = dialog;

    public static void RegisterNotLicensedDialog(Action<string> dialog) => _notLicensedDialog = dialog;

    public static void ShowRegisteredNotAuthenticatedDialog(string message = "Die Anmeldung war nicht erfolgreich.") => _notAuthenticatedDialog?.Invoke(message);

    public static void ShowRegisteredNotAutorisedDialog(string message = "Es fehlen die Rechte für diese Anwendung.") => _notAutorisedDialog?.Invoke(message);

    public static void ShowRegisteredNotLicensedDialog(string message = "Für diese Anwendung besteht keine Lizenz.") => _notLicensedDialog?.Invoke(message);
}
