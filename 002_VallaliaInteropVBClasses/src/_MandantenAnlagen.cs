/*
 * Covers the COM interface _MandantenAnlagen, whose Initialize and AddAttachment methods the
 * runtime forwards to the COM object behind this GUID. Initialize passes a BStr AppDrv, a double
 * MdNummer and an EnableNotifications flag, and returns a bool. AddAttachment passes a file name
 * plus optional booking details and returns an int. All parameters of both methods are In only, so
 * the results are the only data that come back.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("AEDF5AD6-C288-47EB-8DB4-3AC70E63E81D")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _MandantenAnlagen
    {
        
        /// <summary>
        /// All three arguments are required. EnableNotifications crosses as VARIANT_BOOL, so true
        /// arrives as -1. The bool result comes back the same way.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809346)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool Initialize(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] double MdNummer, 
                    [global::System.Runtime.InteropServices.InAttribute()] bool EnableNotifications);
        
        /// <summary>
        /// Only FullFileName is required. Of the eleven optional parameters, only DeleteIfAdded
        /// declares a default, which is false. FriendlyNameWithExtension, ErfNr, Erfassungsart,
        /// Zeitraumsnummer, Kontonummer, Gegenkonto, Wirtschaftsgut, Kostenstelle, BelegNr and
        /// Herkunft have none. Named arguments let a caller set only what it needs, as in
        /// AddAttachment(path, BelegNr: nr). The strings cross as BStr and the numbers as doubles
        /// or 32-bit ints.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809347)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int AddAttachment(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string FullFileName
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string FriendlyNameWithExtension, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] double ErfNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] int Erfassungsart, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] int Zeitraumsnummer, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] double Kontonummer, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] double Gegenkonto, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] double Wirtschaftsgut, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] double Kostenstelle, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string BelegNr
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool DeleteIfAdded
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] int Herkunft);
    }
}
#pragma warning restore 1591
