/*
 * Hosts the mode buttons and logo handlers of the edit view. Each button sets the WorkflowMode
 * dependency property, which starts at Erfasst. The logo switches the cursor and forwards clicks
 * to the owning window.
 */
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Utils;
using Vallalia.Workflow;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    /// Interaction logic for EditModeControl.xaml
    /// </summary>
    internal sealed partial class EditModeControl : UserControl
    {
        #region Public Static Fields

        public static readonly DependencyProperty WorkflowModeProperty = DependencyProperty.Register("WorkflowMode",
                                                                                                      typeof (WorkflowMode),
                                                                                                      typeof (EditModeControl),
                                                                                                      new
                                                                                                          PropertyMetadata(
                                                                                                          WorkflowMode.Erfasst));
        #endregion
        #region Ctor

        public EditModeControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        public WorkflowMode WorkflowMode
        {
            get { return (WorkflowMode)GetValue(WorkflowModeProperty); }
            set { SetValue(WorkflowModeProperty, value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each button maps to one mode: OnErfassen to Erfasst, OnPruefen to Bearbeitet,
        /// OnWeitergeben to Fertig and OnArchiv to Archiv. The write is handed to Dispatch at
        /// Background priority instead of being made directly inside the click handler.
        /// </summary>
        private void OnErfassen(object sender, RoutedEventArgs e)
        {
            Dispatcher.Dispatch(() => WorkflowMode = WorkflowMode.Erfasst, DispatcherPriority.Background);
        }

        private void OnPruefen(object sender, RoutedEventArgs e)
        {
            Dispatcher.Dispatch(() => WorkflowMode = WorkflowMode.Bearbeitet, DispatcherPriority.Background);
        }

        private void OnWeitergeben(object sender, RoutedEventArgs e)
        {
            Dispatcher.Dispatch(() => WorkflowMode = WorkflowMode.Fertig, DispatcherPriority.Background);
        }

        private void OnArchiv(object sender, RoutedEventArgs e)
        {
            Dispatcher.Dispatch(() => WorkflowMode = WorkflowMode.Archiv, DispatcherPriority.Background);
        }

        private void Logo_OnMouseLeave(object sender, MouseEventArgs e)
        {
            // OverrideCursor is set for the whole application, so leaving the logo must clear
            // it again.
            Mouse.OverrideCursor = null;
        }

        private void Logo_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // This applies to the whole application until Logo_OnMouseLeave sets it back to null.
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void Logo_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // If the hosting window is not a WindowBase, the click has no effect.
            var window = Window.GetWindow(this) as WindowBase;
            window?.LogoOnMouseDown(this, e);
        }

        private void HorseOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Asks the operating system to open a fixed web address, and any exception it throws
            // is swallowed so the click cannot break the view.
            try
            {
                Process.Start("http://www.ferd-net.de/");
            }
            catch
            {
                // ignored
            }
        }

        #endregion
    }
}
