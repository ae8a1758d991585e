/*
 * Enumerates notification kinds with explicit values, from Custom 0 through AccessDenied 7.
 */
namespace Vallalia.Core.UI.Dialogs.Enums
{
    public enum VallaliaNotificationType
    {
        Custom = 0,
        Info = 1,
        Error = 2,
        Warning = 3,
        Lock= 4,
        Success = 5,
        EmptyState = 6,
        AccessDenied = 7
    }
}
