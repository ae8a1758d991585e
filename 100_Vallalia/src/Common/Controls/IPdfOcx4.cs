/*
 * Binds to a COM control through IDispatch alone. ComImport with InterfaceIsIDispatch sends every
 * call through Invoke using the DispId on each member, so the ids must match the control, while
 * the names and their order do not matter. The member set is IAxPdf plus AboutBox, which is the
 * shape of IAxPdf4.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// FHidden hides the interface from type browsers, and FDispatchable marks it as callable
	/// through IDispatch.
	/// </summary>
	[ComImport]
	[Guid("CA8A9781-280D-11CF-A24D-444553540000"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	internal interface IPdfOcx4
	{
		/// <summary>
		/// src is a single dispatch property, id 1, and both its get and its put go through that
		/// same id.
		/// </summary>
		[DispId(1)]
		string src{[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]set;}
		/// <summary>
		/// fileName crosses as a BSTR, and the bool result is what the control reports for the
		/// load.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2), PreserveSig]
		bool LoadFile([MarshalAs(UnmanagedType.BStr)] string fileName);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3), PreserveSig]
		void setShowToolbar(bool On);
		[DispId(4), PreserveSig, MethodImpl(MethodImplOptions.InternalCall)]
		void gotoFirstPage();
		[DispId(5), PreserveSig, MethodImpl(MethodImplOptions.InternalCall)]
		void gotoLastPage();
		[MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(6)]
		void gotoNextPage();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7), PreserveSig]
		void gotoPreviousPage();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(8), PreserveSig]
		void setCurrentPage(int n);
		[MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(9)]
		void goForwardStack();
		[PreserveSig, DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
		void goBackwardStack();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(11), PreserveSig]
		void setPageMode([MarshalAs(UnmanagedType.BStr)] string pageMode);
		[PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
		void setLayoutMode([MarshalAs(UnmanagedType.BStr)] string layoutMode);
		[MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(13)]
		void setNamedDest([MarshalAs(UnmanagedType.BStr)] string namedDest);
		[MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(14)]
		void Print();
		[PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
		void printWithDialog();
		[MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(16)]
		void setZoom(float percent);
		[PreserveSig, DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
		void setZoomScroll(float percent, float left, float top);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(18), PreserveSig]
		void setView([MarshalAs(UnmanagedType.BStr)] string viewMode);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(19), PreserveSig]
		void setViewScroll([MarshalAs(UnmanagedType.BStr)] string viewMode, float offset);
		[PreserveSig, DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
		void setViewRect(float left, float top, float width, float height);
		/// <summary>
		/// from and to reach the control exactly as given, because nothing on this side checks
		/// their range.
		/// </summary>
		[DispId(21), MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
		void printPages(int from, int to);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(22), PreserveSig]
		void printPagesFit(int from, int to, bool shrinkToFit);
		[PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
		void printAll();
		[DispId(24), MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
		void printAllFit(bool shrinkToFit);
		[MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(25)]
		void setShowScrollbars(bool On);
		/// <summary>
		/// -552 is the standard dispatch id for an ActiveX control's About box, so it falls outside
		/// this interface's 1 to 25 sequence.
		/// </summary>
		[DispId(-552), PreserveSig, MethodImpl(MethodImplOptions.InternalCall)]
		void AboutBox();
	}
}
