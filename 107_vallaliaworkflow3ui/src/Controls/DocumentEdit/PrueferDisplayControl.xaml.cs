using System.Windows.Controls;


namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
  /// <summary>
  /// Interaction logic for PrueferDisplayControl.xaml
  /// </summary>
  sealed partial class PrueferDisplayControl
  {
    /// <summary>
    /// Display panel; everything it shows is defined in the XAML.
    /// </summary>
    public PrueferDisplayControl()
    {
      InitializeComponent();
    }
  }
}
