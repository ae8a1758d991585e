using System.Collections.Generic;

namespace Vallalia.Environments;

public interface ISupportProvider
{
    SupportMode Mode { get; }

    /// <summary>
    /// Switches the hotline mode on when the password is accepted.
    /// </summary>
    bool Activate(string password);

    /// <summary>
    /// Puts the provider into the waiting state of a support session.
    /// </summary>
    void ActivateSupportMode();

    void Deactivate();

    /// <summary>
    /// The log files the running application writes.
    /// </summary>
    IEnumerable<string> GetLogFilePaths();
}
