/*
 * Wraps a creatable COM class whose methods all run in the COM object; the declarations only fix
 * how arguments cross the boundary. Every parameter is by ref, so the COM side can overwrite any
 * of them. Init and InitEx take a string, a double and a short, plus optional values. Buchen, the
 * Erstelle methods and ÜbernahmeOPOS take a Param string and pass back the Fehler string array.
 */
namespace Vallalia.Interop.VBClasses
{
    using Vallalia.Interop;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("0A933CA5-ECB4-4ECE-AEAF-9CBB2C4F8EB3"), ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ExternesBuchenClass : _ExternesBuchen, ExternesBuchen
    {
        /// <summary>
        /// Returns an int. Fehler is by ref, so the COM side can hand back a different array.
        /// KorrekturErfassung defaults to 0 when omitted.
        /// </summary>
        [DispId(0x60050002), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Buchen([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref short KZHerkunft, [In, Out] ref string[] Fehler, [In, Out, Optional, DefaultParameterValue(0)] ref int KorrekturErfassung);
        [DispId(0x60050003), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CheckZeitraumsdaten([In, Out] ref short buchungsArt, [In, Out] ref short Nummer);
        /// <summary>
        /// When omitted, m_Zeitraum defaults to 0 and m_Datum takes the DateTimeConstant default,
        /// which is stored as ticks.
        /// </summary>
        [DispId(0x60050004), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Init([In, Out, MarshalAs(UnmanagedType.BStr)] ref string m_PrgLw, [In, Out] ref double m_Mandant, [In, Out] ref short m_Buchungsart, [In, Out, Optional, DefaultParameterValue(0)] ref int m_Zeitraum, [DateTimeConstant(0x85103c0cb83c000L), In, Out, Optional] ref DateTime m_Datum);
        [DispId(0x60050005), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Löschen([In, Out] ref int ErfNr);
        /// <summary>
        /// ErstelleDebitor, ErstelleKreditor and ErstelleSachkonto share one signature: Param, the
        /// bool Ueberschreiben and the Fehler array, and each returns bool.
        /// </summary>
        [DispId(0x60050006), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ErstelleDebitor([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref bool Ueberschreiben, [In, Out] ref string[] Fehler);
        [DispId(0x60050007), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ErstelleKreditor([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref bool Ueberschreiben, [In, Out] ref string[] Fehler);
        [DispId(0x60050008), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ErstelleSachkonto([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref bool Ueberschreiben, [In, Out] ref string[] Fehler);
        [DispId(0x60050009), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ÜbernahmeOPOS([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Param, [In, Out] ref string[] Fehler);
        /// <summary>
        /// Matches Init but inserts the bool m_ASP before the optional parameters, so a positional
        /// Init call cannot be switched to InitEx by renaming alone.
        /// </summary>
        [DispId(0x6005000c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool InitEx([In, Out, MarshalAs(UnmanagedType.BStr)] ref string m_PrgLw, [In, Out] ref double m_Mandant, [In, Out] ref short m_Buchungsart, [In, Out] ref bool m_ASP, [In, Out, Optional, DefaultParameterValue(0)] ref int m_Zeitraum, [DateTimeConstant(0x85103c0cb83c000L), In, Out, Optional] ref DateTime m_Datum);
        /// <summary>
        /// The DispIds jump from 0x6005000c to 0x6005000f. Each id must match the one the COM
        /// object reports, or late-bound calls miss the member.
        /// </summary>
        [DispId(0x6005000f), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ExecuteNonQuery([In, Out, MarshalAs(UnmanagedType.BStr)] ref string abfrage, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string arg1, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string arg2, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string arg3, [In, Out] ref DateTime datum1, [In, Out] ref DateTime datum2, [In, Out] ref DateTime datum3);
    }
}
