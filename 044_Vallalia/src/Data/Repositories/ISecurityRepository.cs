using System;
using Vallalia.Security;

namespace Vallalia.Data.Repositories {
    /// <summary>
    /// All checks apply to the user currently signed in, never to a passed user.
    /// </summary>
    public interface ISecurityRepository : IRepository, IDisposable {
        /// <summary>
        /// Prüft ob der angemeldete User die angegebene Privilege zu der angebenenen Bereichsnummer darf 
        /// </summary>
        bool CheckPermission(Privilege privilege, int bereichNr, long objectId);

        /// <summary>
        /// Prüft ob der angemeldete Central-User die angegebene Privilege darf 
        /// </summary>
        bool CheckPermission(CentralPrivilege privilege);
        /// <summary>
        /// Prüft ob der angemeldete Mandanten-User die angegebene Privilege darf 
        /// </summary>
        bool CheckPermission(MandantPrivilege privilege, long mandantId);

        /// <summary>
        /// Prüft ob der angemeldete User die angegebene Privilege der Kanzlei darf 
        /// </summary>
        bool CheckPermission(KanzleiPrivilege privilege, int bereichNr);

        /// <summary>
        /// Prüft ob mit der aktuellen Lizenz das Feature für den übergeben Mandanten aufgerufen werden kann 
        /// </summary>
        /// <param name="mandantId">Mandant Ident</param>
        /// <param name="featureId">Feature Id</param>
        /// <param name="count">Anzahl</param>
        /// <param name="message">Ausgabe an den Anwender</param>
        bool CheckWebLizenz(long mandantId, int featureId, int count, out string message);
    }
}
