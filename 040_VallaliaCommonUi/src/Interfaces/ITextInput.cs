/*
 * Abstraction over a text input control. It covers text, tab order, wrapping, caret position, two
 * validity flags, and enabled and read-only state. Focus returns a bool.
 */
using System.Windows;

namespace Vallalia.Common.Ui.Interfaces
{
    public interface ITextInput
    {
        object Tag { get; }
        string Text { get; set; }
        int TabIndex { get; set; }
        TextWrapping TextWrapping { get; set; }
        int SelectionStart { get; set; }
        bool IsValueValid { get; set; }
        bool IsInvalid { get; set; }
        bool IsEnabled { get; set; }
        bool IsReadOnly { get; set; }

        bool Focus();
    }
}
