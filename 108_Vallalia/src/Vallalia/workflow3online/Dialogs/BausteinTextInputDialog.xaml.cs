using System.Windows;

namespace vallalia.workflow3online.Dialogs
{
    /// <summary>
    /// Asks for the text of a text block (DataModel.FreeTextDialog): a label, one text box, OK and Cancel.
    /// </summary>
    internal sealed partial class BausteinTextInputDialog
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(string), typeof(BausteinTextInputDialog), new PropertyMetadata(null));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(BausteinTextInputDialog), new PropertyMetadata(null));

        public BausteinTextInputDialog(string title, string label, string text)
        {
            InitializeComponent();
            Title = title;
            Label = label;
            Text = text;
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
