/*
 * Code-behind for a window title bar that exposes its title as a two-way bindable property, hands
 * its logo, icon text block and button grid to callers and to the TitleControl base, and raises
 * OnLogoMouseDown when the logo is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Controls
{
    public sealed partial class WindowTitleControl : TitleControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title",
            typeof(string),
            typeof(WindowTitleControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public event MouseButtonEventHandler OnLogoMouseDown;

        public WindowTitleControl()
        {
            InitializeComponent();
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Control LogoControl => Logo;

        protected override TextBlock IconCharacterDings => IconCharImpl;
        public Grid TitleButtonPanel => TitleButtonStackPanel;

        /// <summary>
        /// Mouse.OverrideCursor sets the cursor for the whole application, so leaving the logo must
        /// reset it to null.
        /// </summary>
        private void Logo_OnMouseLeave(object sender, MouseEventArgs e) { Mouse.OverrideCursor = null; }

        private void Logo_OnMouseEnter(object sender, MouseEventArgs e) { Mouse.OverrideCursor = Cursors.Hand; }

        private void Logo_OnMouseDown(object sender, MouseButtonEventArgs e) { OnLogoMouseDown?.Invoke(sender, e); }
    }
}
