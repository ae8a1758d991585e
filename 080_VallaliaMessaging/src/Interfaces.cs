/*
 * Declares two COM-visible, IUnknown-based interfaces: a manager that returns a broadcaster for a
 * given laufwerk string and reports whether any broadcaster has active clients, and a broadcaster
 * that pings its registered clients and exposes the logged-in clerk's number and name.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Messaging
{
	[ComVisible(true), Guid("76FBFF10-ED60-4973-A89A-9BC5FC61E44C"), EditorBrowsable(EditorBrowsableState.Never), Description("Verwaltet die Nachrichtenübermittlungsdienste."), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IBroadcasterManager
	{	
		[DispId(1), Description("Erstellt einen neuen für das angeforderte Laufwerk, wenn noch keiner existiert und gibt ihn zurück.")]IBroadcaster RegisterBroadcaster(string laufwerk);
		[DispId(2), Description("Prüft, ob mindestens ein Broadcaster einen aktiven Client hat.")]bool HasActiveClients { get; }
	}

	[ComVisible(true), Guid("CF01DE8D-039B-4D9D-9E75-E204EDF14826"), EditorBrowsable(EditorBrowsableState.Never), Description("Registriert ein Dienst, der die Nachrichten zwischen den Client-Anwendungen übermittelt."), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IBroadcaster
	{
		/// <summary>
		/// The flag decides whether clients that fail to answer are dropped or only checked.
		/// </summary>
		[DispId(1), Description("Prüft die registrierten Clients und verwirft die nicht mehr antwortende.")]
		void PingClients(bool removeNonResponsive);
		/// <summary>
		/// Both clerk properties are read-only here, so callers can change them only through
		/// SetLoggedInSb.
		/// </summary>
		[DispId(2), Description("Die Nummer des angemeldeten Sachbearbeiters. Muss von der anfordernde Anwendung (normalerweise vallalia.authserver.exe) verwaltet werden!")]int LoggedInSbNummer { get; }
		[DispId(3), Description("Der Name des angemeldeten Sachbearbeiters. Muss von der anfordernde Anwendung (normalerweise vallalia.authserver.exe) verwaltet werden!")]string LoggedInSbName { get; }
		/// <summary>
		/// Number and name are set in one call, so the two are always updated together.
		/// </summary>
		[DispId(4)]void SetLoggedInSb(int nummer, string name);
	}
}
