/*
 * Code-behind for a WindowBaseExt window that loads its XAML layout in the constructor and again
 * through the InitializeComponentInner override; its message box opened and closed handlers have
 * empty bodies.
 */
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Fibu.Payments.UI.Helpers.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaction logic for OposBelegWindow.xaml
    /// </summary>
    internal partial class OposBelegWindow : WindowBaseExt
    {
        public OposBelegWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Override of the base class hook; whenever that hook is invoked it reruns the generated
        /// XAML loader.
        /// </summary>
        protected override void InitializeComponentInner()
        {
            InitializeComponent();
        }

        private void MessageBox_OnMessageBoxOpened(object sender, MessageBoxEventArgs args)
        {
        }

        private void MessageBox_OnMessageBoxClosed(object sender, MessageBoxEventArgs args)
        {
        }
    }
}
