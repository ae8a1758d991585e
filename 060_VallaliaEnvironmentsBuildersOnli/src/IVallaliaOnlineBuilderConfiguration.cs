using Vallalia.Core.UI.Builders;
using Vallalia.Environments.Builders;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Vallalia.Environments.Builders.Online;

/// <summary>
/// Configuration for online applications; all Ignore flags default to false, so every step runs
/// unless turned off.
/// </summary>
public interface IVallaliaOnlineBuilderConfiguration : IVallaliaBuilderConfiguration
{
    /// <summary>
    /// Callback zur Konfiguration des Standard-TraceListeners.
    /// Liefert er keinen TraceListener, wird ein LogFileTraceListener verwendet.
    /// </summary>
    Func<IVallaliaOnlineApplicationBuilderContext, TraceListener> ConfigureDefaultTraceListener { get; }

    /// <summary>
    /// Gibt an, dass kein Standard-TraceListener erstellt werden soll, wenn der "Callback" keinen liefert.
    /// </summary>
    bool IgnoreDefaultTraceListener { get; }

    /// <summary>
    /// Gibt an, dass die Datenfabrik nicht konfiguriert werden soll
    /// </summary>
    bool IgnoreDataFactoryConfiguration { get; }

    /// <summary>
    /// Gibt an, dass die WinForms-Framework Konfiguration nicht konfiguriert werden soll
    /// </summary>
    bool IgnoreWinFormsConfiguration { get; }

    /// <summary>
    /// Gibt an, dass die CoreUi-Framework Konfiguration nicht konfiguriert werden soll
    /// </summary>
    bool IgnoreCoreUiConfiguration { get; }
    /// <summary>
    /// Setup callback for the CoreUi builder context.
    /// </summary>
    Action<CoreUiBuilderContext>? CoreUiBuilderContext { get; }
    /// <summary>
    /// Standard dialog for a failed login; shown by Run when login is not complete.
    /// </summary>
    Action<string>? ConfigureDefaultNotAuthenticatedDialog { get; }

    /// <summary>
    /// Standard Dialog für KEINE Rechte konfigurieren
    /// </summary>
    Action<string>? ConfigureDefaultNotAutorisedDialog { get; }

    /// <summary>
    /// Standard Dialog für KEINE Lizenz konfigurieren
    /// </summary>
    Action<string>? ConfigureDefaultNotLicensedDialog { get; }
}
