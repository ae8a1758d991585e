using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// A templated auto-completion field whose text input is the template part "PART_TextBox".
    /// Focus handling looks through it to that text box.
    /// </summary>
    public class AutoCompleteTextbox : Control
    {
        public TextBox TextBox { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            TextBox = GetTemplateChild("PART_TextBox") as TextBox;
        }
    }
}
