/*
 * Adapts callbacks from the DF1Events interface into calls on an AxF1Book. For each callback,
 * AxF1BookEventMulticaster wraps the arguments in an event object, hands it to one of the parent's
 * Raise methods with the parent as sender, and then copies the object's fields back into any ref
 * parameters. The DF1Events_* classes below are those event objects; their fields are public and
 * writable, so a handler can change an argument such as a cancel flag or an edited string before
 * it goes back to the caller. Callbacks without ref parameters only notify, and the adapter keeps
 * no state besides its parent.
 */
using Vallalia.Interop.VCF150;
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM callers reach
    /// this type only through the interfaces it implements, here DF1Events.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal class AxF1BookEventMulticaster : DF1Events
    {
        /// <summary>
        /// Receives every forwarded event; it is assigned only in the constructor and dereferenced
        /// by each callback, so a null parent makes the first callback throw
        /// NullReferenceException.
        /// </summary>
        private AxF1Book parent;

        /// <summary>
        /// Binds the adapter to one control, which is then passed both as the target and as the
        /// sender on every event.
        /// </summary>
        public AxF1BookEventMulticaster(AxF1Book parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Ref parameters follow one pattern: build the event object from the incoming values,
        /// raise, then assign the object's field back, so the caller sees whatever the last handler
        /// left there. Here only action is written back, while nRow and nCol go in by value.
        /// </summary>
        public virtual void SafeODBCExecuteError(int nRow, int nCol, ref F1EventArg action)
        {
            DF1Events_SafeODBCExecuteErrorEvent eventitem = new DF1Events_SafeODBCExecuteErrorEvent(nRow, nCol, action);
            parent.RaiseOnSafeODBCExecuteError(parent, eventitem);
            action = eventitem.action;
        }
        /// <summary>
        /// Notification only: nRow and nCol go out in the event object and nothing is returned, so
        /// handler changes to its fields never reach the caller.
        /// </summary>
        public virtual void Click(int nRow, int nCol)
        {
            DF1Events_ClickEvent eventitem = new DF1Events_ClickEvent(nRow, nCol);
            parent.RaiseOnClickEvent(parent, eventitem);
        }
        public virtual void DblClick(int nRow, int nCol)
        {
            DF1Events_DblClickEvent eventitem = new DF1Events_DblClickEvent(nRow, nCol);
            parent.RaiseOnDblClick(parent, eventitem);
        }
        /// <summary>
        /// Callbacks that carry no data raise with a fresh System.EventArgs, so handlers get only
        /// the sender.
        /// </summary>
        public virtual void CancelEdit()
        {
            System.EventArgs eventitem = new System.EventArgs();
            parent.RaiseOnCancelEditEvent(parent, eventitem);
        }
        public virtual void SelChange()
        {
            System.EventArgs eventitem = new System.EventArgs();
            parent.RaiseOnSelChange(parent, eventitem);
        }
        /// <summary>
        /// Both editString and cancel round-trip; for example, if a handler sets the event's cancel
        /// field to 1, the caller receives cancel = 1 after this method returns. The write-back
        /// must come after the raise call, or handler changes would be lost.
        /// </summary>
        public virtual void StartEdit(ref string editString, ref short cancel)
        {
            DF1Events_StartEditEvent eventitem = new DF1Events_StartEditEvent(editString, cancel);
            parent.RaiseOnStartEditEvent(parent, eventitem);
            editString = eventitem.editString;
            cancel = eventitem.cancel;
        }
        /// <summary>
        /// Same round trip as StartEdit but with F1EventArg values; the references assigned back
        /// are whatever the event's fields hold after the handlers have run.
        /// </summary>
        public virtual void SafeStartEdit(ref F1EventArg editString, ref F1EventArg cancelFlag)
        {
            DF1Events_SafeStartEditEvent eventitem = new DF1Events_SafeStartEditEvent(editString, cancelFlag);
            parent.RaiseOnSafeStartEdit(parent, eventitem);
            editString = eventitem.editString;
            cancelFlag = eventitem.cancelFlag;
        }
        /// <summary>
        /// Same write-back of editString and cancel as StartEdit, raised through
        /// RaiseOnEndEditEvent instead.
        /// </summary>
        public virtual void EndEdit(ref string editString, ref short cancel)
        {
            DF1Events_EndEditEvent eventitem = new DF1Events_EndEditEvent(editString, cancel);
            parent.RaiseOnEndEditEvent(parent, eventitem);
            editString = eventitem.editString;
            cancel = eventitem.cancel;
        }
        public virtual void SafeEndEdit(ref F1EventArg editString, ref F1EventArg cancelFlag)
        {
            DF1Events_SafeEndEditEvent eventitem = new DF1Events_SafeEndEditEvent(editString, cancelFlag);
            parent.RaiseOnSafeEndEdit(parent, eventitem);
            editString = eventitem.editString;
            cancelFlag = eventitem.cancelFlag;
        }
        public virtual void StartRecalc()
        {
            System.EventArgs eventitem = new System.EventArgs();
            parent.RaiseOnStartRecalc(parent, eventitem);
        }
        public virtual void EndRecalc()
        {
            System.EventArgs eventitem = new System.EventArgs();
            parent.RaiseOnEndRecalc(parent, eventitem);
        }
        public virtual void TopLeftChanged()
        {
            System.EventArgs eventitem = new System.EventArgs();
            parent.RaiseOnTopLeftChanged(parent, eventitem);
        }
        /// <summary>
        /// Only objName is ref and written back; objID is passed by value, so a handler changing
        /// the event's objID field does not reach the caller. ObjDblClick, ObjValueChanged,
        /// ObjGotFocus and ObjLostFocus below follow the same rule.
        /// </summary>
        public virtual void ObjClick(ref string objName, int objID)
        {
            DF1Events_ObjClickEvent eventitem = new DF1Events_ObjClickEvent(objName, objID);
            parent.RaiseOnObjClick(parent, eventitem);
            objName = eventitem.objName;
        }
        public virtual void ObjDblClick(ref string objName, int objID)
        {
            DF1Events_ObjDblClickEvent eventitem = new DF1Events_ObjDblClickEvent(objName, objID);
            parent.RaiseOnObjDblClick(parent, eventitem);
            objName = eventitem.objName;
        }
        public virtual void RClick(int nRow, int nCol)
        {
            DF1Events_RClickEvent eventitem = new DF1Events_RClickEvent(nRow, nCol);
            parent.RaiseOnRClick(parent, eventitem);
        }
        public virtual void RDblClick(int nRow, int nCol)
        {
            DF1Events_RDblClickEvent eventitem = new DF1Events_RDblClickEvent(nRow, nCol);
            parent.RaiseOnRDblClick(parent, eventitem);
        }
        public virtual void ObjValueChanged(ref string objName, int objID)
        {
            DF1Events_ObjValueChangedEvent eventitem = new DF1Events_ObjValueChangedEvent(objName, objID);
            parent.RaiseOnObjValueChanged(parent, eventitem);
            objName = eventitem.objName;
        }
        public virtual void Modified()
        {
            System.EventArgs eventitem = new System.EventArgs();
            parent.RaiseOnModifiedEvent(parent, eventitem);
        }
        /// <summary>
        /// Mouse callbacks pass button, shift and the x/y coordinates unchanged and write nothing
        /// back, because none of their parameters is ref.
        /// </summary>
        public virtual void MouseDown(short button, short shift, int x, int y)
        {
            DF1Events_MouseDownEvent eventitem = new DF1Events_MouseDownEvent(button, shift, x, y);
            parent.RaiseOnMouseDownEvent(parent, eventitem);
        }
        public virtual void MouseUp(short button, short shift, int x, int y)
        {
            DF1Events_MouseUpEvent eventitem = new DF1Events_MouseUpEvent(button, shift, x, y);
            parent.RaiseOnMouseUpEvent(parent, eventitem);
        }
        public virtual void MouseMove(short button, short shift, int x, int y)
        {
            DF1Events_MouseMoveEvent eventitem = new DF1Events_MouseMoveEvent(button, shift, x, y);
            parent.RaiseOnMouseMoveEvent(parent, eventitem);
        }
        public virtual void ObjGotFocus(ref string objName, int objID)
        {
            DF1Events_ObjGotFocusEvent eventitem = new DF1Events_ObjGotFocusEvent(objName, objID);
            parent.RaiseOnObjGotFocus(parent, eventitem);
            objName = eventitem.objName;
        }
        public virtual void ObjLostFocus(ref string objName, int objID)
        {
            DF1Events_ObjLostFocusEvent eventitem = new DF1Events_ObjLostFocusEvent(objName, objID);
            parent.RaiseOnObjLostFocus(parent, eventitem);
            objName = eventitem.objName;
        }
        /// <summary>
        /// Three of the six values round-trip: pEntry, pShowMessage and pAction. nSheet, nRow and
        /// nCol are inputs only, so edits to those event fields are dropped.
        /// </summary>
        public virtual void ValidationFailed(ref string pEntry, int nSheet, int nRow, int nCol, ref string pShowMessage, ref short pAction)
        {
            DF1Events_ValidationFailedEvent eventitem = new DF1Events_ValidationFailedEvent(pEntry, nSheet, nRow, nCol, pShowMessage, pAction);
            parent.RaiseOnValidationFailed(parent, eventitem);
            pEntry = eventitem.pEntry;
            pShowMessage = eventitem.pShowMessage;
            pAction = eventitem.pAction;
        }
        /// <summary>
        /// F1EventArg counterpart of ValidationFailed: entryString, messageString and action are
        /// assigned back after raising, and the sheet, row and column are inputs only.
        /// </summary>
        public virtual void SafeValidationFailed(ref F1EventArg entryString, int nSheet, int nRow, int nCol, ref F1EventArg messageString, ref F1EventArg action)
        {
            DF1Events_SafeValidationFailedEvent eventitem = new DF1Events_SafeValidationFailedEvent(entryString, nSheet, nRow, nCol, messageString, action);
            parent.RaiseOnSafeValidationFailed(parent, eventitem);
            entryString = eventitem.entryString;
            messageString = eventitem.messageString;
            action = eventitem.action;
        }
        /// <summary>
        /// keyAscii is written back, so if a handler changes the event's keyAscii from 97 to 0, the
        /// caller continues with 0.
        /// </summary>
        public virtual void KeyPress(ref short keyAscii)
        {
            DF1Events_KeyPressEvent eventitem = new DF1Events_KeyPressEvent(keyAscii);
            parent.RaiseOnKeyPressEvent(parent, eventitem);
            keyAscii = eventitem.keyAscii;
        }

        /// <summary>
        /// keyCode round-trips and shift is input only; KeyUp below follows the same rule.
        /// </summary>
        public virtual void KeyDown(ref short keyCode, short shift)
        {
            DF1Events_KeyDownEvent eventitem = new DF1Events_KeyDownEvent(keyCode, shift);
            parent.RaiseOnKeyDownEvent(parent, eventitem);
            keyCode = eventitem.keyCode;
        }
        public virtual void KeyUp(ref short keyCode, short shift)
        {
            DF1Events_KeyUpEvent eventitem = new DF1Events_KeyUpEvent(keyCode, shift);
            parent.RaiseOnKeyUpEvent(parent, eventitem);
            keyCode = eventitem.keyCode;
        }
        /// <summary>
        /// Only pCancel is written back; the sheet, row and column are reported to handlers and not
        /// returned. SafeFound does the same with cancelFlag.
        /// </summary>
        public virtual void Found(int nSheet, int nRow, int nCol, ref short pCancel)
        {
            DF1Events_FoundEvent eventitem = new DF1Events_FoundEvent(nSheet, nRow, nCol, pCancel);
            parent.RaiseOnFound(parent, eventitem);
            pCancel = eventitem.pCancel;
        }
        public virtual void SafeFound(int nSheet, int nRow, int nCol, ref F1EventArg cancelFlag)
        {
            DF1Events_SafeFoundEvent eventitem = new DF1Events_SafeFoundEvent(nSheet, nRow, nCol, cancelFlag);
            parent.RaiseOnSafeFound(parent, eventitem);
            cancelFlag = eventitem.cancelFlag;
        }
        /// <summary>
        /// newString and pAction round-trip, while nSheet, nRow and nCol are inputs only.
        /// SafeBeforeReplace does the same with F1EventArg values.
        /// </summary>
        public virtual void BeforeReplace(ref string newString, int nSheet, int nRow, int nCol, ref short pAction)
        {
            DF1Events_BeforeReplaceEvent eventitem = new DF1Events_BeforeReplaceEvent(newString, nSheet, nRow, nCol, pAction);
            parent.RaiseOnBeforeReplace(parent, eventitem);
            newString = eventitem.newString;
            pAction = eventitem.pAction;
        }
        public virtual void SafeBeforeReplace(ref F1EventArg newString, int nSheet, int nRow, int nCol, ref F1EventArg action)
        {
            DF1Events_SafeBeforeReplaceEvent eventitem = new DF1Events_SafeBeforeReplaceEvent(newString, nSheet, nRow, nCol, action);
            parent.RaiseOnSafeBeforeReplace(parent, eventitem);
            newString = eventitem.newString;
            action = eventitem.action;
        }
        /// <summary>
        /// pAction is the only ref value here and is copied back after RaiseOnODBCExecuteError
        /// returns.
        /// </summary>
        public virtual void ODBCExecuteError(int nRow, int nCol, ref short pAction)
        {
            DF1Events_ODBCExecuteErrorEvent eventitem = new DF1Events_ODBCExecuteErrorEvent(nRow, nCol, pAction);
            parent.RaiseOnODBCExecuteError(parent, eventitem);
            pAction = eventitem.pAction;
        }
    }

    #region -Events-
    /// <summary>
    /// Event objects expose public fields rather than read-only properties so handlers can
    /// overwrite them in place. The multicaster reads objName back after raising but ignores objID.
    /// </summary>
    internal class DF1Events_ObjClickEvent
    {
        public string objName;
        public int objID;

        public DF1Events_ObjClickEvent(string objName, int objID)
        {
            this.objName = objName;
            this.objID = objID;
        }
    }

    internal class DF1Events_ObjDblClickEvent
    {
        public string objName;
        public int objID;

        public DF1Events_ObjDblClickEvent(string objName, int objID)
        {
            this.objName = objName;
            this.objID = objID;
        }
    }

    /// <summary>
    /// Carries the row and column of the callback; the multicaster reads no field back.
    /// </summary>
    internal class DF1Events_RClickEvent
    {
        public int nRow;
        public int nCol;

        public DF1Events_RClickEvent(int nRow, int nCol)
        {
            this.nRow = nRow;
            this.nCol = nCol;
        }
    }

    internal class DF1Events_RDblClickEvent
    {
        public int nRow;
        public int nCol;

        public DF1Events_RDblClickEvent(int nRow, int nCol)
        {
            this.nRow = nRow;
            this.nCol = nCol;
        }
    }

    internal class DF1Events_ObjValueChangedEvent
    {
        public string objName;
        public int objID;

        public DF1Events_ObjValueChangedEvent(string objName, int objID)
        {
            this.objName = objName;
            this.objID = objID;
        }
    }

    /// <summary>
    /// The three mouse event classes share the same four fields, and the multicaster reads none of
    /// them back.
    /// </summary>
    internal class DF1Events_MouseDownEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public DF1Events_MouseDownEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    internal class DF1Events_MouseUpEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public DF1Events_MouseUpEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    internal class DF1Events_MouseMoveEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public DF1Events_MouseMoveEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    internal class DF1Events_ObjGotFocusEvent
    {
        public string objName;
        public int objID;

        public DF1Events_ObjGotFocusEvent(string objName, int objID)
        {
            this.objName = objName;
            this.objID = objID;
        }
    }

    internal class DF1Events_ObjLostFocusEvent
    {
        public string objName;
        public int objID;

        public DF1Events_ObjLostFocusEvent(string objName, int objID)
        {
            this.objName = objName;
            this.objID = objID;
        }
    }

    /// <summary>
    /// Fields mirror the ValidationFailed parameters in order. pEntry, pShowMessage and pAction are
    /// the ones read back after raising.
    /// </summary>
    internal class DF1Events_ValidationFailedEvent
    {
        public string pEntry;
        public int nSheet;
        public int nRow;
        public int nCol;
        public string pShowMessage;
        public short pAction;

        public DF1Events_ValidationFailedEvent(string pEntry, int nSheet, int nRow, int nCol, string pShowMessage, short pAction)
        {
            this.pEntry = pEntry;
            this.nSheet = nSheet;
            this.nRow = nRow;
            this.nCol = nCol;
            this.pShowMessage = pShowMessage;
            this.pAction = pAction;
        }
    }

    /// <summary>
    /// Holds the F1EventArg values as received; entryString, messageString and action are assigned
    /// back to the caller's ref parameters.
    /// </summary>
    internal class DF1Events_SafeValidationFailedEvent
    {
        public F1EventArg entryString;
        public int nSheet;
        public int nRow;
        public int nCol;
        public F1EventArg messageString;
        public F1EventArg action;

        public DF1Events_SafeValidationFailedEvent(F1EventArg entryString, int nSheet, int nRow, int nCol, F1EventArg messageString, F1EventArg action)
        {
            this.entryString = entryString;
            this.nSheet = nSheet;
            this.nRow = nRow;
            this.nCol = nCol;
            this.messageString = messageString;
            this.action = action;
        }
    }

    /// <summary>
    /// Single writable field, and its value after the handlers run becomes the caller's keyAscii.
    /// </summary>
    internal class DF1Events_KeyPressEvent
    {
        public short keyAscii;

        public DF1Events_KeyPressEvent(short keyAscii)
        {
            this.keyAscii = keyAscii;
        }
    }

    internal class DF1Events_KeyDownEvent
    {
        public short keyCode;
        public short shift;

        public DF1Events_KeyDownEvent(short keyCode, short shift)
        {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }

    internal class DF1Events_KeyUpEvent
    {
        public short keyCode;
        public short shift;

        public DF1Events_KeyUpEvent(short keyCode, short shift)
        {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }

    /// <summary>
    /// pCancel is the only field the multicaster reads back; the position fields only inform
    /// handlers.
    /// </summary>
    internal class DF1Events_FoundEvent
    {
        public int nSheet;
        public int nRow;
        public int nCol;
        public short pCancel;

        public DF1Events_FoundEvent(int nSheet, int nRow, int nCol, short pCancel)
        {
            this.nSheet = nSheet;
            this.nRow = nRow;
            this.nCol = nCol;
            this.pCancel = pCancel;
        }
    }

    internal class DF1Events_SafeFoundEvent
    {
        public int nSheet;
        public int nRow;
        public int nCol;
        public F1EventArg cancelFlag;

        public DF1Events_SafeFoundEvent(int nSheet, int nRow, int nCol, F1EventArg cancelFlag)
        {
            this.nSheet = nSheet;
            this.nRow = nRow;
            this.nCol = nCol;
            this.cancelFlag = cancelFlag;
        }
    }

    /// <summary>
    /// newString and pAction are read back after raising; nSheet, nRow and nCol are inputs only.
    /// </summary>
    internal class DF1Events_BeforeReplaceEvent
    {
        public string newString;
        public int nSheet;
        public int nRow;
        public int nCol;
        public short pAction;

        public DF1Events_BeforeReplaceEvent(string newString, int nSheet, int nRow, int nCol, short pAction)
        {
            this.newString = newString;
            this.nSheet = nSheet;
            this.nRow = nRow;
            this.nCol = nCol;
            this.pAction = pAction;
        }
    }

    internal class DF1Events_SafeBeforeReplaceEvent
    {
        public F1EventArg newString;
        public int nSheet;
        public int nRow;
        public int nCol;
        public F1EventArg action;

        public DF1Events_SafeBeforeReplaceEvent(F1EventArg newString, int nSheet, int nRow, int nCol, F1EventArg action)
        {
            this.newString = newString;
            this.nSheet = nSheet;
            this.nRow = nRow;
            this.nCol = nCol;
            this.action = action;
        }
    }

    /// <summary>
    /// Built from the ODBCExecuteError callback. pAction is the field read back, and nRow and nCol
    /// are inputs only.
    /// </summary>
    internal class DF1Events_ODBCExecuteErrorEvent
    {
        public int nRow;
        public int nCol;
        public short pAction;

        public DF1Events_ODBCExecuteErrorEvent(int nRow, int nCol, short pAction)
        {
            this.nRow = nRow;
            this.nCol = nCol;
            this.pAction = pAction;
        }
    }
    #endregion

}
