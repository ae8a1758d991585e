/*
 * Declares a COM-created class whose two methods pass HWnd, a BSTR, two doubles, a VonDatum and
 * BisDatum pair and buchungsArt by value to the registered object; ShowKonto returns an int and
 * ShowOpos a bool.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ComImport]
	[Guid("1A8A58F7-1718-4895-88A2-DC8E9FB1CEAD")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class KontenanzeigeClass : _Kontenanzeige, Kontenanzeige
	{
		/// <summary>
		/// If a caller omits them, CheckTables and SperrenKorrektur go as true, CurKzWaehrung as 0
		/// and NurLesen as false.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		public virtual extern int ShowKonto(int HWnd, [MarshalAs(UnmanagedType.BStr)] string PrgLw, double Mandant, double Konto, DateTime VonDatum, DateTime BisDatum, int buchungsArt, [Optional, DefaultParameterValue(true)] bool CheckTables, [Optional, DefaultParameterValue(true)] bool SperrenKorrektur, [Optional, DefaultParameterValue(0)] int CurKzWaehrung, [Optional, DefaultParameterValue(false)] bool NurLesen);

		/// <summary>
		/// Adds BelegNr and AlleOPOS to ShowKonto's arguments; if omitted, CheckZr and NurLesen go
		/// as false and CurKzWährung as 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809345)]
		public virtual extern bool ShowOpos(int HWnd, [MarshalAs(UnmanagedType.BStr)] string PrgLw, double Mandant, double Konto, [MarshalAs(UnmanagedType.BStr)] string BelegNr, bool AlleOPOS, DateTime VonDatum, DateTime BisDatum, int buchungsArt, [Optional, DefaultParameterValue(true)] bool CheckTables, [Optional, DefaultParameterValue(0)] int CurKzWährung, [Optional, DefaultParameterValue(false)] bool CheckZr, [Optional, DefaultParameterValue(false)] bool NurLesen);
	}
}
