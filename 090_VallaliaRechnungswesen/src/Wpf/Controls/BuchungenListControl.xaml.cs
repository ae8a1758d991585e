using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Rechnungswesen.Wpf.ViewModels;

namespace Vallalia.Rechnungswesen.Wpf.Controls
{
    /// <summary>
    /// WPF list of postings (written from UStVASecond_ContainerWindow, its only caller): shows the rows
    /// of ItemsSource, and Selected/SelectionChanged carry the selected row to and from the host.
    /// </summary>
    public partial class BuchungenListControl : UserControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(BuchungenListControl),
            new FrameworkPropertyMetadata(null, (o, e) => ((BuchungenListControl)o).grid.ItemsSource = (IEnumerable)e.NewValue));

        public BuchungenListControl()
        {
            InitializeComponent();
        }

        /// <summary>Raised when the selected row changes, by the user or through Selected.</summary>
        public event EventHandler SelectionChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The selected row; setting it selects and scrolls to the row (null clears the selection).</summary>
        public BuchungenListBuchungModel Selected
        {
            get => this.grid.SelectedItem as BuchungenListBuchungModel;
            set
            {
                this.grid.SelectedItem = value;
                if (value != null)
                {
                    this.grid.ScrollIntoView(value);
                }
            }
        }

        private void grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The grid's routed event stops here; the host listens to this control's own event.
            e.Handled = true;
            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
