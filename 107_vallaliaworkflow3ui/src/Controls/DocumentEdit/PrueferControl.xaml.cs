using System.Windows.Controls;


namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
  /// <summary>
  /// Interaction logic for PrueferControl.xaml
  /// </summary>
  sealed partial class PrueferControl
  {
    /// <summary>
    /// All content and bindings live in the XAML; no logic here.
    /// </summary>
    public PrueferControl()
    {
      InitializeComponent();
    }
  }
}
