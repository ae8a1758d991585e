/*
 * Declares the COM-visible contract through which a client picks, fetches and stores files and
 * gets the results as IRemoteFile objects that pair a local path with the client-side name.
 * Strings cross as BSTRs and booleans as Win32 BOOL values.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.DirectCopy
{
	/// <summary>
	/// The fixed GUID is the interface identity that COM clients bind to, so changing it or
	/// reordering members breaks existing callers.
	/// </summary>
	[Guid("7F778802-6905-4d9e-8043-B7D41C5A019F")]
	[ComVisible(true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IComDirectCopy
	{
		/// <summary>
		/// A SafeArray of VARIANTs lets late-bound script clients iterate the result, with each
		/// element wrapping an IRemoteFile.
		/// </summary>
		[Description("Lädt mehrere Dokumente vom Client Computer. Gibt leeren Array zurück wenn Vorgang abgebrochen wurde")]
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
		[DispId(10)]
		IRemoteFile[] GetFiles();

		[Description("Lädt ein Dokument vom Client Computer. Gibt null zurück wenn der Vorgang abgebrochen wurde.")]
		[DispId(20)]
		IRemoteFile GetFile();

		[Description("Lädt mehrere Dokumente vom Client Computer. Filtert die Dokumente nach angebgen Filter. Gibt leeren Array zurück wenn Vorgang abgebrochen wurde")]
		[DispId(40)]
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
		IRemoteFile[] GetFilesEx([In][MarshalAs(UnmanagedType.BStr)]String filter);

		[Description("Lädt ein Dokument vom Client Computer. Filtert die Dokumente nach angebgen Filter. Gibt null zurück wenn der Vorgang abgebrochen wurde.")]
		[DispId(50)]
		IRemoteFile GetFileEx([In][MarshalAs(UnmanagedType.BStr)]String filter);

		[Description("Speichert eine Datei auf dem Remote File System. Filtert die Dokumente nach angebgen Filter. Gibt true zurück wenn das speichern erfolgreich war,")]
		[DispId(60)]
		[return: MarshalAs(UnmanagedType.Bool)]
		bool PutFile([In][MarshalAs(UnmanagedType.BStr)]String filter, [In][MarshalAs(UnmanagedType.BStr)]String fullpath, [In][MarshalAs(UnmanagedType.BStr)]String filename);

		/// <summary>
		/// DispIds are explicit and do not follow declaration order; late-bound callers invoke by
		/// these numbers, so they must stay unchanged. HWnd arrives as a 32-bit int.
		/// </summary>
		[Description("Initialisiert Direct.Copy und gibt bei erfolgreicher Initialisierung true zurück.")]
		[DispId(30)]
		[return: MarshalAs(UnmanagedType.Bool)]
		bool Initialize(int HWnd, [In][MarshalAs(UnmanagedType.BStr)]String wmdrive);
	}

	[ComVisible(true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("56AAAEA3-D1AB-44b2-B0AE-9F1A4AFBFFBE")]
	public interface IRemoteFile
	{
		[Description("Pfad zur Datei im lokalen Dateisystem.")]
		String Filename { get; }

		[Description("Dateiname in dem Client Dateisystem.")]
		String RemoteFilename { get; }
	}
}
