/*
 * Asks the user for one date under a given title and label, starting from the passed value or the
 * current time. OK, Cancel, Enter and Escape close the dialog with a true or false DialogResult,
 * and the caller reads Datum afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace vallalia.workflow3.ui.Dialogs
{
    /// <summary>
    ///     Interaction logic for SimpleDateInputDialog.xaml
    /// </summary>
    internal sealed partial class SimpleDateInputDialog
    {
        public static readonly DependencyProperty CanSaveProperty =
            DependencyProperty.Register(
                nameof(CanSave), typeof(bool), typeof(SimpleDateInputDialog), new PropertyMetadata(true));

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(
                nameof(Label), typeof(string), typeof(SimpleDateInputDialog), new PropertyMetadata(null));

        /// <summary>
        /// This default time is fixed when the static field is initialised. The constructor always
        /// overwrites it, so each dialog starts at its own opening time or the given value.
        /// </summary>
        public static readonly DependencyProperty DatumProperty =
            DependencyProperty.Register(
                nameof(Datum), typeof(DateTime?), typeof(SimpleDateInputDialog), new PropertyMetadata(DateTime.Now));

        public SimpleDateInputDialog(
            string title,
            string label,
            DateTime? value = null)
        {
            InitializeComponent();
            Title = title;
            Label = label;
            // A null argument starts the picker at the current time, not empty.
            Datum = value ?? DateTime.Now;
        }

        public bool CanSave
        {
            get => (bool)GetValue(CanSaveProperty);
            set => SetValue(CanSaveProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public DateTime? Datum
        {
            get => (DateTime?)GetValue(DatumProperty);
            set => SetValue(DatumProperty, value);
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Enter and Escape are handled before the DatePicker sees them; while the date text is
        /// being edited, Enter first lets the DatePicker take the typed date, then confirms.
        /// </summary>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return)
            {
                if (e.OriginalSource is System.Windows.Controls.Primitives.DatePickerTextBox)
                {
                    // Queued with BeginInvoke, so the OK call runs after the DatePicker text box
                    // has handled this Enter.
                    Dispatcher.BeginInvoke(new Action(() => Ok_Click(null, null)));
                    // The event is left unhandled so the key reaches the DatePicker.
                    base.OnPreviewKeyDown(e);
                    return;
                }

                // Enter from any other control confirms at once.
                e.Handled = true;
                Ok_Click(null, null);
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                Cancel_Click(null, null);
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }
    }
}
