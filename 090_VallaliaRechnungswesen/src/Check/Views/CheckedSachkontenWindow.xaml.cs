/*
 * A WPF window that shows a Sachkonten check. The constructor makes a CheckedSachkontenModel its
 * DataContext, WindowLoaded starts the model's two asynchronous loads, and closing the window
 * disposes the model. In the XAML, an attached TagHeader property and a multi-value converter pair
 * a CheckedSachkontoWithProperties row with a CheckedSachkontoPropertyTypes key to read that
 * property's value for a cell. Pressing Escape closes the window unless a child control has
 * already handled the key.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;

namespace Vallalia.Rechnungswesen.Check.Views
{
    internal static class CheckedSachkontenWindowAttachedProperties
    {
        /// <summary>
        /// Declared as an Object but registered with the property type
        /// nullable CheckedSachkontoPropertyTypes, so only values of that enum or null can be set.
        /// </summary>
        public static readonly DependencyProperty TagHeaderProperty =
            DependencyProperty.RegisterAttached("TagHeader", typeof(CheckedSachkontoPropertyTypes?), typeof(CheckedSachkontenWindowAttachedProperties), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Returns the stored value boxed as Object, or null when nothing was set.
        /// </summary>
        public static Object GetTagHeader(DependencyObject dependencyObject)
        {
            return dependencyObject.GetValue(TagHeaderProperty);
        }

        public static void SetTagHeader(DependencyObject dependencyObject, Object value)
        {
            dependencyObject.SetValue(TagHeaderProperty, value);
        }
    }

    /// <summary>
    /// Interaktionslogik für CheckedSachkontenWindow.xaml
    /// </summary>
    internal partial class CheckedSachkontenWindow : Vallalia.Common.Ui.WindowBaseExt
    {
        internal CheckedSachkontenWindow(CheckedSachkonten checkedSachkontenPseudo, Action kontenChanged)
        {
            InitializeComponent();

            // Model reads DataContext with "as", so replacing DataContext with another type makes
            // Model null and silently skips both the loads and Dispose.
            DataContext = new ViewModels.CheckedSachkontenModel(this, checkedSachkontenPseudo, kontenChanged);
        }

        protected ViewModels.CheckedSachkontenModel Model { get { return DataContext as ViewModels.CheckedSachkontenModel; } }


        protected override void WindowLoaded()
        {
            base.WindowLoaded();

            // A model that is already disposed starts no loads; Kontenplaene are requested before
            // the checked Sachkonten.
            if ((Model != null) && (!Model.IsDisposed))
            {
                Model.LoadAsyncKontenplaene();

                Model.LoadAsyncCheckedSachkonten();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Called after base.OnClosed, so the model is released once the window has closed.
            if (Model != null)
                Model.Dispose();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Only keys that no earlier handler marked as handled are considered, so a control
            // that consumes Escape keeps the window open.
            if (!e.Handled)
            {
                if (e.Key == Key.Escape)
                {
                    Close();

                    e.Handled = true;
                }
            }
        }
    }


    /// <summary>
    /// Deriving from MarkupExtension lets XAML use it inline as a converter; ProvideValue returns
    /// one shared instance.
    /// </summary>
    internal class CheckedSachkontenGetPropertyConverter : MarkupExtension, IMultiValueConverter
    {
        private static CheckedSachkontenGetPropertyConverter _converter;
        

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects exactly two values, the row and the property-type key; any other count, or a
            // null array, gives null.
            if ((values == null) || (values.Length != 2))
                return null;
            
            var checkedSachkonto = values[0] as ViewModels.CheckedSachkontoWithProperties;
            
            if(checkedSachkonto!= null)
            {
                var value = values[1];

                // A boxed enum value matches here; null or a value of another type falls through
                // and returns null.
                if (value is CheckedSachkontoPropertyTypes)
                {
                    var checkedSachkontoPropertyType = (CheckedSachkontoPropertyTypes) value;

                    return checkedSachkonto[checkedSachkontoPropertyType];
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion runs one way only; nothing is written back to the source values.
            return null;
        }

        public override Object ProvideValue(IServiceProvider serviceProvider)
        {
            // The shared instance is created on first use and only when the service provider
            // offers an IProvideValueTarget; otherwise null is provided.
            if (serviceProvider.GetService(typeof(IProvideValueTarget)) is IProvideValueTarget targets)
                return _converter ?? (_converter = new CheckedSachkontenGetPropertyConverter());

            return null;
        }
    }
}
