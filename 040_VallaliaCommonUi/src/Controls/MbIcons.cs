/*
 * Icon choices for a message box. None is 4, not 0, so the default value of the enum is Info.
 */
namespace Vallalia.Common.Ui.Controls
{
    public enum MbIcons
    {
        Info = 0,
        Warning = 1,
        Error = 2,
        Question = 3,
        None = 4
    }
}
