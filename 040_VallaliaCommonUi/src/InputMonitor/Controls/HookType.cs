/*
 * Scope of an input hook, either Application or Global. Application is 0 and therefore the
 * default.
 */
namespace Vallalia.Common.Ui.InputMonitor.Controls
{
    public enum HookType
    {
        Application,
        Global
    }
}
