/*
 * Code-behind for a user control whose constructor only builds the layout defined in the XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
  /// <summary>
  /// Interaction logic for SortSettingControl.xaml
  /// </summary>
  internal sealed partial class SortSettingControl : UserControl
  {
    public SortSettingControl()
    {
      InitializeComponent();
    }
  }
}
