/*
 * Declares a hidden COM interface that lets managed code call an unmanaged object. Each method
 * takes a driver string first, then field values, an owner window or output variables. The methods
 * return an int or a bool, and some also write values back through ref arguments. The runtime
 * matches each method to the unmanaged side by dispatch id and by slot order. It converts strings
 * to BSTR, decimals to CURRENCY and DateTime to OLE DATE. The methods with numbered or Ex names
 * repeat an earlier signature with extra parameters.
 */
namespace Vallalia.Interop.VBClasses {
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// ComImport without an InterfaceType attribute makes the runtime treat this as a dual
    /// interface. Method declaration order must therefore match the unmanaged vtable, and
    /// inserting, removing or reordering methods sends calls to the wrong slot. The GUID must equal
    /// the unmanaged interface id, or the cast to this interface fails.
    /// </summary>
    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    [GuidAttribute("A7ED3D04-C4CF-4B19-BC20-1E7CAE52D837")]
    public interface PbEdit___v3 {
        
        /// <summary>
        /// The first six parameters are required. Every later one is Optional, so a caller may
        /// leave it out and the compiler supplies a default; SteuerBescheid gets an explicit false.
        /// Kosten crosses as CURRENCY, which keeps four decimal places, and DatumZeit crosses as an
        /// OLE DATE. The argument list is the same as CreateBeleg with a trailing ErklaerungenClip.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809350)]
        int CreateBelegEx([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] bool Eingang, [In()] int Postbuch, [In()] int AnSB, [In()] System.DateTime DatumZeit, [In()] int Versandart, [In()] [Optional()] double MdNr, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string MdAdresscode, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Absender, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Empfaenger, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Betreff, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string VersandText, [In()] [Optional()] [MarshalAs(UnmanagedType.Currency)] decimal Kosten, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Bemerkung, [In()] [Optional()] [DefaultParameterValueAttribute(false)] bool SteuerBescheid, [In()] [Optional()] int BereichNr, [In()] [Optional()] int VorgangID, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [Optional()] float VZR, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string AnhangFullName, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string AnhangDescription, [In()] [Optional()] bool AuftragZuordnen, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string ErklaerungenClip);
        
        /// <summary>
        /// This is the shortest of the three create signatures. CreateBelegEx appends
        /// ErklaerungenClip, and CreateBeleg2 appends that plus IsErledigt. Code written against
        /// this signature moves to either of them just by adding trailing arguments. The int result
        /// comes straight back from the unmanaged call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809351)]
        int CreateBeleg([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] bool Eingang, [In()] int Postbuch, [In()] int AnSB, [In()] System.DateTime DatumZeit, [In()] int Versandart, [In()] [Optional()] double MdNr, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string MdAdresscode, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Absender, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Empfaenger, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Betreff, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string VersandText, [In()] [Optional()] [MarshalAs(UnmanagedType.Currency)] decimal Kosten, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Bemerkung, [In()] [Optional()] [DefaultParameterValueAttribute(false)] bool SteuerBescheid, [In()] [Optional()] int BereichNr, [In()] [Optional()] int VorgangID, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [Optional()] float VZR, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string AnhangFullName, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string AnhangDescription, [In()] [Optional()] bool AuftragZuordnen);
        
        /// <summary>
        /// Reserved is a by-reference VARIANT, so the unmanaged side can read and replace the
        /// object in the caller's variable. BelegID comes before PbNr here, while EditBeleg and
        /// PbMainClass.DeleteBeleg take PbNr first. Both are int, so swapped arguments still
        /// compile but pass the wrong values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809352)]
        bool DeleteStorno([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] int BelegID, [In()] int PbNr, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string StornoText, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object Reserved);
        
        /// <summary>
        /// hWndOwner is a by-reference 32-bit int. A handle held as IntPtr must be narrowed to int
        /// before the call, and the variable may hold a different value afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809353)]
        bool EditBeleg([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] int PbNr, [In()] int ID, [In()] [Out()] [Optional()] ref int hWndOwner);
        
        /// <summary>
        /// NewPbNr is in/out, so its value on return is written by the unmanaged side, separately
        /// from the int result. VZR is a float here, whereas the NewDocBeleg methods take it as a
        /// CURRENCY decimal.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809354)]
        int NewBeleg([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] bool Eingang, [In()] [Optional()] int ZustSbNr, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Betreff, [In()] [Optional()] int BereichNr, [In()] [Optional()] int VorgangID, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Adresscode, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [Optional()] float VZR, [In()] [Out()] [Optional()] ref int NewPbNr, [In()] [Optional()] int Versandart);
        
        /// <summary>
        /// None of these parameters is optional, so every argument must be given. The three Out ref
        /// ints carry values back alongside the bool result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809355)]
        bool NewDocBeleg([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] [MarshalAs(UnmanagedType.BStr)] string Adresscode, [In()] [MarshalAs(UnmanagedType.BStr)] string Empfaenger, [In()] int BereichNr, [In()] int VorgID, [In()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [MarshalAs(UnmanagedType.Currency)] decimal VZR, [In()] int Versandart, [In()] bool AddToPortal, [In()] int PortalDocType, [In()] [MarshalAs(UnmanagedType.BStr)] string FullFileName, [In()] [MarshalAs(UnmanagedType.BStr)] string Betreff, [In()] int BescheidID, [In()] [Out()] ref int OutPbNr, [In()] [Out()] ref int OutCreatedBelegID, [In()] [Out()] ref int OutCreatedAttID);
        
        /// <summary>
        /// Same as NewDocBeleg, with OwnerHWnd and AnlageEventHandler inserted before the three
        /// output refs. The handler crosses as a COM interface pointer, so the object passed must
        /// implement that interface for the unmanaged side to call it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809356)]
        bool NewDocBelegEx([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] [MarshalAs(UnmanagedType.BStr)] string Adresscode, [In()] [MarshalAs(UnmanagedType.BStr)] string Empfaenger, [In()] int BereichNr, [In()] int VorgID, [In()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [MarshalAs(UnmanagedType.Currency)] decimal VZR, [In()] int Versandart, [In()] bool AddToPortal, [In()] int PortalDocType, [In()] [MarshalAs(UnmanagedType.BStr)] string FullFileName, [In()] [MarshalAs(UnmanagedType.BStr)] string Betreff, [In()] int BescheidID, [In()] int OwnerHWnd, [In()] [MarshalAs(UnmanagedType.Interface)] AnlageEventHandler AnlageEventHandler, [In()] [Out()] ref int OutPbNr, [In()] [Out()] ref int OutCreatedBelegID, [In()] [Out()] ref int OutCreatedAttID);
        
        /// <summary>
        /// Compared with NewBeleg, OwnerHWnd is inserted as the third argument, and Bemerkung,
        /// Absender and Empfaenger are appended. Positional calls written for NewBeleg therefore
        /// shift by one from the third argument on.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809357)]
        int NewBelegEx([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] bool Eingang, [In()] [Optional()] int OwnerHWnd, [In()] [Optional()] int ZustSbNr, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Betreff, [In()] [Optional()] int BereichNr, [In()] [Optional()] int VorgangID, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Adresscode, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [Optional()] float VZR, [In()] [Out()] [Optional()] ref int NewPbNr, [In()] [Optional()] int Versandart, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Bemerkung, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Absender, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Empfaenger);
        
        /// <summary>
        /// Same parameter list as NewBelegEx, except the owner is an object marshalled as a
        /// VARIANT. Values of different types can go in that slot, and the unmanaged side decides
        /// how to read them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809358)]
        int NewBelegDialog([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] bool Eingang, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object OwnerFormOrHWnd, [In()] [Optional()] int ZustSbNr, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Betreff, [In()] [Optional()] int BereichNr, [In()] [Optional()] int VorgangID, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Adresscode, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [Optional()] float VZR, [In()] [Out()] [Optional()] ref int NewPbNr, [In()] [Optional()] int Versandart, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Bemerkung, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Absender, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Empfaenger);
        
        /// <summary>
        /// This is NewDocBelegEx with an int Freigabebriefe inserted before OwnerHWnd. All other
        /// arguments and the three output refs keep their relative order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809359)]
        bool NewDocBeleg2([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] [MarshalAs(UnmanagedType.BStr)] string Adresscode, [In()] [MarshalAs(UnmanagedType.BStr)] string Empfaenger, [In()] int BereichNr, [In()] int VorgID, [In()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [MarshalAs(UnmanagedType.Currency)] decimal VZR, [In()] int Versandart, [In()] bool AddToPortal, [In()] int PortalDocType, [In()] [MarshalAs(UnmanagedType.BStr)] string FullFileName, [In()] [MarshalAs(UnmanagedType.BStr)] string Betreff, [In()] int BescheidID, [In()] int Freigabebriefe, [In()] int OwnerHWnd, [In()] [MarshalAs(UnmanagedType.Interface)] AnlageEventHandler AnlageEventHandler, [In()] [Out()] ref int OutPbNr, [In()] [Out()] ref int OutCreatedBelegID, [In()] [Out()] ref int OutCreatedAttID);
        
        /// <summary>
        /// This is CreateBelegEx plus a trailing optional IsErledigt, which arrives as false, the
        /// bool default, when left out. The dispatch ids in this interface run consecutively from
        /// 1610809350 to 1610809360. Late-bound calls need each id to match the unmanaged type
        /// library.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1610809360)]
        int CreateBeleg2([In()] [MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] bool Eingang, [In()] int Postbuch, [In()] int AnSB, [In()] System.DateTime DatumZeit, [In()] int Versandart, [In()] [Optional()] double MdNr, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string MdAdresscode, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Absender, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Empfaenger, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Betreff, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string VersandText, [In()] [Optional()] [MarshalAs(UnmanagedType.Currency)] decimal Kosten, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Bemerkung, [In()] [Optional()] [DefaultParameterValueAttribute(false)] bool SteuerBescheid, [In()] [Optional()] int BereichNr, [In()] [Optional()] int VorgangID, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string Auftrag, [In()] [Optional()] float VZR, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string AnhangFullName, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string AnhangDescription, [In()] [Optional()] bool AuftragZuordnen, [In()] [Optional()] [MarshalAs(UnmanagedType.BStr)] string ErklaerungenClip, [In()] [Optional()] bool IsErledigt);
    }
}
