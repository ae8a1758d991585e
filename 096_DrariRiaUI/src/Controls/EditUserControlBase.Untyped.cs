using System.Windows;
using System.Windows.Controls;

namespace DrariRia.UI.Controls {
    /// <summary>
    /// Die gemeinsame Basis der Bearbeitungssteuerelemente (<see cref="EditUserControlBase{T}"/>): die Anzahl der
    /// Prüffehler des bearbeiteten Objekts, an die die Fehleranzeige (<see cref="ValidationErrorControl"/>) gebunden wird.
    /// </summary>
    public abstract class EditUserControlBase : UserControl {
        public static readonly DependencyProperty ValidationErrorsCountProperty = DependencyProperty.Register(
            nameof(ValidationErrorsCount), typeof(int), typeof(EditUserControlBase), new PropertyMetadata(0));

        public int ValidationErrorsCount {
            get => (int) GetValue(ValidationErrorsCountProperty);
            set => SetValue(ValidationErrorsCountProperty, value);
        }
    }
}
