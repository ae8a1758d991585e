/*
 * Declares managed views of an external document viewer control: an outgoing event interface and
 * two control interfaces. IPdfOcx4 and IPdfOcx7 give dispatch ids 1 to 25 the same names and
 * parameters, so calls limited to those members work through either one. IPdfOcx7 adds ids 26 to
 * 30. IPdfOcx4 is dispatch-only, so each call goes through IDispatch by DispId. IPdfOcx7 has no
 * InterfaceType attribute, so it is treated as dual and early-bound calls use its declaration
 * order as vtable order.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Event-side dispatch interface; fired events reach handlers by DispId 1 and 2, not by method
    /// name, and neither event carries arguments.
    /// </summary>
    [ComImport]
    [Guid("e790e1d1-9de8-4853-8ac6-933d4fd9c927")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    internal interface IPdfEvents7
    {
        [PreserveSig]
        [DispId(1)]
        void OnError();

        [PreserveSig]
        [DispId(2)]
        void OnMessage();
    }

    /// <summary>
    /// Dispatch-only view, so member order here does not matter, but each DispId must match the
    /// control's own numbering.
    /// </summary>
    [ComImport]
    [Guid("ca8a9781-280d-11cf-a24d-444553540000")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    internal interface IPdfOcx4
    {
        /// <summary>
        /// The property and both accessors share DispId 1, so reading and writing go to the same
        /// dispatch member.
        /// </summary>
        [DispId(1)]
        string src
        {
            [DispId(1)]
            get;
            [DispId(1)]
            set;
        }

        /// <summary>
        /// The result comes back as a bool over dispatch and is handed to the caller unchanged.
        /// </summary>
        [PreserveSig]
        [DispId(2)]
        bool LoadFile([MarshalAs(UnmanagedType.BStr)] string fileName);

        [PreserveSig]
        [DispId(3)]
        void setShowToolbar(bool On);

        [PreserveSig]
        [DispId(4)]
        void gotoFirstPage();

        [PreserveSig]
        [DispId(5)]
        void gotoLastPage();

        [PreserveSig]
        [DispId(6)]
        void gotoNextPage();

        [PreserveSig]
        [DispId(7)]
        void gotoPreviousPage();

        [PreserveSig]
        [DispId(8)]
        void setCurrentPage(int n);

        [PreserveSig]
        [DispId(9)]
        void goForwardStack();

        [PreserveSig]
        [DispId(10)]
        void goBackwardStack();

        [PreserveSig]
        [DispId(11)]
        void setPageMode([MarshalAs(UnmanagedType.BStr)] string pageMode);

        [PreserveSig]
        [DispId(12)]
        void setLayoutMode([MarshalAs(UnmanagedType.BStr)] string layoutMode);

        [PreserveSig]
        [DispId(13)]
        void setNamedDest([MarshalAs(UnmanagedType.BStr)] string namedDest);

        [PreserveSig]
        [DispId(14)]
        void Print();

        [PreserveSig]
        [DispId(15)]
        void printWithDialog();

        [PreserveSig]
        [DispId(16)]
        void setZoom(float percent);

        [PreserveSig]
        [DispId(17)]
        void setZoomScroll(float percent, float left, float top);

        [PreserveSig]
        [DispId(18)]
        void setView([MarshalAs(UnmanagedType.BStr)] string viewMode);

        [PreserveSig]
        [DispId(19)]
        void setViewScroll([MarshalAs(UnmanagedType.BStr)] string viewMode, float offset);

        [PreserveSig]
        [DispId(20)]
        void setViewRect(float left, float top, float width, float height);

        [PreserveSig]
        [DispId(21)]
        void printPages(int from, int to);

        [PreserveSig]
        [DispId(22)]
        void printPagesFit(int from, int to, bool shrinkToFit);

        [PreserveSig]
        [DispId(23)]
        void printAll();

        [PreserveSig]
        [DispId(24)]
        void printAllFit(bool shrinkToFit);

        [PreserveSig]
        [DispId(25)]
        void setShowScrollbars(bool On);

        /// <summary>
        /// This negative DispId is not part of the 1 to 25 run and has no counterpart in IPdfOcx7.
        /// </summary>
        [PreserveSig]
        [DispId(-552)]
        void AboutBox();
    }

    /// <summary>
    /// As a dual interface bound by vtable, its members must keep this exact order; inserting,
    /// removing or reordering one shifts every later slot and calls the wrong native method.
    /// </summary>
    [ComImport]
    [Guid("3B813CE7-7C10-4F84-AD06-9DF76D97A9AA")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
    internal interface IPdfOcx7
    {
        [DispId(1)]
        string src
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(2)]
        bool LoadFile([MarshalAs(UnmanagedType.BStr)][In] string fileName);

        [DispId(3)]
        void setShowToolbar([In] bool On);

        [DispId(4)]
        void gotoFirstPage();

        [DispId(5)]
        void gotoLastPage();

        [DispId(6)]
        void gotoNextPage();

        [DispId(7)]
        void gotoPreviousPage();

        [DispId(8)]
        void setCurrentPage([In] int n);

        [DispId(9)]
        void goForwardStack();

        [DispId(10)]
        void goBackwardStack();

        [DispId(11)]
        void setPageMode([MarshalAs(UnmanagedType.BStr)][In] string pageMode);

        [DispId(12)]
        void setLayoutMode([MarshalAs(UnmanagedType.BStr)][In] string layoutMode);

        [DispId(13)]
        void setNamedDest([MarshalAs(UnmanagedType.BStr)][In] string namedDest);

        [DispId(14)]
        void Print();

        [DispId(15)]
        void printWithDialog();

        [DispId(16)]
        void setZoom([In] float percent);

        [DispId(17)]
        void setZoomScroll([In] float percent, [In] float left, [In] float top);

        [DispId(18)]
        void setView([MarshalAs(UnmanagedType.BStr)][In] string viewMode);

        [DispId(19)]
        void setViewScroll([MarshalAs(UnmanagedType.BStr)][In] string viewMode, [In] float offset);

        [DispId(20)]
        void setViewRect([In] float left, [In] float top, [In] float width, [In] float height);

        [DispId(21)]
        void printPages([In] int from, [In] int to);

        [DispId(22)]
        void printPagesFit([In] int from, [In] int to, [In] bool shrinkToFit);

        [DispId(23)]
        void printAll();

        [DispId(24)]
        void printAllFit([In] bool shrinkToFit);

        [DispId(25)]
        void setShowScrollbars([In] bool On);

        [DispId(26)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetVersions();

        /// <summary>
        /// Two highlight members with nearly the same name have separate DispIds 27 and 28; both
        /// stay declared, in this order, to keep the vtable slots after them in place.
        /// </summary>
        [DispId(27)]
        void setCurrentHightlight([In] int a, [In] int b, [In] int c, [In] int d);

        [DispId(28)]
        void setCurrentHighlight([In] int a, [In] int b, [In] int c, [In] int d);

        /// <summary>
        /// The argument is sent as a VARIANT, so an array or any other object the marshaller can
        /// wrap can be passed.
        /// </summary>
        [DispId(29)]
        void postMessage([MarshalAs(UnmanagedType.Struct)][In] object strArray);

        /// <summary>
        /// Read and written as a VARIANT under DispId 30, so any object the control accepts can be
        /// set and read back.
        /// </summary>
        [DispId(30)]
        object messageHandler
        {
            [DispId(30)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(30)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }
}
