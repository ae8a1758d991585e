/*
 * Holds one privilege entry. Sequential layout with Pack=4 places four 4-byte fields in
 * declaration order, so their order must match the native structure.
 */
namespace Vallalia.Security.Interop {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    
    [Guid("89D3553A-5475-4D0B-AC4D-F8B573FD4470")]
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct PrivilegeValue {
        
        // Felder
        public int RightID;
        
        public int BereichNr;
        
        public int MandNummer;
        
        public RightMask Mask;
    }
}
