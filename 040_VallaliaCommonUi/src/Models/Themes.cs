using System.Collections.ObjectModel;

namespace Vallalia.Common.Ui.Models
{
    /// <summary>
    /// The themes a user can choose from. The options keep <see cref="Theme.Default"/> as the
    /// current theme, so it is the one theme offered.
    /// </summary>
    public static class Themes
    {
        public static ObservableCollection<Theme> ThemeColors { get; } = new ObservableCollection<Theme> { Theme.Default };
    }
}
