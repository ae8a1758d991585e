/*
 * A combo box listing the static brushes of Brushes, sorted by GermanColorName and deduplicated,
 * with Main.VallaliaStaticRed placed first. The list lives in _itemsSource, an
 * ObservableCollection that is also the ItemsSource, so colors appended by AddColor show up in the
 * drop-down. IsCompact switches the item template and items panel between the Normal and Compact
 * resources.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Vallalia.Common.Ui.Converters;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.Ui.Colors;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Interaktionslogik für ColorComboBox.xaml
    /// </summary>
    public sealed partial class ColorComboBox
    {
        public static readonly DependencyProperty IsCompactProperty =
            DependencyProperty.Register(nameof(IsCompact), typeof(bool), typeof(ColorComboBox), new PropertyMetadata(false, OnIsCompactChanging));

        private static void OnIsCompactChanging(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ColorComboBox c)) return;
            // Templates are looked up by key in the control's own Resources; the as casts give
            // null when a resource has another type.
            c.ItemTemplate = c.IsCompact ? c.Resources["CompactColor"] as DataTemplate : c.Resources["NormalColor"] as DataTemplate;
            c.ItemsPanel = c.IsCompact ? c.Resources["CompactPanel"] as ItemsPanelTemplate : c.Resources["NormalPanel"] as ItemsPanelTemplate;
        }

        public bool IsCompact
        {
            get => (bool) GetValue(IsCompactProperty);
            set => SetValue(IsCompactProperty, value);
        }

        public static readonly DependencyProperty CompactPanelWidthProperty = DependencyProperty.Register(
            nameof(CompactPanelWidth), typeof(double), typeof(ColorComboBox), new PropertyMetadata(150d));

        public double CompactPanelWidth
        {
            get => (double) GetValue(CompactPanelWidthProperty);
            set => SetValue(CompactPanelWidthProperty, value);
        }
        

        public ColorComboBox()
        {
            InitializeComponent();
            // Distinct uses GermanColorNameConverter as the equality comparer and keeps the first
            // of each equal group in sorted order.
            _itemsSource = new ObservableCollection<Brush>(typeof(Brushes).StaticProperties<Brush>().Select(kv => kv.Value).OrderBy(b=>b.GermanColorName()).Distinct(new GermanColorNameConverter()).ToList());
            // Inserted after sorting, so it stays at index 0 regardless of its name.
            _itemsSource.Insert(0, Main.VallaliaStaticRed);
            ItemsSource = _itemsSource;
            // The IsCompact callback fires only on change, so the Normal pair matching its default
            // false is set here.
            ItemTemplate = Resources["NormalColor"] as DataTemplate;
            ItemsPanel = Resources["NormalPanel"] as ItemsPanelTemplate;
        }

        public void AddColor(Brush color)
        {
            _itemsSource.Add(color);
        }

        private ObservableCollection<Brush> _itemsSource;
    }
}
