/*
 * Declares a creatable COM class whose three methods forward each call to the unmanaged object by
 * dispatch id, and which names __PbMain as its event source.
 */
namespace Vallalia.Interop.VBClasses {
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so members are reached
    /// through the listed interfaces. The GUID is the class id used when the object is created.
    /// </summary>
    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [GuidAttribute("9F020AC6-7B0F-4D39-B954-A484B623CCF0")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfacesAttribute("Vallalia.Interop.VBClasses.__PbMain\0\0")]
    public class PbMainClass : _PbMain, PbMain, __PbMain_Event {
        
        /// <summary>
        /// If CheckRightsForSB is left out, the compiler passes -1. PbNr precedes BelegID here,
        /// which is the reverse of PbEdit___v3.DeleteStorno.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809344)]
        public virtual extern bool DeleteBeleg([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] int PbNr, [In()] int BelegID, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string StornoText, [In()] int CheckRightsForSB = -1);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809345)]
        public virtual extern void ShowBelege([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] [Optional()] int BerNr, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Adresscode, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [Optional()] float VZR);
        
        /// <summary>
        /// hWndOwner is a 32-bit int, so an IntPtr handle must be narrowed before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809346)]
        public virtual extern bool ShowTemplates([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] [Optional()] int hWndOwner, [In()] [Optional()] int BereichNr);
    }
}
