/*
 * A modal color-picker dialog in which the caller seeds Value, and that setter also writes the
 * ColorValue dependency property. OK, Enter or a double-click in the picker control stores the
 * chosen color in the private field, sets DialogResult to true and closes the window. Cancel or
 * Escape closes it with false. The static ShowDialog wraps this sequence and returns null unless
 * the user confirmed.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Common.Ui.Controls;

namespace Vallalia.Common.Ui.Dialogs
{
  public sealed partial class ColorPickerDialog : WindowBaseExt
  {
    public static readonly DependencyProperty ColorValueProperty = 
      DependencyProperty.Register("ColorValue", typeof(Color), typeof(ColorPickerDialog), new PropertyMetadata(default(Color)));

    /// <summary>
    /// Only the Value setter or a confirmation writes this field, so edits to ColorValue alone
    /// never reach Value.
    /// </summary>
    private Color _value;
    public Color Value
    {
      get => _value;
      set
      {
        _value = value;
        SetValue(ColorValueProperty, value);
      }
    }

    public ColorPickerDialog()
    {
      InitializeComponent();

      Title = "Farbe wählen";
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
      _value = ColorValue;

      DialogResult = true;
      Close();
    }

    public Color ColorValue
    {
      get => (Color) GetValue(ColorValueProperty);
      set => SetValue(ColorValueProperty, value);
    }

    private void ColorPickerDialog_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Escape:
          e.Handled = true;

          DialogResult = false;
          Close();

          break;
        case Key.Enter:
          e.Handled = true;

          _value = ColorValue;

          DialogResult = true;
          Close();

          break;
      }
    }

    private void ColorPickerControl_OnColorEvent(object sender, ColorEventArgs e)
    {
      // A single click returns early; a double-click confirms with the event's color rather than
      // ColorValue.
      if(e.ClickCount != 2)
        return;

      this._value = e.Color;

      DialogResult = true;
      Close();

      e.Cancel = true;
    }

    public static Color? ShowDialog(Window owner, Color defaultValue)
    {
      var dialog = new ColorPickerDialog { Owner = owner, Value = defaultValue };

      var result = dialog.ShowDialog();

      // Both false and null, as when the window is closed without setting DialogResult, yield
      // null.
      if (result != true)
        return null;

      return dialog.Value;
    }
  }
}
