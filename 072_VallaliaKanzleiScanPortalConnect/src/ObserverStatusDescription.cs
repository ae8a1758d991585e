/*
 * Turns an ObserverStateEnum value into two things a caller can show or act on: a text taken from
 * the project's Resources, and one of four ObserverStateType groups. Both methods are stateless
 * switches that neither depend on nor call each other, so a new enum member needs a case in each
 * of them; otherwise it falls through to their defaults.
 */
using Vallalia.Kanzlei.Scan.Portal.Connection.Properties;
using ObserverStateEnum = Vallalia.Portal.Connection.ObserverStateEnum;
using ObserverStateType = Vallalia.Portal.Connection.ObserverStateType;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    public static class ObserverStatusDescription
    {
        /// <summary>
        /// Returns the Resources string whose name is the state's name prefixed with
        /// ObserverStateEnum, so each of the nineteen listed states has its own resource entry.
        /// </summary>
        public static string GetDescription(ObserverStateEnum state)
        {
            switch (state)
            {
                case ObserverStateEnum.Unknown:
                    return Resources.ObserverStateEnumUnknown;

                case ObserverStateEnum.LoadedToPortal:
                    return Resources.ObserverStateEnumLoadedToPortal;

                case ObserverStateEnum.LoadedToSmartFix:
                    return Resources.ObserverStateEnumLoadedToSmartFix;

                case ObserverStateEnum.WaitForStammdaten:
                    return Resources.ObserverStateEnumWaitForStammdaten;

                case ObserverStateEnum.PreparedForProcessing:
                    return Resources.ObserverStateEnumPreparedForProcessing;

                case ObserverStateEnum.Processing:
                    return Resources.ObserverStateEnumProcessing;

                case ObserverStateEnum.ProcessingFinished:
                    return Resources.ObserverStateEnumProcessingFinished;

                case ObserverStateEnum.Verifying:
                    return Resources.ObserverStateEnumVerifying;

                case ObserverStateEnum.VerifyingFinished:
                    return Resources.ObserverStateEnumVerifyingFinished;

                case ObserverStateEnum.Finalize:
                    return Resources.ObserverStateEnumFinalize;

                case ObserverStateEnum.Finished:
                    return Resources.ObserverStateEnumFinished;

                case ObserverStateEnum.FinishedPortal:
                    return Resources.ObserverStateEnumFinishedPortal;

                case ObserverStateEnum.ErrorImportReading:
                    return Resources.ObserverStateEnumErrorImportReading;

                case ObserverStateEnum.ErrorExportWriting:
                    return Resources.ObserverStateEnumErrorExportWriting;

                case ObserverStateEnum.ErrorFinalize:
                    return Resources.ObserverStateEnumErrorFinalize;

                case ObserverStateEnum.Error:
                    return Resources.ObserverStateEnumError;

                case ObserverStateEnum.Deleted:
                    return Resources.ObserverStateEnumDeleted;

                case ObserverStateEnum.MarkedForDelete:
                    return Resources.ObserverStateEnumMarkedForDelete;

                case ObserverStateEnum.ErrorDelete:
                    return Resources.ObserverStateEnumErrorDelete;

                // Any value outside the listed cases, such as an integer cast to the enum, gets
                // the shared default text instead of an exception.
                default:
                    return Resources.ObserverStateEnumDefault;
            }
        }

        /// <summary>
        /// Sorts a state into WarteAufBenutzer, WarteAufDaten, Erledigt or Fehler; only the groups
        /// are returned, so callers can branch on four values instead of nineteen.
        /// </summary>
        public static ObserverStateType GetType(ObserverStateEnum state)
        {
            switch (state)
            {
                case ObserverStateEnum.WaitForStammdaten:
                case ObserverStateEnum.Verifying:
                // Finished lands here, while FinishedPortal below counts as Erledigt; likewise
                // Verifying is here but VerifyingFinished is WarteAufDaten.
                case ObserverStateEnum.Finished:
                    return ObserverStateType.WarteAufBenutzer;

                case ObserverStateEnum.LoadedToPortal:
                case ObserverStateEnum.LoadedToSmartFix:
                case ObserverStateEnum.PreparedForProcessing:
                case ObserverStateEnum.Processing:
                case ObserverStateEnum.ProcessingFinished:
                case ObserverStateEnum.VerifyingFinished:
                case ObserverStateEnum.Finalize:
                case ObserverStateEnum.MarkedForDelete:
                    return ObserverStateType.WarteAufDaten;
                
                case ObserverStateEnum.FinishedPortal:
                case ObserverStateEnum.Deleted:
                    return ObserverStateType.Erledigt;

                // Catches Unknown, Error, ErrorImportReading, ErrorExportWriting, ErrorFinalize,
                // ErrorDelete and any unlisted value, so for example Unknown is reported as Fehler
                // rather than as a waiting state.
                default:
                    return ObserverStateType.Fehler;
            }
        }
    }
}
