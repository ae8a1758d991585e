/*
 * Wraps a COM coclass for managed callers: constructing SerienbriefClass makes the runtime create
 * the COM object registered under the class GUID, and because no member has a managed body, each
 * method call is forwarded to that object. All nine methods use the same conventions. Strings
 * travel as BSTRs, object results and object parameters as VARIANTs, and ref parameters marked In
 * and Out carry a value in and copy the server's value back. EinzelBrief, EinzelBriefEx and
 * EinzelBrief2 share a leading parameter list and differ in which parameters are in-out and in
 * their trailing extras.
 */
namespace Vallalia.Interop.VBClasses
{
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  
  
  /// <summary>
  /// ComImport marks this as a wrapper for an existing COM coclass, so new SerienbriefClass() goes
  /// through COM creation with the Guid below instead of running managed constructor code. If no
  /// server is registered under that GUID, creation throws a COMException. ComSourceInterfaces
  /// names __Serienbrief as the outgoing source interface. ClassInterfaceType.None stops the
  /// runtime from generating a class interface, so the members reach COM only through the
  /// implemented interfaces. FCanCreate records that the coclass may be instantiated directly.
  /// </summary>
  [global::System.Runtime.InteropServices.ComImportAttribute()]
  [global::System.Runtime.InteropServices.ComSourceInterfacesAttribute(typeof(__Serienbrief))]
  [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
  [global::System.Runtime.InteropServices.GuidAttribute("CDFAB875-E609-45D0-B875-322E1ACFBDE3")]
  [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
  public class SerienbriefClass : _Serienbrief, Serienbrief, __Serienbrief_Event
  {    
    /// <summary>
    /// Dispatch IDs in this class run consecutively from 1610809344 for Init to 1610809352 for
    /// EinzelBrief2, one per method in declaration order. They must equal those in the server's
    /// type library, or late-bound calls reach the wrong member. Init takes two ints by reference,
    /// so the caller must pass assignable variables and should read them again afterwards, because
    /// the server may overwrite them. The result comes back as a VARIANT unwrapped into object; its
    /// runtime type depends on what the server stores, so check it before casting.
    /// </summary>
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809344)]
    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern object Init(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int ChkLSZuordnung, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int ChkLSStepID);
    
    /// <summary>
    /// Both strings are BSTRs passed in and out: the server's value replaces the caller's variable
    /// on return, and a null string crosses as a null BSTR. BereichNr is an in-out 32-bit int. As
    /// with Init, the VARIANT result arrives as object. AppDrv and BereichNr recur as plain inputs
    /// in the letter and mail methods below.
    /// </summary>
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809345)]
    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern object InitEMail(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string BereichLw, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int BereichNr);
    
    /// <summary>
    /// Returns a bool, marshaled as a COM VARIANT_BOOL. AppDrv, BereichNr and UseProg are required
    /// plain inputs. UseProg is 16-bit here, so a value such as 70000 needs an explicit cast, and
    /// unchecked it arrives as 4464 (70000 minus 65536). Adresscode is required and in-out. Every
    /// later parameter is optional. Omitted VorgID, Postbuch and PbEintrag arrive as 0,
    /// AddTimeToVorgTime as true, and the remaining ref parameters as their type's default. Server
    /// writes to those ref parameters reach the caller only when a variable was passed.
    /// </summary>
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809346)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern bool EinzelBrief(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] int BereichNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] short UseProg, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Adresscode, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string TemplateName, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Description, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Auftrag, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] ref float VZR, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int VorgID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int Postbuch, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int PbEintrag, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] ref bool AddTimeToVorgTime, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] ref int SelectBescheid);
    
    /// <summary>
    /// Every parameter is optional, so the method can be called with no arguments. SaveToVorgangID
    /// then defaults to 0, OwnerHWnd to -1, and DelAttachments and DontSaveAttToVorg to false.
    /// Adresscode is the only by-value parameter; all others are by reference and may be written
    /// back. Attachments is an in-out VARIANT, so it accepts any value that fits in a VARIANT. When
    /// omitted, C# passes Type.Missing, which reaches COM as a missing-argument marker rather than
    /// as an empty value. The VARIANT result arrives as object.
    /// </summary>
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809347)]
    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern object SendFormEMail(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(0)] ref int SaveToVorgangID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(-1)] ref int OwnerHWnd, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string ToAdress, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute("")] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Adresscode, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object Attachments, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] ref bool DelAttachments, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] ref bool DontSaveAttToVorg);
    
    /// <summary>
    /// Unlike SendFormEMail, every parameter is by value and the method returns nothing, so no
    /// values or status come back through the signature. A failing HRESULT from the server surfaces
    /// as an exception raised by the runtime. AppDrv is the only required argument. The final two
    /// bools use C#'s own default syntax, which the compiler records much like the attribute pairs
    /// used elsewhere, so callers may omit them too. Omitted BereichNr arrives as 0, ToAdress as
    /// null, and Attachments as Type.Missing.
    /// </summary>
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809348)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SendTextEMail(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int BereichNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(0)] int SaveToVorgangID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ToAdress, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute("")] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Adresscode, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Attachments, 
                    [global::System.Runtime.InteropServices.InAttribute()] bool DelAttachments = false, 
                    [global::System.Runtime.InteropServices.InAttribute()] bool DontSaveAttToVorg = false);
    
    /// <summary>
    /// Keeps EinzelBrief's parameter list unchanged, with the same in-out and optional markings,
    /// and appends two optional BSTR inputs, ProzessGuid and ElementGuid. These are plain strings,
    /// not System.Guid values, so the marshaler does no format checking and passes whatever text
    /// the caller supplies; omitted, they arrive as null. Because the new parameters come last, an
    /// EinzelBrief call still compiles when only the method name is switched, and its positional
    /// arguments keep their places.
    /// </summary>
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809349)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern bool EinzelBriefEx(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] int BereichNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] short UseProg, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Adresscode, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string TemplateName, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Description, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Auftrag, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] ref float VZR, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int VorgID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int Postbuch, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int PbEintrag, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] ref bool AddTimeToVorgTime, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] ref int SelectBescheid, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ProzessGuid, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ElementGuid);
    
    /// <summary>
    /// Works on several addresses at once. Adresscodes is an in-out string array, which COM interop
    /// marshals by default as a SAFEARRAY of BSTRs, so the server can replace the array and the
    /// caller's variable then refers to the returned one. UseProg is an int here, not the short
    /// used by the EinzelBrief methods. DescriptionWithoutExtension is required. BescheidIDs and
    /// UseTemplate are the only optional parameters that come back out, and an omitted BescheidIDs
    /// is passed as Type.Missing. AddTimeToVorgTime defaults to true and ExchangeEmpf to false.
    /// </summary>
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809350)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern bool MakeBrief(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] int BereichNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] int UseProg, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref string[] Adresscodes, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string DescriptionWithoutExtension, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string EmpfaengerAdresscode, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int VorgID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int Postbuch, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int PbEintrag, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object BescheidIDs, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute("")] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string UseTemplate, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool AddTimeToVorgTime, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string OverrideAnrede, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool ExchangeEmpf, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ProzessGuid, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ElementGuid);
    
    /// <summary>
    /// Shares MakeBrief's first five parameters with the same order, types and in-out markings,
    /// then ends with the optional in-out UseTemplate and drops the rest. A MakeBrief call that
    /// omits all later optional arguments except UseTemplate therefore compiles against this method
    /// with only the name changed. As in MakeBrief, Adresscodes must be an assignable array
    /// variable and may refer to a different array on return.
    /// </summary>
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809351)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern bool Serienbrief(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] int BereichNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] int UseProg, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref string[] Adresscodes, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string DescriptionWithoutExtension, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute("")] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string UseTemplate);
    
    /// <summary>
    /// Follows EinzelBriefEx's parameter order but passes Adresscode, Auftrag, VZR,
    /// AddTimeToVorgTime and SelectBescheid by value. Callers can therefore pass literals or
    /// expressions, but no changes come back through those parameters; only TemplateName and
    /// Description remain in-out. The list ends with OwnerHWnd, declared with C# default syntax and
    /// defaulting to -1, like SendFormEMail's parameter of the same name. Switching from
    /// EinzelBriefEx changes how results are read: code that inspected Adresscode or VZR after the
    /// call no longer sees server-written values there.
    /// </summary>
    [global::System.Runtime.InteropServices.DispIdAttribute(1610809352)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern bool EinzelBrief2(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] int BereichNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] short UseProg, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Adresscode, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string TemplateName, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Description, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Auftrag, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] float VZR, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int VorgID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int Postbuch, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int PbEintrag, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool AddTimeToVorgTime, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] int SelectBescheid, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ProzessGuid, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ElementGuid, 
                    [global::System.Runtime.InteropServices.InAttribute()] int OwnerHWnd = -1);
  }
}
