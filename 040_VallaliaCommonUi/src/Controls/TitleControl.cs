/*
 * Holds the bindable settings and click events for a title bar, leaving the visual parts to XAML
 * or a subclass. The protected OnMinimizeClick, OnMaximizeClick, OnRestoreClick and OnCloseClick
 * handlers re-raise the matching public events with the original sender, so the owner decides what
 * each button does. Changes to IconChar or IconForeground run IconChanged, which colours the
 * TextBlock returned by the overridable IconCharacterDings. CanMaximize and CanRestore default to
 * true and bind two-way unless a binding says otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Controls
{
    public class TitleControl : UserControl
    {
        /// <summary>
        /// Both flags default to true and bind two-way by default, so a binding writes changes back
        /// to its source without an explicit Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty CanMaximizeProperty =
            DependencyProperty.Register("CanMaximize", typeof(bool), typeof (TitleControl), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty CanRestoreProperty =
            DependencyProperty.Register("CanRestore", typeof (bool), typeof (TitleControl), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// IconChar and IconForeground share the IconChanged callback; IconBackground, IconAltFont
        /// and IconRadius have no callback and only store values for bindings to read.
        /// </summary>
        public static readonly DependencyProperty IconCharProperty =
            DependencyProperty.Register("IconChar", typeof(string), typeof(TitleControl), new PropertyMetadata(null, IconChanged));

        public static readonly DependencyProperty IconBackgroundProperty =
            DependencyProperty.Register("IconBackground", typeof(Brush), typeof(TitleControl), new PropertyMetadata(Brushes.Transparent));

        public static readonly DependencyProperty IconForegroundProperty =
            DependencyProperty.Register("IconForeground", typeof(Brush), typeof(TitleControl), new PropertyMetadata(null, IconChanged));

        public static readonly DependencyProperty IconAltFontProperty =
           DependencyProperty.Register("IconAltFont", typeof(bool), typeof(TitleControl), new PropertyMetadata(false));

        public static readonly DependencyProperty IconRadiusProperty =
            DependencyProperty.Register("IconRadius", typeof(CornerRadius), typeof(TitleControl), new PropertyMetadata(default(CornerRadius)));

        /// <summary>
        /// Typed as object with a default of default(UIElement), which is null, so any content or
        /// none is accepted.
        /// </summary>
        public static readonly DependencyProperty CustomHeaderProperty = DependencyProperty.Register("CustomHeader", typeof(object), typeof(TitleControl), new PropertyMetadata(default(UIElement)));

        public static readonly DependencyProperty CustomHeaderContextProperty = DependencyProperty.Register("CustomHeaderContext", typeof(object), typeof(TitleControl), new PropertyMetadata(null));


        /// <summary>
        /// Recolours the icon TextBlock whenever IconChar or IconForeground changes, and does
        /// nothing while IconCharacterDings is null, as it is in the base class. A null or unset
        /// foreground falls back to a dynamic resource reference, so the icon follows
        /// VallaliaSelForegroundBrush when resources are swapped; an explicit brush is set as a
        /// local value and replaces that reference.
        /// </summary>
        private static void IconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TitleControl control) || control.IconCharacterDings == null) return;
            if (control.IconForeground == null || Equals(control.IconForeground, DependencyProperty.UnsetValue))
            {
                control.IconCharacterDings.SetResourceReference(ForegroundProperty, "VallaliaSelForegroundBrush");
            }
            else
            {
                control.IconCharacterDings.SetValue(ForegroundProperty, control.IconForeground);
            }
        }

        /// <summary>
        /// Visible is set as a local value, which takes precedence over a Visibility setter in a
        /// style.
        /// </summary>
        public TitleControl()
        {
            Visibility = Visibility.Visible;
        }

        public bool CanMaximize
        {
            get { return (bool) GetValue(CanMaximizeProperty); }
            set { SetValue(CanMaximizeProperty, value);}
        }

        public bool CanRestore
        {
            get { return (bool)GetValue(CanRestoreProperty); }
            set { SetValue(CanRestoreProperty, value); }
        }

        public string IconChar
        {
            get { return (string)GetValue(IconCharProperty); }
            set { SetValue(IconCharProperty, value); }
        }

        public Brush IconBackground
        {
            get { return (Brush)GetValue(IconBackgroundProperty); }
            set { SetValue(IconBackgroundProperty, value); }
        }

        public Brush IconForeground
        {
            get { return (Brush)GetValue(IconForegroundProperty); }
            set { SetValue(IconForegroundProperty, value); }
        }

        public bool IconAltFont
        {
            get { return (bool)GetValue(IconAltFontProperty); }
            set { SetValue(IconAltFontProperty, value); }
        }

        public CornerRadius IconRadius
        {
            get { return (CornerRadius)GetValue(IconRadiusProperty); }
            set { SetValue(IconRadiusProperty, value); }
        }

        /// <summary>
        /// Each of the four forwarders passes sender and args through unchanged; with no subscriber
        /// the ?. call does nothing.
        /// </summary>
        protected void OnMinimizeClick(object sender, RoutedEventArgs e)
        {
            MinimizeClick?.Invoke(sender,e);
        }

        protected void OnMaximizeClick(object sender, RoutedEventArgs e)
        {
            MaximizeClick?.Invoke(sender, e);
        }

        protected void OnRestoreClick(object sender, RoutedEventArgs e)
        {
            RestoreClick?.Invoke(sender, e);
        }

        protected void OnCloseClick(object sender, RoutedEventArgs e)
        {
            CloseClick?.Invoke(sender, e);
        }

        /// <summary>
        /// The base returns null, which turns IconChanged into a no-op; a subclass overrides it to
        /// expose the TextBlock that shows IconChar.
        /// </summary>
        protected virtual TextBlock IconCharacterDings => null;

        public object CustomHeader
        {
            get => GetValue(CustomHeaderProperty);
            set => SetValue(CustomHeaderProperty, value);
        }

        public object CustomHeaderContext
        {
            get => GetValue(CustomHeaderContextProperty);
            set => SetValue(CustomHeaderContextProperty, value);
        }

        #region Events

        /// <summary>
        /// These events are raised only through the protected On...Click forwarders above.
        /// </summary>
        public event RoutedEventHandler MinimizeClick;
        public event RoutedEventHandler MaximizeClick;
        public event RoutedEventHandler RestoreClick;
        public event RoutedEventHandler CloseClick;


        #endregion
    }
}
