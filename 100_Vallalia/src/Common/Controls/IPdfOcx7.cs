/*
 * Declares the newer control interface as a dual interface. Because no InterfaceType is given,
 * ComImport defaults to InterfaceIsDual, so calls bind through the vtable in declaration order
 * while the DispIds serve late-bound callers. It repeats IPdfOcx4's ids 1 to 25 and adds versions,
 * highlighting, message posting and a message handler at ids 26 to 30, matching IAxPdf7's extra
 * members.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// No member carries PreserveSig, so a failing HRESULT from the control is thrown as a managed
    /// exception, and each declared return value comes from the retval slot.
    /// </summary>
    [ComImport]
    [Guid("3B813CE7-7C10-4F84-AD06-9DF76D97A9AA")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable |
        TypeLibTypeFlags.FDual |
        TypeLibTypeFlags.FNonExtensible)]
    internal interface IPdfOcx7
    {
        /// <summary>
        /// Member order is part of the binding. Inserting, removing or reordering a member shifts
        /// every later vtable slot, and callers then reach the wrong method.
        /// </summary>
        [DispId(1)]
        string src
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            set;
        }

        /// <summary>
        /// bool results and parameters cross as VARIANT_BOOL, the COM interop default, and [In]
        /// marks values that are copied only toward the control.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool LoadFile([In][MarshalAs(UnmanagedType.BStr)] string fileName);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setShowToolbar([In] bool On);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void gotoFirstPage();

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void gotoLastPage();

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void gotoNextPage();

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void gotoPreviousPage();

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setCurrentPage([In] int n);

        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void goForwardStack();

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void goBackwardStack();

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setPageMode(
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string pageMode);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setLayoutMode(
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string layoutMode);

        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setNamedDest(
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string namedDest);
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Print();

        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void printWithDialog();

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setZoom([In] float percent);

        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setZoomScroll([In] float percent, [In] float left, [In] float top);

        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setView([In][MarshalAs(UnmanagedType.BStr)] string viewMode);

        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setViewScroll([In][MarshalAs(UnmanagedType.BStr)] string viewMode, [In] float offset);

        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setViewRect([In] float left, [In] float top, [In] float width, [In] float height);

        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void printPages([In] int from, [In] int to);

        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void printPagesFit([In] int from, [In] int to, [In] bool shrinkToFit);

        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void printAll();

        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void printAllFit([In] bool shrinkToFit);

        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setShowScrollbars([In] bool On);


        /// <summary>
        /// MarshalAs Struct maps object to a VARIANT, so GetVersions returns whatever variant the
        /// control fills in, boxed as a managed object.
        /// </summary>
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetVersions();
        
        /// <summary>
        /// Both spellings are declared with their own ids, 27 and 28, and each holds its own vtable
        /// slot. Removing either one would move postMessage and messageHandler to different slots.
        /// </summary>
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setCurrentHightlight([In] int a, [In] int b, [In] int c, [In] int d);

        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setCurrentHighlight([In] int a, [In] int b, [In] int c, [In] int d);

        /// <summary>
        /// strArray is passed as a VARIANT, and the interface places no constraint on its contents
        /// beyond that.
        /// </summary>
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void postMessage([In][MarshalAs(UnmanagedType.Struct)] object strArray);

        /// <summary>
        /// messageHandler reads and writes a VARIANT, and both accessors use dispatch id 30.
        /// </summary>
        [DispId(30)]
        object messageHandler
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(30)]
            get;

            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(30)]
            set;
        }
    }
}
