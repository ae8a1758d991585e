namespace Vallalia.Environments.Builders;

/// <summary>
/// How the process tells Windows it handles screen scaling (the values of SetProcessDpiAwareness).
/// </summary>
public enum ProcessDpiAwareness
{
    Unaware = 0,
    SystemAware = 1,
    PerMonitorAware = 2
}
