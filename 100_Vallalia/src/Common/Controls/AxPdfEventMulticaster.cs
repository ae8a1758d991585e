/*
 * Forwards each IPdfEvents7/IPdfEvents4 callback to the AxPdfViewer given at construction, which
 * raises the matching event with itself as sender and empty arguments.
 */
namespace Vallalia.Common.Controls
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM sees only the implemented event interfaces, with no generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal class AxPdfEventMulticaster : IPdfEvents7, IPdfEvents4
    {
        private AxPdfViewer parent;

        public AxPdfEventMulticaster(AxPdfViewer parent)
        {
            this.parent = parent;
        }

        public virtual void OnError()
        {
            EventArgs a = new EventArgs();
            parent.RaiseOnOnError(parent, a);
        }

        public virtual void OnMessage()
        {
            EventArgs a = new EventArgs();
            parent.RaiseOnOnMessage(parent, a);
        }
    }
}
