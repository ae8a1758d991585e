/*
 * Declares the dispatch-only COM event interface of a grid control. The control calls each method
 * through IDispatch::Invoke by its DispId, so the DispId binds an event, not the method name or
 * its position, and changing a DispId stops that event from arriving. TypeIdentifier makes this an
 * embedded interop type that the runtime matches to other copies by its GUID. Events that let the
 * handler answer come in pairs: one takes ref string or short arguments, and a Safe one, numbered
 * 22 to 27, takes F1EventArg interfaces instead.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[ComImport]
	[Guid("13E51002-A52B-11D0-86DA-00608CB9FBFB")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface DF1Events
	{
		/// <summary>
		/// nRow and nCol name the cell; Click, DblClick, RClick and RDblClick all share this shape.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(1)]
		void Click([In] int nRow, [In] int nCol);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(2)]
		void DblClick([In] int nRow, [In] int nCol);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(3)]
		void CancelEdit();

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(4)]
		void SelChange();

		/// <summary>
		/// The [In][Out] ref arguments are marshalled back to the control after the handler
		/// returns, so a handler answers by assigning EditString or Cancel.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(5)]
		void StartEdit([MarshalAs(UnmanagedType.BStr)][In][Out] ref string EditString, [In][Out] ref short Cancel);

		/// <summary>
		/// The counterpart of StartEdit: the refs are [In] only, so assigning a new object to
		/// EditString or CancelFlag is not passed back, and any answer has to go through the
		/// objects passed in.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(22)]
		void SafeStartEdit([MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg EditString, [MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg CancelFlag);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(6)]
		void EndEdit([MarshalAs(UnmanagedType.BStr)][In][Out] ref string EditString, [In][Out] ref short Cancel);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(23)]
		void SafeEndEdit([MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg EditString, [MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg CancelFlag);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(7)]
		void StartRecalc();

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(8)]
		void EndRecalc();

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(9)]
		void TopLeftChanged();

		/// <summary>
		/// ObjName is marshalled both ways as a BSTR while ObjID is passed by value; the other Obj
		/// events use the same pair.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(10)]
		void ObjClick([MarshalAs(UnmanagedType.BStr)][In][Out] ref string ObjName, [In] int ObjID);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(11)]
		void ObjDblClick([MarshalAs(UnmanagedType.BStr)][In][Out] ref string ObjName, [In] int ObjID);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(12)]
		void RClick([In] int nRow, [In] int nCol);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(13)]
		void RDblClick([In] int nRow, [In] int nCol);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(14)]
		void ObjValueChanged([MarshalAs(UnmanagedType.BStr)][In][Out] ref string ObjName, [In] int ObjID);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(15)]
		void Modified();

		/// <summary>
		/// -605, -607 and -606 are the standard OLE stock DispIds for MouseDown, MouseUp and
		/// MouseMove, as -602 to -604 are for the key events below.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(-605)]
		void MouseDown([In] short Button, [In] short Shift, [In] int x, [In] int y);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(-607)]
		void MouseUp([In] short Button, [In] short Shift, [In] int x, [In] int y);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(-606)]
		void MouseMove([In] short Button, [In] short Shift, [In] int x, [In] int y);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(16)]
		void ObjGotFocus([MarshalAs(UnmanagedType.BStr)][In][Out] ref string ObjName, [In] int ObjID);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(17)]
		void ObjLostFocus([MarshalAs(UnmanagedType.BStr)][In][Out] ref string ObjName, [In] int ObjID);

		/// <summary>
		/// nSheet, nRow and nCol are passed by value, while pEntry, pShowMessage and pAction go by
		/// reference, so a handler may rewrite all three before they return to the control.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(18)]
		void ValidationFailed([MarshalAs(UnmanagedType.BStr)][In][Out] ref string pEntry, [In] int nSheet, [In] int nRow, [In] int nCol, [MarshalAs(UnmanagedType.BStr)][In][Out] ref string pShowMessage, [In][Out] ref short pAction);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(24)]
		void SafeValidationFailed([MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg EntryString, [In] int nSheet, [In] int nRow, [In] int nCol, [MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg MessageString, [MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg Action);

		/// <summary>
		/// The key code is in/out, so a replacement set by the handler goes back to the control; in
		/// KeyDown and KeyUp, Shift is input only.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(-603)]
		void KeyPress([In][Out] ref short KeyAscii);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(-602)]
		void KeyDown([In][Out] ref short KeyCode, [In] short Shift);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(-604)]
		void KeyUp([In][Out] ref short KeyCode, [In] short Shift);

		/// <summary>
		/// Found, BeforeReplace and ODBCExecuteError each carry a short the handler can overwrite,
		/// and each has a Safe twin taking F1EventArg.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(19)]
		void Found([In] int nSheet, [In] int nRow, [In] int nCol, [In][Out] ref short pCancel);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(25)]
		void SafeFound([In] int nSheet, [In] int nRow, [In] int nCol, [MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg CancelFlag);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(20)]
		void BeforeReplace([MarshalAs(UnmanagedType.BStr)][In][Out] ref string newString, [In] int nSheet, [In] int nRow, [In] int nCol, [In][Out] ref short pAction);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(26)]
		void SafeBeforeReplace([MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg newString, [In] int nSheet, [In] int nRow, [In] int nCol, [MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg Action);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(21)]
		void ODBCExecuteError([In] int nRow, [In] int nCol, [In][Out] ref short pAction);

		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[DispId(27)]
		void SafeODBCExecuteError([In] int nRow, [In] int nCol, [MarshalAs(UnmanagedType.Interface)][In] ref F1EventArg Action);
	}
}
