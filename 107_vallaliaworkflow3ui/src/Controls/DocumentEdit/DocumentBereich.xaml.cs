/*
 * Keeps an item of the list box in view: after every selection change, and whenever the list
 * becomes visible, it scrolls to the selected item or, with nothing selected, to the first item.
 */
using System.Windows;
using System.Windows.Controls;

namespace vallalia.workflow3.ui.Controls.DocumentEdit
{
  sealed partial class DocumentBereich
  {
    public DocumentBereich()
    {
      InitializeComponent();
    }

    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (ListBox.SelectedItem != null)
      {
        ListBox.ScrollIntoView(ListBox.SelectedItem);
      }
      else if (ListBox.Items.Count > 0)
      {
        ListBox.ScrollIntoView(ListBox.Items[0]);
      }
    }

    private void ListBox_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // The handler also runs when the list is hidden; that case returns early, so only showing
      // the list scrolls.
      if(!ListBox.IsVisible) return;
      if (ListBox.SelectedItem != null)
      {
        ListBox.ScrollIntoView(ListBox.SelectedItem);
      }
      else if (ListBox.Items.Count > 0)
      {
        ListBox.ScrollIntoView(ListBox.Items[0]);
      }
    }
  }
}
