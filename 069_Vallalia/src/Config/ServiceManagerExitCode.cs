using System;

namespace Vallalia.Config {
    /// <summary>
    /// Liefert die möglichen Rückgabewerte des Programms <c>VallaliaIndexingServiceManager.exe</c>.
    /// </summary>
    [Serializable]
    public enum ServiceManagerExitCode {
        /// <summary>
        /// Kein Problem.
        /// </summary>
        Ok = 0,
        /// <summary>
        /// Laufwerksangaben in der lokalen Datenbankkonfiguration.
        /// </summary>
        NoInstallDrive = 1,
        /// <summary>
        /// Angaben des Indizierungsdienstes unvollständig.
        /// </summary>
        ConfigIncomplete = 2,
        /// <summary>
        /// Fehler bei der Ausführung.
        /// </summary>
        Error = 3,
        /// <summary>
        /// Benutzer benötigt Administrationsrechte.
        /// </summary>
        CantElevate = 4,
        /// <summary>
        /// Benutzer ist kein lokaler Administrator.
        /// </summary>
        NotLocalAdmin = 5,
        /// <summary>
        /// Anwendung wurde mit dem Parameter <c>-subsequent</c> gestartet, aber der erste Prozess hat seine Verarbeitung abgebrochen.
        /// </summary>
        SubsequentInstance = 6
    }
}
