/*
 * Code-behind for a WindowBaseExt dialog whose constructor only loads the generated XAML layout
 * and adds no logic of its own.
 */
using Vallalia.Common.Ui;

namespace Vallalia.Fibu.Payments.UI.Views
{
    /// <summary>
    /// Interaktionslogik für OposManuelleVerrechnungDialog.xaml
    /// </summary>
    internal partial class OposManuelleVerrechnungDialog : WindowBaseExt
    {
        public OposManuelleVerrechnungDialog()
        {
            InitializeComponent();
        }
    }
}
