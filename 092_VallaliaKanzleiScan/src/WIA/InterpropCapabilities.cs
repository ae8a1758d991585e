/*
 * COM interop declarations for Windows Image Acquisition and the scan-profile service, together
 * with the property identifiers and flag sets used for feeder and duplex handling. Each interface
 * is called through the runtime's COM wrappers, so every declaration must match the native method
 * order and signature exactly. Adding, removing or reordering a method shifts every later slot.
 * Methods marked PreserveSig return the raw HRESULT for the caller to check, while the others turn
 * a failing HRESULT into a COMException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.WIA
{

    /// <summary>
    /// Enumerates property descriptions. Next has only one out slot, so count must be 1; it returns
    /// S_OK (0) when an element was fetched and S_FALSE (1) at the end.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000139-0000-0000-c000-000000000046")]
    interface IEnumSTATPROPSTG
    {
        [PreserveSig]
        int Next(uint count, out STATPROPSTG elements, out int pceltFetched);

        /// <summary>
        /// Skip, Reset and Clone lack PreserveSig, so a failing HRESULT is thrown as an exception
        /// rather than returned.
        /// </summary>
        void Skip(uint count);

        void Reset();

        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumSTATPROPSTG Clone();
    }

    /// <summary>
    /// Walks WIA items, one per Next call through its single out parameter. pceltFetched tells
    /// whether that slot was filled.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("59970AF4-CD0D-44d9-AB24-52295630E582")]
    interface IEnumWiaItem2
    {
        [PreserveSig]
        int Next(int celt, out IWiaItem2 rgelt, out int pceltFetched);

        [PreserveSig]
        int Skip(int celt);

        [PreserveSig]
        int Reset();

        /// <summary>
        /// Clone and GetCount are not PreserveSig, so failures throw. GetCount's int is the native
        /// method's retval out value, not an HRESULT.
        /// </summary>
        void Clone(out IEnumWiaItem2 ppIEnum);

        int GetCount();
    }

    /// <summary>
    /// Device property identifiers: the low values name the device, and the 0x0Cxx values cover the
    /// feeder, document handling and pages.
    /// </summary>
    [Serializable]
    enum DevicePropertyId : int
    {
        DIP_DEV_ID = 0x00000002,
        DIP_VEND_DESC = 0x00000003,
        DIP_DEV_NAME = 0x00000007,
        DPS_SHEET_FEEDER_REGISTRATION = 0x00000C06,
        DPS_DOCUMENT_HANDLING_CAPABILITIES = 0x00000C0E,
        DPS_DOCUMENT_HANDLING_STATUS = 0x00000C0F,
        DPS_DOCUMENT_HANDLING_SELECT = 0x00000C10,
        DPS_Pages = 0x00000C18,
        DPS_PageSize = 0x00000C19,
        test = 0x100C
    }

    /// <summary>
    /// Each capability is a single bit, so test with a mask: HasSheetFeeder|HasDuplexUnit = 5 means
    /// a feeder plus a duplex unit.
    /// </summary>
    [Flags]
    enum CapabilitiesEnum : int
    {
        None = 0,
        HasSheetFeeder = 0x00000001,
        HasFlatbedPlaten = 0x00000002,
        HasDuplexUnit = 0x00000004,
        DETECT_FLAT = 0x00000008,
        DETECT_SCAN = 0x00000010,
        DETECT_FEED = 0x00000020,
        DETECT_DUP = 0x00000040,
        DETECT_FEED_AVAIL = 0x00000080,
        DETECT_DUP_AVAIL = 0x00000100,
        FILM_TPA = 0x00000200,
        DETECT_FILM_TPA = 0x00000400,
        STOR = 0x00000800,
        DETECT_STOR = 0x00001000,
        ADVANCED_DUP = 0x00002000,
        AUTO_SOURCE = 0x00008000,
        IMPRINTER = 0x00010000,
        ENDORSER = 0x00020000,
        BARCODE_READER = 0x00040000,
        PATCH_CODE_READER = 0x00080000,
        MICR_READER = 0x00100000
    }

    /// <summary>
    /// A counted array of wide-string pointers: pElems points to cElems consecutive pointers, each
    /// to a null-terminated UTF-16 string. Read it with Marshal.ReadIntPtr in steps of IntPtr.Size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct CALPWSTR
    {
        internal uint cElems;

        internal IntPtr pElems;
    }

    /// <summary>
    /// Bits combine to choose the source and the page side:
    /// UseSheetFeeder|UseDuplexUnit|ScanFrontFirst is 1|4|8 = 0x0D.
    /// </summary>
    [Flags]
    enum HandlingSelectEnum : int
    {
        None = 0,
        UseSheetFeeder = 0x00000001,
        UseFlatbed = 0x00000002,
        UseDuplexUnit = 0x00000004,
        ScanFrontFirst = 0x00000008,
        ScanBackFirst = 0x00000010,
        ScanFrontOnly = 0x00000020,
        ScanBackOnly = 0x00000040
    }

    /// <summary>
    /// There is no zero member, so a value of 0 prints as "0" and means that no status bit is set.
    /// </summary>
    [Flags]
    enum DocumentHandlingStatus : int
    {
        FeedReady = 0x00000001,
        FlatReady = 0x00000002,
        DupReady = 0x00000004,
        FlatCoverUp = 0x00000008,
        PathCoverUp = 0x00000010,
        PaperJam = 0x00000020,
        FilmTpaReady = 0x00000040,
        StorageReady = 0x00000080,
        StorageFull = 0x00000100,
        MultipleFeed = 0x00000200,
        DeviceAttention = 0x00000400,
        LampErr = 0x00000800,
        ImprinterReady = 0x00001000,
        EndorserReady = 0x00002000,
        BarcodeReaderReady = 0x00004000,
        PatchCodeReaderReady = 0x00008000,
        MicrReaderReady = 0x00010000
    }

    /// <summary>
    /// A dual interface for a saved scan profile. Its DispIds run from 0x60010000 to 0x6001000c in
    /// declaration order, which must also be the native order.
    /// </summary>
    [ComImport, Guid("D68A6C07-9FF8-47D1-9A2A-429D28FBC6A4"),
    InterfaceType(ComInterfaceType.InterfaceIsDual),
    TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
    interface IScanProfile
    {
        [DispId(0x60010000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Guid GetGUID();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010001)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDeviceID();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010002)]
        bool IsDefault();
        /// <summary>
        /// pid and rgpropvar are both sized by cpspec, so both arrays must hold at least cpspec
        /// entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010003)]
        void GetProperty(
              [In] int cpspec,
              [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, ArraySubType = UnmanagedType.I4)]
        WiaProperty[] pid,
              [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
        PropVariant[] rgpropvar);


        /// <summary>
        /// The same sizing rule applies here, and both arrays are [In], so nothing is copied back
        /// into them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010004)]
        void SetProperty(
              [In]
        int cpspec,
              [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, ArraySubType = UnmanagedType.I4)]
        WiaProperty[] pid,
              [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
        PropVariant[] rgpropvar);


        /// <summary>
        /// num goes in and comes back, but ppid is a single uint, so only one identifier can be
        /// returned through it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010005)]
        void GetAllPropIDs(
              [In, Out]
        ref uint num,
              out uint ppid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010006)]
        uint GetNumPropIDS();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010007)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010008)]
        void SetName([In, MarshalAs(UnmanagedType.BStr)] string pbstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010009)]
        Guid GetItem();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6001000a)]
        void SetItem([In] Guid guidCategory);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6001000b)]
        void Save();

        /// <summary>
        /// Takes a count but only a single ref uint, not an array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6001000c)]
        void RemoveProperty([In] uint num, [In] ref uint pid);
    }

    /// <summary>
    /// Counts, lists, creates, opens and deletes scan profiles, and sets the default profile.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible), Guid("34EAAE27-2D89-4278-84EF-61DEFA323FC1")]
    interface IScanProfileMgr
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010000)]
        uint GetNumProfiles();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010001)]
        uint GetNumProfilesforDeviceID([MarshalAs(UnmanagedType.BStr), In] string bstrDeviceID);
        /// <summary>
        /// Returns the raw HRESULT. The caller supplies the array and its length in pulNumProfiles,
        /// which sizes the copy-back, so call GetNumProfiles first to size the array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.IL)]
        [DispId(0x60010002)]
        int GetProfiles(ref uint pulNumProfiles, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, ArraySubType = UnmanagedType.Interface), Out] IScanProfile[] ppScanProfile);
        /// <summary>
        /// Works like GetProfiles but filters by device id; here the length is the second argument,
        /// hence SizeParamIndex = 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.IL)]
        [DispId(0x60010003)]
        int GetProfilesforDeviceID([MarshalAs(UnmanagedType.BStr), In] string bstrDeviceID, ref uint pulNumProfiles, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1, ArraySubType = UnmanagedType.Interface)] IScanProfile[] ppScanProfile);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010004)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IScanProfile GetDefaultProfile([MarshalAs(UnmanagedType.BStr), In] string bstrDeviceID);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010005)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IScanProfile CreateProfile([MarshalAs(UnmanagedType.BStr), In] string bstrDeviceID, [MarshalAs(UnmanagedType.BStr), In] string bstrName, [In] Guid guidCategory);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010006)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IScanProfile OpenProfile([In] Guid guid);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010007)]
        void SetDefault([MarshalAs(UnmanagedType.Interface), In] IScanProfile pScanProfile);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010008)]
        void DeleteProfile([MarshalAs(UnmanagedType.Interface), In] IScanProfile pScanProfile);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60010009)]
        void DeleteAllProfiles([MarshalAs(UnmanagedType.BStr), In] string bstrDeviceID);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6001000a)]
        void DeleteAllProfilesForUser();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6001000b)]
        void Refresh();
    }
}
