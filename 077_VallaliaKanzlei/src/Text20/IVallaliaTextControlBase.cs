/*
 * Defines the common surface of text-control wrappers: the underlying server control, plain text,
 * text fields, the selection, and clearing the undo history.
 */
using System.Collections.Generic;

using Vallalia.Kanzlei.Text;

namespace Vallalia.Kanzlei.Text20
{
    public interface IVallaliaTextControlBase
    {
        ITxServerTextControl InternalControl { get; }
        string Text { get; set; }
        TxTextFieldCollection20 TextFields { get; }
        IEnumerable<TxTextField20> ExtendedTextFields { get; }
        TxSelection20 Selection { get; }

        void ClearUndo();
    }
}
