/*
 * Comment section with an IsExpanded flag. The last column of its grid is sized to whatever width
 * is left after a fixed 210 units are subtracted.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
  /// <summary>
  ///Interaktionslogik für KommentarControl.xaml
  /// </summary>
  sealed partial class KommentarControl
  {
    public KommentarControl()
    {
      InitializeComponent();
    }

    public bool IsExpanded
    {
      get => (bool)GetValue(IsExpandedProperty);
      set => SetValue(IsExpandedProperty, value);
    }

    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
      "IsExpanded", typeof(bool), typeof(KommentarControl), new PropertyMetadata(default(bool)));

    /// <summary>
    /// After a binding update, the last column is set to 0 and layout is run, so the new width is
    /// computed from a layout in which that column takes no space. Example: an ActualWidth of 600
    /// gives 600 - 112 - 90 - 8 = 390.
    /// </summary>
    void KommentarGridOnTargetUpdated(object sender, DataTransferEventArgs e)
    {
      KommentarGrid.Columns.Last().Width = 0;
      KommentarGrid.UpdateLayout();
      KommentarGrid.Columns.Last().Width = KommentarGrid.ActualWidth - 112 - 90 - 8;
    }

    void KommentarGridOnSizeChanged(object sender, SizeChangedEventArgs e)
    {
      KommentarGrid.Columns.Last().Width = KommentarGrid.ActualWidth - 112 - 90 - 8;
    }
  }
}
