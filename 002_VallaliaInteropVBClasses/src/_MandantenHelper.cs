/*
 * Wraps the COM interface _MandantenHelper with LoginMandant and IsOldAdvision. Both send the
 * Mandant number as a decimal marshaled to the COM CURRENCY type, rather than the double or int
 * used in the other interfaces. The runtime forwards each call to the COM object behind this GUID.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("58EC00BB-00AD-4439-97FF-9153AD446D14")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _MandantenHelper
    {
        
        /// <summary>
        /// CURRENCY is a 64-bit integer scaled by 10,000, so a dMandantenNr of 1234m crosses as
        /// 12,340,000. Only four decimal places are carried, and values beyond the 64-bit range
        /// cannot be converted. sVallaliaLW is a BStr input, and the int result comes back
        /// unchanged.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809344)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int LoginMandant(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string sVallaliaLW, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Currency)] decimal dMandantenNr);
        
        /// <summary>
        /// All three parameters are ref In and Out. sVallaliaLW crosses as a BStr, MandantenNummer
        /// as CURRENCY and bPruefenZeitraum as VARIANT_BOOL. Each caller variable may therefore
        /// hold a value written by the COM method when it returns, in addition to the bool result.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809345)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool IsOldAdvision(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sVallaliaLW
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Currency)] ref decimal MandantenNummer
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref bool bPruefenZeitraum);
    }
}
#pragma warning restore 1591
