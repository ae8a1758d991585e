/*
 * Turns an ExtendedServiceControllerStatus into a short German label for display, with one fixed
 * string for each listed status.
 */
using Vallalia.Kanzlei.Remoting;
using Vallalia.Diagnostics;
using Vallalia.Config;

namespace Vallalia.ServiceProcess
{
    public static class ServiceControllerStatusConverter
    {
        /// <summary>
        /// A stateless mapping. Pending states get a "wird …" phrase and settled states get the
        /// bare participle; for example, StopPending gives "wird beendet" and Stopped gives
        /// "beendet".
        /// </summary>
        public static string ConvertToString(ExtendedServiceControllerStatus status)
        {
            switch (status)
            {
            case ExtendedServiceControllerStatus.None:
                return "wird ermittelt";

            case ExtendedServiceControllerStatus.ContinuePending:
                return "wird fortgesetzt";

            case ExtendedServiceControllerStatus.PausePending:
                return "wird angehalten";

            case ExtendedServiceControllerStatus.Paused:
                return "angehalten";

            case ExtendedServiceControllerStatus.Running:
                return "gestartet";

            case ExtendedServiceControllerStatus.StartPending:
                return "wird gestartet";

            case ExtendedServiceControllerStatus.StopPending:
                return "wird beendet";

            case ExtendedServiceControllerStatus.Stopped:
                return "beendet";

            case ExtendedServiceControllerStatus.AccessDenied:
                return "Zugriff verweigert";

            case ExtendedServiceControllerStatus.Error:
                return "Fehler";

            case ExtendedServiceControllerStatus.NotConfigured:
                return "unkonfiguriert";

            case ExtendedServiceControllerStatus.NotFound:
                return "nicht gefunden";

            // Any value not listed above, such as a number cast to the enum, yields "unbekannt"
            // instead of throwing; None is handled separately as "wird ermittelt".
            default:
                return "unbekannt";
            }
        }
    }
}
