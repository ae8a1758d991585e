/*
 * Title bar control for dialogs built on TitleControl. It adds a Title string that binds two-way
 * by default and hands the base class the IconCharImpl text block defined in its XAML as its icon
 * element.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Interaction logic for DialogTitleControl.xaml
    /// </summary>
    public sealed partial class DialogTitleControl : TitleControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(DialogTitleControl), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public DialogTitleControl()
        {
            InitializeComponent();
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        protected override TextBlock IconCharacterDings => IconCharImpl;
    }
}
