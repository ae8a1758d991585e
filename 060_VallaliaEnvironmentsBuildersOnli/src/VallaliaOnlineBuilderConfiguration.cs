using System;
using System.Diagnostics;
using System.Windows.Forms;
using Vallalia.Core.UI.Builders;
using Vallalia.Environments.Builders;




namespace Vallalia.Environments.Builders.Online;

/// <summary>
/// Builder Konfiguration für C# (Online)-Applikationen
/// </summary>
public sealed class VallaliaOnlineBuilderConfiguration : VallaliaBuilderConfigurationBase, IVallaliaOnlineBuilderConfiguration
{
    /// <summary>
    /// Callback for a custom trace listener; if it is null or returns null, the log file listener
    /// is used unless IgnoreDefaultTraceListener is set.
    /// </summary>
    public Func<IVallaliaOnlineApplicationBuilderContext, TraceListener> ConfigureDefaultTraceListener { get; set; }

    /// <summary>
    /// Gibt an, dass kein Standard-TraceListener erstellt werden soll, wenn der "Callback" keinen liefert.
    /// </summary>
    public bool IgnoreDefaultTraceListener { get; set; }

    /// <summary>
    /// Gibt an, dass die Datenfabrik nicht konfiguriert werden soll
    /// </summary>
    public bool IgnoreDataFactoryConfiguration { get; set; }

    /// <summary>
    /// Gibt an, dass die WinForms-Framework Konfiguration nicht konfiguriert werden soll
    /// </summary>
    public bool IgnoreWinFormsConfiguration { get; set; }

    /// <summary>
    /// Gibt an, dass die CoreUi-Framework Konfiguration nicht konfiguriert werden soll
    /// </summary>
    public bool IgnoreCoreUiConfiguration { get; set; }
    /// <summary>
    /// Passed to ConfigureCoreUi; only used when CoreUi configuration is not skipped.
    /// </summary>
    public Action<CoreUiBuilderContext>? CoreUiBuilderContext { get; set; }
    /// <summary>
    /// Standard dialog for a failed login; when set, it replaces the WinForms or CoreUi default.
    /// </summary>
    public Action<string>? ConfigureDefaultNotAuthenticatedDialog { get; set; }

    /// <summary>
    /// Standard Dialog für KEINE Rechte konfigurieren
    /// </summary>
    public Action<string>? ConfigureDefaultNotAutorisedDialog { get; set; }

    /// <summary>
    /// Standard Dialog für KEINE Lizenz konfigurieren
    /// </summary>
    public Action<string>? ConfigureDefaultNotLicensedDialog { get; set; }
}
