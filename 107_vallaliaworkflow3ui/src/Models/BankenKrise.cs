/*
 * Extension method that is true when the string is null, empty or only whitespace.
 */
namespace vallalia.workflow3.ui.Models
{
    internal static class BankenKrise
    {
        internal static bool IsNich(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }
    }
}
