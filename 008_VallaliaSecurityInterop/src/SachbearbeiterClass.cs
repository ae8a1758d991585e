/*
 * Wraps a COM Sachbearbeiter object. Its one declared method, GetPrivilegies, returns the same
 * PrivilegeCollection type that GroupClass hands out, so rights are checked the same way.
 */
namespace Vallalia.Security.Interop {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C106035F-E23A-4DB3-A460-7D933C2DBF37")]
    [ComImport()]
    public class SachbearbeiterClass : _Sachbearbeiter, Sachbearbeiter {
        
        // Methoden
        [DispId(0x6003000C)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern PrivilegeCollection GetPrivilegies();
        
    }

}
