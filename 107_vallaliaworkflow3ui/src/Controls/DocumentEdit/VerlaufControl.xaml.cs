/*
 * History section with an IsExpanded flag. The last column of its grid is sized to whatever width
 * is left after a fixed 210 units are subtracted.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
  /// <summary>
  /// Interaktionslogik für VerlaufControl.xaml
  /// </summary>
  sealed partial class VerlaufControl
  {
    public VerlaufControl()
    {
      InitializeComponent();
    }

    public bool IsExpanded
    {
      get => (bool)GetValue(IsExpandedProperty);
      set => SetValue(IsExpandedProperty, value);
    }

    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
      "IsExpanded", typeof(bool), typeof(VerlaufControl), new PropertyMetadata(default(bool)));

    /// <summary>
    /// After a binding update, the last column is set to 0 and layout is run, so the new width is
    /// computed from a layout in which that column takes no space. Example: an ActualWidth of 500
    /// gives 500 - 112 - 90 - 8 = 290.
    /// </summary>
    void VerlaufGridOnTargetUpdated(object sender, DataTransferEventArgs e)
    {
      VerlaufGrid.Columns.Last().Width = 0;
      VerlaufGrid.UpdateLayout();
      VerlaufGrid.Columns.Last().Width = VerlaufGrid.ActualWidth - 112 - 90 - 8;
    }

    void VerlaufGridOnSizeChanged(object sender, SizeChangedEventArgs e)
    {
      VerlaufGrid.Columns.Last().Width = VerlaufGrid.ActualWidth - 112 - 90 - 8;
    }
  }
}
