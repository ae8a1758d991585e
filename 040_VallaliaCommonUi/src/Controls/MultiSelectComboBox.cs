using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Combo box whose entries (IMultiSelectionItem) are ticked and unticked one by one: choosing
    /// an entry toggles its IsSelected instead of replacing a single selection.
    /// Written from its caller (090 TransferMainWindow.xaml, the two filter
    /// combos); the first commit does not contain it.
    /// </summary>
    public class MultiSelectComboBox : ComboBoxExt
    {
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem is IMultiSelectionItem item)
            {
                item.IsSelected = !item.IsSelected;
                // No single selection stays behind, so the same entry can be toggled again.
                SelectedItem = null;
            }
        }
    }
}
