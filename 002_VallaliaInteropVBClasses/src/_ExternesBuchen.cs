#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Default interface of ExternesBuchenClass, with the members the class implements. Its type library GUID is not
    /// known here, so it is declared without one.
    /// </summary>
    public interface _ExternesBuchen
    {
        [DispId(0x60050002), MethodImpl(MethodImplOptions.InternalCall)]
        int Buchen([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref short KZHerkunft, [In, Out] ref string[] Fehler, [In, Out, Optional, DefaultParameterValue(0)] ref int KorrekturErfassung);

        [DispId(0x60050003), MethodImpl(MethodImplOptions.InternalCall)]
        void CheckZeitraumsdaten([In, Out] ref short buchungsArt, [In, Out] ref short Nummer);

        [DispId(0x60050004), MethodImpl(MethodImplOptions.InternalCall)]
        bool Init([In, Out, MarshalAs(UnmanagedType.BStr)] ref string m_PrgLw, [In, Out] ref double m_Mandant, [In, Out] ref short m_Buchungsart, [In, Out, Optional, DefaultParameterValue(0)] ref int m_Zeitraum, [DateTimeConstant(0x85103c0cb83c000L), In, Out, Optional] ref DateTime m_Datum);

        [DispId(0x60050005), MethodImpl(MethodImplOptions.InternalCall)]
        bool Löschen([In, Out] ref int ErfNr);

        [DispId(0x60050006), MethodImpl(MethodImplOptions.InternalCall)]
        bool ErstelleDebitor([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref bool Ueberschreiben, [In, Out] ref string[] Fehler);

        [DispId(0x60050007), MethodImpl(MethodImplOptions.InternalCall)]
        bool ErstelleKreditor([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref bool Ueberschreiben, [In, Out] ref string[] Fehler);

        [DispId(0x60050008), MethodImpl(MethodImplOptions.InternalCall)]
        bool ErstelleSachkonto([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref bool Ueberschreiben, [In, Out] ref string[] Fehler);

        [DispId(0x60050009), MethodImpl(MethodImplOptions.InternalCall)]
        int ÜbernahmeOPOS([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref string[] Fehler);

        [DispId(0x6005000c), MethodImpl(MethodImplOptions.InternalCall)]
        bool InitEx([In, Out, MarshalAs(UnmanagedType.BStr)] ref string m_PrgLw, [In, Out] ref double m_Mandant, [In, Out] ref short m_Buchungsart, [In, Out] ref bool m_ASP, [In, Out, Optional, DefaultParameterValue(0)] ref int m_Zeitraum, [DateTimeConstant(0x85103c0cb83c000L), In, Out, Optional] ref DateTime m_Datum);

        [DispId(0x6005000f), MethodImpl(MethodImplOptions.InternalCall)]
        int ExecuteNonQuery([In, Out, MarshalAs(UnmanagedType.BStr)] ref string abfrage, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string arg1, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string arg2, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string arg3, [In, Out] ref DateTime datum1, [In, Out] ref DateTime datum2, [In, Out] ref DateTime datum3);
    }
}
