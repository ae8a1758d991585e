/*
 * Holds one object-valued DataContext dependency property, defaulting to null, on a Freezable
 * rather than a visual element, so the value can be set or bound through the WPF property system.
 */
using System.Windows;

namespace Vallalia.Fibu.Payments.UI.Helpers.Wpf {
    internal class DataContextBinder :
        Freezable {
        public static readonly DependencyProperty DataContextProperty =
          DependencyProperty.Register("DataContext", typeof(object), typeof(DataContextBinder), new PropertyMetadata(null));
        public object DataContext {
            get {
                return GetValue(DataContextProperty);
            }
            set {
                SetValue(DataContextProperty, value);
            }
        }

        /// <summary>
        /// Freezable subclasses must supply this factory; WPF calls it when cloning.
        /// </summary>
        protected override Freezable CreateInstanceCore() {
            return new DataContextBinder();
        }
    }
}
