using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Vallalia.Environments;

/// <summary>
/// Holds the support mode of the running application and tells the dispatcher of each change.
/// A hotline password is accepted only by the check the application hands in; without one,
/// activation is refused.
/// </summary>
public sealed class SupportProvider : ISupportProvider
{
    private readonly IApplicationEventDispatcher _dispatcher;
    private readonly Func<string, bool> _passwordCheck;

    public SupportProvider(IApplicationEventDispatcher dispatcher, Func<string, bool> passwordCheck = null)
    {
        _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        _passwordCheck = passwordCheck;
    }

    public SupportMode Mode { get; private set; }

    public bool Activate(string password)
    {
        if (_passwordCheck == null || string.IsNullOrEmpty(password) || !_passwordCheck(password))
            return false;

        SetMode(SupportMode.Hotline);
        return true;
    }

    public void ActivateSupportMode() => SetMode(SupportMode.SupportWaiting);

    public void Deactivate() => SetMode(SupportMode.Inactive);

    public IEnumerable<string> GetLogFilePaths()
    {
        // The files of the file-based trace listeners, as far as they exist.
        return Trace.Listeners.OfType<TextWriterTraceListener>()
            .Select(x => (x.Writer as StreamWriter)?.BaseStream as FileStream)
            .Where(x => x != null)
            .Select(x => x.Name)
            .Where(File.Exists)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    private void SetMode(SupportMode mode)
    {
        if (Mode == mode) return;
        var previous = Mode;
        Mode = mode;
        _dispatcher.Dispatch(new SupportModeChangedApplicationEvent(previous, mode));
    }
}
