/*
 * Subclasses the TXTextControl ButtonBar as a code-only component hidden from the toolbox, and
 * exposes its IsDisposed state through ITxButtonBar.
 */
namespace Vallalia.Kanzlei.Text.Tx20
{
    using System.ComponentModel;

    [Description("Die ButtonBar für das TextControl")]
    [DesignerCategory("code")]
    [ToolboxItem(false)]
    internal class InternalButtonBar : TXTextControl.ButtonBar, ITxButtonBar
    {
        public InternalButtonBar ( )
        {
        }



        bool ITxButtonBar.IsDisposed => base.IsDisposed;
    }
}
