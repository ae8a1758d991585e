using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


namespace Vallalia.Environments.Builders.Online;

/// <summary>
/// C# (Online) Applikations-Builder, wo er Applikationsbuilder konfiguriert
/// </summary>
public sealed class VallaliaOnlineApplicationBuilder : VallaliaApplicationBuilderBase<VallaliaOnlineApplicationBuilderContext, IVallaliaOnlineBuilderConfiguration>, IVallaliaOnlineApplicationBuilder
{
    private TraceListener _traceListener;

    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="VallaliaOnlineApplicationBuilder"/> mit der Konfiguration <paramref name="configuration"/>
    /// </summary>
    /// <param name="configuration">Konfiguration des Buildervorgangs</param>
    /// <param name="builderContext">Buildercontext-Instanz</param>
    public VallaliaOnlineApplicationBuilder(IVallaliaOnlineBuilderConfiguration configuration, VallaliaOnlineApplicationBuilderContext builderContext)
        : base(configuration, builderContext)
    {
    }

    /// <summary>
    /// Order: cached listener, then the configuration callback, then the log file default unless
    /// IgnoreDefaultTraceListener is set. The result is cached, so the callback runs at most until
    /// it returns a listener.
    /// </summary>
    protected override TraceListener? GetTraceListener()
    {
        if (_traceListener != null)
            return _traceListener;

        if (Configuration.ConfigureDefaultTraceListener != null)
            _traceListener = Configuration.ConfigureDefaultTraceListener.Invoke(BuilderContext);

        if (_traceListener != null)
            return _traceListener;


        if (Configuration.IgnoreDefaultTraceListener)
            return null;

        // Logs go to the user's roaming AppData under vallalia/logs/<ApplicationName>; 30 is
        // passed to LogFileTraceListener.
        _traceListener = new Diagnostics.LogFileTraceListener(
                                    Path.Combine(
                                              Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                              "vallalia",
                                              "logs",
                                              BuilderContext.ApplicationName
                                    ), 30);
        return _traceListener;
    }

}
