/*
 * Declares one internal delegate for each DF1Events method that has arguments, 27 in all; the six
 * parameterless events, CancelEdit, SelChange, StartRecalc, EndRecalc, TopLeftChanged and
 * Modified, have none here. Each delegate takes the sender and an argument type named after its
 * event, in the usual .NET handler shape. Each Safe variant has its own delegate type, separate
 * from its plain counterpart. Being internal, these types can be used only inside this assembly.
 */
namespace Vallalia.Interop
{
	internal delegate void DF1Events_ClickEventHandler(object sender, DF1Events_ClickEvent e);
	internal delegate void DF1Events_DblClickEventHandler(object sender, DF1Events_DblClickEvent e);
	internal delegate void DF1Events_StartEditEventHandler(object sender, DF1Events_StartEditEvent e);
	internal delegate void DF1Events_SafeStartEditEventHandler(object sender, DF1Events_SafeStartEditEvent e);
	internal delegate void DF1Events_EndEditEventHandler(object sender, DF1Events_EndEditEvent e);
	internal delegate void DF1Events_SafeEndEditEventHandler(object sender, DF1Events_SafeEndEditEvent e);
	internal delegate void DF1Events_ObjClickEventHandler(object sender, DF1Events_ObjClickEvent e);
	internal delegate void DF1Events_ObjDblClickEventHandler(object sender, DF1Events_ObjDblClickEvent e);
	internal delegate void DF1Events_RClickEventHandler(object sender, DF1Events_RClickEvent e);
	internal delegate void DF1Events_RDblClickEventHandler(object sender, DF1Events_RDblClickEvent e);
	internal delegate void DF1Events_ObjValueChangedEventHandler(object sender, DF1Events_ObjValueChangedEvent e);
	/// <summary>
	/// The three mouse delegates match the stock mouse events whose DispIds are -605 to -607.
	/// </summary>
	internal delegate void DF1Events_MouseDownEventHandler(object sender, DF1Events_MouseDownEvent e);
	internal delegate void DF1Events_MouseUpEventHandler(object sender, DF1Events_MouseUpEvent e);
	internal delegate void DF1Events_MouseMoveEventHandler(object sender, DF1Events_MouseMoveEvent e);
	internal delegate void DF1Events_ObjGotFocusEventHandler(object sender, DF1Events_ObjGotFocusEvent e);
	internal delegate void DF1Events_ObjLostFocusEventHandler(object sender, DF1Events_ObjLostFocusEvent e);
	internal delegate void DF1Events_ValidationFailedEventHandler(object sender, DF1Events_ValidationFailedEvent e);
	internal delegate void DF1Events_SafeValidationFailedEventHandler(object sender, DF1Events_SafeValidationFailedEvent e);
	/// <summary>
	/// KeyPress, KeyDown and KeyUp each get a delegate here, matching the stock key DispIds -602 to
	/// -604.
	/// </summary>
	internal delegate void DF1Events_KeyPressEventHandler(object sender, DF1Events_KeyPressEvent e);
	internal delegate void DF1Events_KeyDownEventHandler(object sender, DF1Events_KeyDownEvent e);
	internal delegate void DF1Events_KeyUpEventHandler(object sender, DF1Events_KeyUpEvent e);
	internal delegate void DF1Events_FoundEventHandler(object sender, DF1Events_FoundEvent e);
	internal delegate void DF1Events_SafeFoundEventHandler(object sender, DF1Events_SafeFoundEvent e);
	internal delegate void DF1Events_BeforeReplaceEventHandler(object sender, DF1Events_BeforeReplaceEvent e);
	internal delegate void DF1Events_SafeBeforeReplaceEventHandler(object sender, DF1Events_SafeBeforeReplaceEvent e);
	/// <summary>
	/// The list ends with ODBCExecuteError and its Safe twin, matching the DF1Events methods with
	/// DispIds 21 and 27.
	/// </summary>
	internal delegate void DF1Events_ODBCExecuteErrorEventHandler(object sender, DF1Events_ODBCExecuteErrorEvent e);
	internal delegate void DF1Events_SafeODBCExecuteErrorEventHandler(object sender, DF1Events_SafeODBCExecuteErrorEvent e);
}
