/*
 * Wraps a COM group: GetMembers returns its Sachbearbeiter as a managed array, and GetPrivilegies
 * returns a PrivilegeCollection for testing or enumerating rights.
 */
namespace Vallalia.Security.Interop {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;


    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2B5A6870-0154-48AE-9FFE-2AA6768271F6")]
    [ComImport()]
    public class GroupClass : _Group, Group {
        
        // Methoden
        [DispId(0x60030006)]
        public virtual extern Sachbearbeiter[] GetMembers();
        
        [DispId(0x60030007)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern PrivilegeCollection GetPrivilegies();
        
    }

}
