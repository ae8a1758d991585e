/*
 * Declares a hidden COM interface with the same ten calls, dispatch ids and parameter lists as
 * ExternesBuchenClass. Code that holds the COM object as this interface reaches the same methods.
 */
namespace Vallalia.Interop.VBClasses
{
    using Vallalia.Interop;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The GUID is the interface id the COM object must answer to, so changing it makes casts to
    /// this interface fail.
    /// </summary>
    [Guid("03B8A33B-D4A7-44F4-95A0-EC9C4E107CD0"), ComImport, TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ExternesBuchen___v0
    {
        /// <summary>
        /// Buchen, ÜbernahmeOPOS and ExecuteNonQuery return int; six of the other calls return
        /// bool. KorrekturErfassung defaults to 0 when omitted.
        /// </summary>
        [DispId(0x60050002), MethodImpl(MethodImplOptions.InternalCall)]
        int Buchen([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref short KZHerkunft, [In, Out] ref string[] Fehler, [In, Out, Optional, DefaultParameterValue(0)] ref int KorrekturErfassung);
        /// <summary>
        /// This is the only call with no return value, so anything it reports comes back through
        /// the two by-ref shorts or an exception.
        /// </summary>
        [DispId(0x60050003), MethodImpl(MethodImplOptions.InternalCall)]
        void CheckZeitraumsdaten([In, Out] ref short buchungsArt, [In, Out] ref short Nummer);
        /// <summary>
        /// Init and InitEx differ only by m_ASP. When omitted, both give m_Zeitraum 0 and m_Datum
        /// the DateTimeConstant default.
        /// </summary>
        [DispId(0x60050004), MethodImpl(MethodImplOptions.InternalCall)]
        bool Init([In, Out, MarshalAs(UnmanagedType.BStr)] ref string m_PrgLw, [In, Out] ref double m_Mandant, [In, Out] ref short m_Buchungsart, [In, Out, Optional, DefaultParameterValue(0)] ref int m_Zeitraum, [DateTimeConstant(0x85103c0cb83c000L), In, Out, Optional] ref DateTime m_Datum);
        [DispId(0x60050005), MethodImpl(MethodImplOptions.InternalCall)]
        bool Löschen([In, Out] ref int ErfNr);
        [DispId(0x60050006), MethodImpl(MethodImplOptions.InternalCall)]
        bool ErstelleDebitor([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref bool Ueberschreiben, [In, Out] ref string[] Fehler);
        [DispId(0x60050007), MethodImpl(MethodImplOptions.InternalCall)]
        bool ErstelleKreditor([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref bool Ueberschreiben, [In, Out] ref string[] Fehler);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60050008)]
        bool ErstelleSachkonto([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref bool Ueberschreiben, [In, Out] ref string[] Fehler);
        /// <summary>
        /// Unlike the Erstelle calls, ÜbernahmeOPOS has no Ueberschreiben flag and returns an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60050009)]
        int ÜbernahmeOPOS([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref string[] Fehler);
        [DispId(0x6005000c), MethodImpl(MethodImplOptions.InternalCall)]
        bool InitEx([In, Out, MarshalAs(UnmanagedType.BStr)] ref string m_PrgLw, [In, Out] ref double m_Mandant, [In, Out] ref short m_Buchungsart, [In, Out] ref bool m_ASP, [In, Out, Optional, DefaultParameterValue(0)] ref int m_Zeitraum, [DateTimeConstant(0x85103c0cb83c000L), In, Out, Optional] ref DateTime m_Datum);
        /// <summary>
        /// Returns an int. The three DateTime arguments are exchanged by ref, like the four
        /// strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6005000f)]
        int ExecuteNonQuery([In, Out, MarshalAs(UnmanagedType.BStr)] ref string abfrage, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string arg1, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string arg2, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string arg3, [In, Out] ref DateTime datum1, [In, Out] ref DateTime datum2, [In, Out] ref DateTime datum3);
    }
}
