/*
 * Starts an online desktop application in three steps. InitializeApplication builds the context
 * and builder, then sets up DPI, WinForms, CoreUi dialogs and the data factory as the
 * configuration flags allow. Configure runs an optional callback and builds the builder once. Run
 * configures on demand and hands control to the caller's delegate only when the ASP environment is
 * complete.
 */
using System;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using Vallalia.Core.UI.Builders;
using Vallalia.Environments.Builders;

namespace Vallalia.Environments.Builders.Online;

public sealed class VallaliaOnlineApplication : VallaliaApplicationBase<VallaliaOnlineApplication, IVallaliaOnlineApplicationBuilder, IVallaliaOnlineApplicationBuilderContext>
{
    private readonly IVallaliaOnlineApplicationBuilderContext _context;
    private bool _isConfigured = false;

    public VallaliaOnlineApplication(IVallaliaOnlineApplicationBuilder builder, IVallaliaOnlineApplicationBuilderContext context)
        : base(builder)
    {
        _context = context ?? throw new ArgumentNullException(nameof(context));
    }


    /// <summary>
    /// Uses a new VallaliaOnlineBuilderConfiguration when none is passed. The context keeps the
    /// AspEnvironment.Current instance taken here, and Run later reads its IsComplete.
    /// </summary>
    public static VallaliaOnlineApplication InitializeApplication(string[] args, IVallaliaOnlineBuilderConfiguration? configuration = null)
    {
        configuration ??= new VallaliaOnlineBuilderConfiguration();

        var context = new VallaliaOnlineApplicationBuilderContext(configuration, Web.AspEnvironment.Current);
        var builder = new VallaliaOnlineApplicationBuilder(configuration, context);

        builder.ConfigureDpiAwareness(configuration.ProcessDpiAwareness);

        if (!configuration.IgnoreUiConfigurations && !configuration.IgnoreWinFormsConfiguration)
        {
            // WindowsForms Framework configurieren
            builder.ConfigureWinForms();

            // The WinForms system exception dialog is registered only when CoreUi is skipped and
            // no custom exception dialog is set. With CoreUi on, the CoreUi fallback below is used
            // instead.
            if (configuration.ConfigureDefaultExceptionDialog == null && configuration.IgnoreCoreUiConfiguration)
                // Exception Dialog des WinForm-Frameworks registrieren
                builder.RegisterSystemExceptionDialog();

            // Both UI paths register the same MessageBox dialogs: this block covers WinForms
            // without CoreUi, and the CoreUi block covers the rest. For example, with both
            // frameworks enabled, only the CoreUi block registers them.
            if (configuration.IgnoreCoreUiConfiguration)
            {
                // WinForms Dialogkonfiguration
                VallaliaEnvironment.RegisterNotAuthenticatedDialog(message => MessageBox.Show(message, "Anmeldung", MessageBoxButtons.OK, MessageBoxIcon.Warning));
                VallaliaEnvironment.RegisterNotAutorisedDialog(message => MessageBox.Show(message, "Rechteprüfung", MessageBoxButtons.OK, MessageBoxIcon.Warning));
                VallaliaEnvironment.RegisterNotLicensedDialog(message => MessageBox.Show(message, "Lizenzprüfung", MessageBoxButtons.OK, MessageBoxIcon.Warning));
            }
        }
        if (!configuration.IgnoreUiConfigurations && !configuration.IgnoreCoreUiConfiguration)
        {
            // CoreUi Framework konfigurieren
            builder.ConfigureCoreUi(configuration.CoreUiBuilderContext);

            // Default Exception Dialog des CoreUi-Frameworks registrieren
            if (configuration.ConfigureDefaultExceptionDialog == null)
                builder.ConfigureDefaultExceptionDialog(CoreUiBuilder.GetFallbackExceptionDialogAction());

            // Dialogkonfiguration
            VallaliaEnvironment.RegisterNotAuthenticatedDialog(message => MessageBox.Show(message, "Anmeldung", MessageBoxButtons.OK, MessageBoxIcon.Warning));
            VallaliaEnvironment.RegisterNotAutorisedDialog(message => MessageBox.Show(message, "Rechteprüfung", MessageBoxButtons.OK, MessageBoxIcon.Warning));
            VallaliaEnvironment.RegisterNotLicensedDialog(message => MessageBox.Show(message, "Lizenzprüfung", MessageBoxButtons.OK, MessageBoxIcon.Warning));
        }

        // Konfiguration Dialoglogik
        if (!configuration.IgnoreUiConfigurations)
        {
            // Custom dialog callbacks are registered after the built-in MessageBox ones. This also
            // happens when both frameworks are ignored, as long as IgnoreUiConfigurations is
            // false.
            if (configuration.ConfigureDefaultNotAuthenticatedDialog != null)
                VallaliaEnvironment.RegisterNotAuthenticatedDialog(configuration.ConfigureDefaultNotAuthenticatedDialog);

            if (configuration.ConfigureDefaultNotAutorisedDialog != null)
                VallaliaEnvironment.RegisterNotAutorisedDialog(configuration.ConfigureDefaultNotAutorisedDialog);

            if (configuration.ConfigureDefaultNotLicensedDialog != null)
                VallaliaEnvironment.RegisterNotLicensedDialog(configuration.ConfigureDefaultNotLicensedDialog);
        }

        // Online-DataFactory registrieren
        if (!configuration.IgnoreDataFactoryConfiguration)
            builder.ConfigureOnlineDataFactory(context);

        // InitializeAppDefaults receives the raw args here. The builder is not built yet; that
        // happens in Configure.
        var app = new VallaliaOnlineApplication(builder, context);
        app.InitializeAppDefaults(context, args);

        return app;
    }

    public override VallaliaOnlineApplication Configure(Action<IVallaliaOnlineApplicationBuilder, IVallaliaOnlineApplicationBuilderContext>? actionConfig)
    {
        // _isConfigured is set before the callback runs, so a second call throws even when the
        // first callback or Build threw.
        if (_isConfigured)
            throw new InvalidOperationException("VallaliaOnlineApplication.Configure darf nur einmal aufgerufen werden.");

        _isConfigured = true;

        actionConfig?.Invoke(Builder, _context);

        Builder.Build();

        return this;
    }


    public override int Run(Func<IVallaliaEnvironment, IServiceProvider, int> funcRun)
    {
        if (funcRun == null)
            throw new ArgumentNullException(nameof(funcRun));

        // Calling Run without Configure builds with no extra callback. The service provider is
        // read only after that.
        if (!_isConfigured)
            Configure(null);

        var serviceProvider = VallaliaEnvironment.Instance.ServiceProvider;

        // With an incomplete ASP environment, the error is logged and the not-authenticated dialog
        // is shown unless UI setup is ignored. Run then returns 10 without calling funcRun.
        if (!_context.AspEnvironment.IsComplete)
        {
            VallaliaEnvironment.CreateLogger<VallaliaOnlineApplication>().LogError("Anmeldung nicht erfolgreich");

            if (!_context.BuilderConfiguration.IgnoreUiConfigurations)
                VallaliaEnvironment.ShowRegisteredNotAuthenticatedDialog();

            return 10;
        }


        return funcRun(VallaliaEnvironment.Instance, serviceProvider);
    }
}
