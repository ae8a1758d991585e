/*
 * Declares a hidden dual COM interface for a server that works on Beleg entries. It has several
 * creation methods that differ only in their trailing parameters, plus calls to delete, edit and
 * open dialogs. The runtime supplies every method body and marshals each argument across the COM
 * boundary, so no managed logic runs here. Every method takes AppDrv as its first argument.
 * Several methods return new identifiers through ref parameters that are copied back after the
 * call, not through the return value.
 */
namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with FDual makes calls go through vtable slots in declaration order. Inserting,
    /// removing or reordering members shifts every later slot, so a call would reach the wrong
    /// server method. The Guid and each DispId must match the interface the server exposes.
    /// </summary>
    [Guid("1D633489-F52D-4188-A5B9-C9DE36BA678D")]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden)]
    [ComImport]
    public interface _PbEdit
    {
        /// <summary>
        /// Takes the same parameters as CreateBeleg plus a trailing ErklaerungenClip. Kosten is
        /// marshaled as a COM CURRENCY, a 64-bit integer scaled by 10,000, so 1.5m arrives as
        /// 15000. DatumZeit crosses as a COM DATE, a double whose fractional part is the time of
        /// day, so 6 PM is .75.
        /// </summary>
        [DispId(0x60030006)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CreateBelegEx([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] bool Eingang, [In] int Postbuch, [In] int AnSB, [In] DateTime DatumZeit, [In] int Versandart, [In, Optional] double MdNr, [In, MarshalAs(UnmanagedType.BStr), Optional] string MdAdresscode, [In, MarshalAs(UnmanagedType.BStr), Optional] string Absender, [In, MarshalAs(UnmanagedType.BStr), Optional] string Empfaenger, [In, MarshalAs(UnmanagedType.BStr), Optional] string Betreff, [In, MarshalAs(UnmanagedType.BStr), Optional] string VersandText, [In, MarshalAs(UnmanagedType.Currency), Optional] decimal Kosten, [In, MarshalAs(UnmanagedType.BStr), Optional] string Bemerkung, [In, Optional, DefaultParameterValue(false)] bool SteuerBescheid, [In, Optional] int BereichNr, [In, Optional] int VorgangID, [In, MarshalAs(UnmanagedType.BStr), Optional] string Auftrag, [In, Optional] float VZR, [In, MarshalAs(UnmanagedType.BStr), Optional] string AnhangFullName, [In, MarshalAs(UnmanagedType.BStr), Optional] string AnhangDescription, [In, Optional] bool AuftragZuordnen, [In, MarshalAs(UnmanagedType.BStr), Optional] string ErklaerungenClip);
        /// <summary>
        /// This is the shortest of the three CreateBeleg variants. The first six parameters are
        /// required. The [Optional] ones may be left out by C# callers, and SteuerBescheid is then
        /// sent as false through its DefaultParameterValue. The int result is whatever the server
        /// returns.
        /// </summary>
        [DispId(0x60030007)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CreateBeleg([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] bool Eingang, [In] int Postbuch, [In] int AnSB, [In] DateTime DatumZeit, [In] int Versandart, [In, Optional] double MdNr, [In, MarshalAs(UnmanagedType.BStr), Optional] string MdAdresscode, [In, MarshalAs(UnmanagedType.BStr), Optional] string Absender, [In, MarshalAs(UnmanagedType.BStr), Optional] string Empfaenger, [In, MarshalAs(UnmanagedType.BStr), Optional] string Betreff, [In, MarshalAs(UnmanagedType.BStr), Optional] string VersandText, [In, MarshalAs(UnmanagedType.Currency), Optional] decimal Kosten, [In, MarshalAs(UnmanagedType.BStr), Optional] string Bemerkung, [In, Optional, DefaultParameterValue(false)] bool SteuerBescheid, [In, Optional] int BereichNr, [In, Optional] int VorgangID, [In, MarshalAs(UnmanagedType.BStr), Optional] string Auftrag, [In, Optional] float VZR, [In, MarshalAs(UnmanagedType.BStr), Optional] string AnhangFullName, [In, MarshalAs(UnmanagedType.BStr), Optional] string AnhangDescription, [In, Optional] bool AuftragZuordnen);
        /// <summary>
        /// Reserved is a VARIANT passed by reference in both directions. Anything the server stores
        /// in it replaces the caller's object once the call returns.
        /// </summary>
        [DispId(0x60030008)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool DeleteStorno([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] int BelegID, [In] int PbNr, [In, MarshalAs(UnmanagedType.BStr), Optional] string StornoText, [In, Out, MarshalAs(UnmanagedType.Struct), Optional] ref object Reserved);
        /// <summary>
        /// hWndOwner is a 32-bit int marshaled in and out by reference, so the server may change
        /// the caller's variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030009)]
        bool EditBeleg([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] int PbNr, [In] int ID, [In, Out, MarshalAs(UnmanagedType.I4), Optional] ref int hWndOwner);
        /// <summary>
        /// NewPbNr is copied back after the call, so the caller reads the new PbNr from it. The int
        /// return value is a separate result from the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6003000a)]
        int NewBeleg([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] bool Eingang, [In, Optional] int ZustSbNr, [In, MarshalAs(UnmanagedType.BStr), Optional] string Betreff, [In, Optional] int BereichNr, [In, Optional] int VorgangID, [In, MarshalAs(UnmanagedType.BStr), Optional] string Adresscode, [In, MarshalAs(UnmanagedType.BStr), Optional] string Auftrag, [In, Optional] float VZR, [In, Out, MarshalAs(UnmanagedType.I4), Optional] ref int NewPbNr, [In, Optional] int Versandart);
        /// <summary>
        /// Unlike the methods above, every argument here is required. VZR is marshaled as Currency,
        /// whereas CreateBeleg and NewBeleg take a float VZR, so callers must convert it
        /// accordingly. OutPbNr, OutCreatedBelegID and OutCreatedAttID are filled in by the server
        /// and copied back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6003000b)]
        bool NewDocBeleg([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In, MarshalAs(UnmanagedType.BStr)] string Adresscode, [In, MarshalAs(UnmanagedType.BStr)] string Empfaenger, [In] int BereichNr, [In] int VorgID, [In, MarshalAs(UnmanagedType.BStr)] string Auftrag, [In, MarshalAs(UnmanagedType.Currency)] decimal VZR, [In] int Versandart, [In] bool AddToPortal, [In] int PortalDocType, [In, MarshalAs(UnmanagedType.BStr)] string FullFileName, [In, MarshalAs(UnmanagedType.BStr)] string Betreff, [In] int BescheidID, [In, Out, MarshalAs(UnmanagedType.I4)] ref int OutPbNr, [In, Out, MarshalAs(UnmanagedType.I4)] ref int OutCreatedBelegID, [In, Out, MarshalAs(UnmanagedType.I4)] ref int OutCreatedAttID);
        /// <summary>
        /// Takes NewDocBeleg's parameters plus OwnerHWnd and an AnlageEventHandler. The handler is
        /// passed as a COM interface pointer, and both come just before the three out values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6003000c)]
        bool NewDocBelegEx([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In, MarshalAs(UnmanagedType.BStr)] string Adresscode, [In, MarshalAs(UnmanagedType.BStr)] string Empfaenger, [In] int BereichNr, [In] int VorgID, [In, MarshalAs(UnmanagedType.BStr)] string Auftrag, [In, MarshalAs(UnmanagedType.Currency)] decimal VZR, [In] int Versandart, [In] bool AddToPortal, [In] int PortalDocType, [In, MarshalAs(UnmanagedType.BStr)] string FullFileName, [In, MarshalAs(UnmanagedType.BStr)] string Betreff, [In] int BescheidID, [In] int OwnerHWnd, [In, MarshalAs(UnmanagedType.Interface)] AnlageEventHandler AnlageEventHandler, [In, Out, MarshalAs(UnmanagedType.I4)] ref int OutPbNr, [In, Out, MarshalAs(UnmanagedType.I4)] ref int OutCreatedBelegID, [In, Out, MarshalAs(UnmanagedType.I4)] ref int OutCreatedAttID);
        /// <summary>
        /// Takes NewBeleg's parameters plus OwnerHWnd and trailing Bemerkung, Absender and
        /// Empfaenger. OwnerHWnd sits right after Eingang, so positional calls written for NewBeleg
        /// shift by one slot if switched to this method unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6003000d)]
        int NewBelegEx([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] bool Eingang, [In, Optional] int OwnerHWnd, [In, Optional] int ZustSbNr, [In, MarshalAs(UnmanagedType.BStr), Optional] string Betreff, [In, Optional] int BereichNr, [In, Optional] int VorgangID, [In, MarshalAs(UnmanagedType.BStr), Optional] string Adresscode, [In, MarshalAs(UnmanagedType.BStr), Optional] string Auftrag, [In, Optional] float VZR, [In, Out, MarshalAs(UnmanagedType.I4), Optional] ref int NewPbNr, [In, Optional] int Versandart, [In, MarshalAs(UnmanagedType.BStr), Optional] string Bemerkung, [In, MarshalAs(UnmanagedType.BStr), Optional] string Absender, [In, MarshalAs(UnmanagedType.BStr), Optional] string Empfaenger);
        /// <summary>
        /// Takes the same parameters as NewBelegEx, except that the owner is an object marshaled as
        /// a VARIANT. The server therefore receives whatever type the caller boxes, such as an int
        /// handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6003000e)]
        int NewBelegDialog([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] bool Eingang, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OwnerFormOrHWnd, [In, Optional] int ZustSbNr, [In, MarshalAs(UnmanagedType.BStr), Optional] string Betreff, [In, Optional] int BereichNr, [In, Optional] int VorgangID, [In, MarshalAs(UnmanagedType.BStr), Optional] string Adresscode, [In, MarshalAs(UnmanagedType.BStr), Optional] string Auftrag, [In, Optional] float VZR, [In, Out, MarshalAs(UnmanagedType.I4), Optional] ref int NewPbNr, [In, Optional] int Versandart, [In, MarshalAs(UnmanagedType.BStr), Optional] string Bemerkung, [In, MarshalAs(UnmanagedType.BStr), Optional] string Absender, [In, MarshalAs(UnmanagedType.BStr), Optional] string Empfaenger);
        /// <summary>
        /// Takes NewDocBelegEx's parameters with an int Freigabebriefe inserted after BescheidID.
        /// All later positional arguments therefore move one place.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6003000f)]
        bool NewDocBeleg2([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In, MarshalAs(UnmanagedType.BStr)] string Adresscode, [In, MarshalAs(UnmanagedType.BStr)] string Empfaenger, [In] int BereichNr, [In] int VorgID, [In, MarshalAs(UnmanagedType.BStr)] string Auftrag, [In, MarshalAs(UnmanagedType.Currency)] decimal VZR, [In] int Versandart, [In] bool AddToPortal, [In] int PortalDocType, [In, MarshalAs(UnmanagedType.BStr)] string FullFileName, [In, MarshalAs(UnmanagedType.BStr)] string Betreff, [In] int BescheidID, [In] int Freigabebriefe, [In] int OwnerHWnd, [In, MarshalAs(UnmanagedType.Interface)] AnlageEventHandler AnlageEventHandler, [In, Out, MarshalAs(UnmanagedType.I4)] ref int OutPbNr, [In, Out, MarshalAs(UnmanagedType.I4)] ref int OutCreatedBelegID, [In, Out, MarshalAs(UnmanagedType.I4)] ref int OutCreatedAttID);
        /// <summary>
        /// Takes CreateBelegEx's parameters plus a trailing optional bool IsErledigt. Leaving it
        /// out keeps all earlier positions the same as in CreateBelegEx.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030010)]
        int CreateBeleg2([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] bool Eingang, [In] int Postbuch, [In] int AnSB, [In] DateTime DatumZeit, [In] int Versandart, [In, Optional] double MdNr, [In, MarshalAs(UnmanagedType.BStr), Optional] string MdAdresscode, [In, MarshalAs(UnmanagedType.BStr), Optional] string Absender, [In, MarshalAs(UnmanagedType.BStr), Optional] string Empfaenger, [In, MarshalAs(UnmanagedType.BStr), Optional] string Betreff, [In, MarshalAs(UnmanagedType.BStr), Optional] string VersandText, [In, MarshalAs(UnmanagedType.Currency), Optional] decimal Kosten, [In, MarshalAs(UnmanagedType.BStr), Optional] string Bemerkung, [In, Optional, DefaultParameterValue(false)] bool SteuerBescheid, [In, Optional] int BereichNr, [In, Optional] int VorgangID, [In, MarshalAs(UnmanagedType.BStr), Optional] string Auftrag, [In, Optional] float VZR, [In, MarshalAs(UnmanagedType.BStr), Optional] string AnhangFullName, [In, MarshalAs(UnmanagedType.BStr), Optional] string AnhangDescription, [In, Optional] bool AuftragZuordnen, [In, MarshalAs(UnmanagedType.BStr), Optional] string ErklaerungenClip, [In, Optional] bool IsErledigt);
    }
}
