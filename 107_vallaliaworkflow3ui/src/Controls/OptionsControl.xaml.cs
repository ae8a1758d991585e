using vallalia.workflow3.ui.ViewModels;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    /// Interaction logic for OptionsControl.xaml
    /// </summary>
    internal sealed partial class OptionsControl
    {
        /// <summary>
        /// Only loads the XAML layout, which declares the notification checkbox.
        /// </summary>
        public OptionsControl()
        {
            this.InitializeComponent();
        }
    }
}
