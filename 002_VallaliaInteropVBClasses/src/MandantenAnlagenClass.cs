/*
 * Declares a COM-created class that can also raise events: ComSourceInterfaces names
 * __MandantenAnlagen as its source, and __MandantenAnlagen_Event lets .NET handlers subscribe.
 * Initialize takes a string, a double and EnableNotifications.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[ComSourceInterfaces("Vallalia.Interop.VBClasses.__MandantenAnlagen\0\0")]
	[Guid("E367363E-1807-4E57-B760-3C1B3B7FC8C7")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class MandantenAnlagenClass : _MandantenAnlagen, MandantenAnlagen, __MandantenAnlagen_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		public virtual extern bool Initialize([MarshalAs(UnmanagedType.BStr)] string AppDrv, double MdNummer, bool EnableNotifications);

		/// <summary>
		/// Only DeleteIfAdded has a stated default, false. Any other omitted argument goes as its
		/// type's default value, which is zero for the numbers and null for the strings.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809347)]
		public virtual extern int AddAttachment([MarshalAs(UnmanagedType.BStr)] string FullFileName, [Optional, MarshalAs(UnmanagedType.BStr)] string FriendlyNameWithExtension, [Optional] double ErfNr, [Optional] int Erfassungsart, [Optional] int Zeitraumsnummer, [Optional] double Kontonummer, [Optional] double Gegenkonto, [Optional] double Wirtschaftsgut, [Optional] double Kostenstelle, [Optional, MarshalAs(UnmanagedType.BStr)] string BelegNr, [Optional, DefaultParameterValue(false)] bool DeleteIfAdded, [Optional] int Herkunft);
	}
}
