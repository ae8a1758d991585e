/*
 * Declares a creatable COM class whose one method forwards to the unmanaged object and returns a
 * VARIANT.
 */
namespace Vallalia.Interop.VBClasses {
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [GuidAttribute("D47C492F-B904-48C2-9707-5D5A4030D4FF")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    public class RatingClass : _Rating, Rating {
        
        /// <summary>
        /// All four arguments are in/out by reference, so the caller passes variables that the
        /// unmanaged side may overwrite, the LW string included.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809344)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object RatingUebersicht([In()] [Out()] ref int HWnd, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string LW, [In()] [Out()] ref double MdNr, [In()] [Out()] ref int SbNr);
    }
}
