using System;

namespace Vallalia.Environments.Builders;

/// <summary>
/// What an application builder sets up.
/// </summary>
public interface IVallaliaBuilderConfiguration
{
    /// <summary>
    /// Skips every user interface step (for programs without windows).
    /// </summary>
    bool IgnoreUiConfigurations { get; }

    ProcessDpiAwareness ProcessDpiAwareness { get; }

    /// <summary>
    /// Shows an exception no caller handled; when null, the UI framework's default is used.
    /// </summary>
    Action<Exception>? ConfigureDefaultExceptionDialog { get; }
}
