using System.Windows.Controls;

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
    /// <summary>
    ///     Interaktionslogik für ActionsControl.xaml
    /// </summary>
    internal sealed partial class ActionsControl
    {
        /// <summary>
        ///     Erstellt ein neues ActionsControl
        /// </summary>
        public ActionsControl()
        {
            // All behaviour of ActionsControl is defined in its XAML.
            InitializeComponent();
        }
    }
}
