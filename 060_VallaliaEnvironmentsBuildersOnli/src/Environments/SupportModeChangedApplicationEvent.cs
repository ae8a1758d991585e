namespace Vallalia.Environments;

/// <summary>
/// Sent by the support provider whenever its mode changes.
/// </summary>
public sealed class SupportModeChangedApplicationEvent : IApplicationEvent
{
    public SupportModeChangedApplicationEvent(SupportMode previousMode, SupportMode currentMode)
    {
        PreviousMode = previousMode;
        CurrentMode = currentMode;
    }

    public SupportMode PreviousMode { get; }

    public SupportMode CurrentMode { get; }
}
