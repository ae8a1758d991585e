/*
 * Turns an observer state into user-facing text from the project resources, and sorts states into
 * four ObserverStateType groups. The two methods are independent switches over the same enum, and
 * each one sends any unlisted or undefined value to its default branch.
 */
namespace Vallalia.Portal.Connection
{
    public static class ObserverStatusDescription
    {
        /// <summary>
        /// Each named state maps to the resource with the same suffix. Values without a case, such
        /// as integers cast to the enum, return the ObserverStateEnumDefault text instead of
        /// throwing.
        /// </summary>
        public static string GetDescription(ObserverStateEnum state)
        {
            switch (state)
            {
                case ObserverStateEnum.Unknown:
                    return Properties.Resources.ObserverStateEnumUnknown;
                case ObserverStateEnum.LoadedToPortal:
                    return Properties.Resources.ObserverStateEnumLoadedToPortal;
                case ObserverStateEnum.LoadedToSmartFix:
                    return Properties.Resources.ObserverStateEnumLoadedToSmartFix;
                case ObserverStateEnum.WaitForStammdaten:
                    return Properties.Resources.ObserverStateEnumWaitForStammdaten;
                case ObserverStateEnum.PreparedForProcessing:
                    return Properties.Resources.ObserverStateEnumPreparedForProcessing;
                case ObserverStateEnum.Processing:
                    return Properties.Resources.ObserverStateEnumProcessing;
                case ObserverStateEnum.ProcessingFinished:
                    return Properties.Resources.ObserverStateEnumProcessingFinished;
                case ObserverStateEnum.Verifying:
                    return Properties.Resources.ObserverStateEnumVerifying;
                case ObserverStateEnum.VerifyingFinished:
                    return Properties.Resources.ObserverStateEnumVerifyingFinished;
                case ObserverStateEnum.Finalize:
                    return Properties.Resources.ObserverStateEnumFinalize;
                case ObserverStateEnum.Finished:
                    return Properties.Resources.ObserverStateEnumFinished;
                case ObserverStateEnum.FinishedPortal:
                    return Properties.Resources.ObserverStateEnumFinishedPortal;
                case ObserverStateEnum.ErrorImportReading:
                    return Properties.Resources.ObserverStateEnumErrorImportReading;
                case ObserverStateEnum.ErrorExportWriting:
                    return Properties.Resources.ObserverStateEnumErrorExportWriting;
                case ObserverStateEnum.ErrorFinalize:
                    return Properties.Resources.ObserverStateEnumErrorFinalize;
                case ObserverStateEnum.Error:
                    return Properties.Resources.ObserverStateEnumError;
                case ObserverStateEnum.Deleted:
                    return Properties.Resources.ObserverStateEnumDeleted;
                case ObserverStateEnum.MarkedForDelete:
                    return Properties.Resources.ObserverStateEnumMarkedForDelete;
                case ObserverStateEnum.ErrorDelete:
                    return Properties.Resources.ObserverStateEnumErrorDelete;
                default:
                    return Properties.Resources.ObserverStateEnumDefault;
            }
        }

        /// <summary>
        /// Assigns each state to one group; the grouping does not follow the state names, so pairs
        /// like Verifying and VerifyingFinished can land in different groups.
        /// </summary>
        public static ObserverStateType GetType(ObserverStateEnum state)
        {
            switch (state)
            {
                // Unknown, every Error state and any value not listed elsewhere share the Fehler
                // group, because default falls into the same branch.
                case ObserverStateEnum.Unknown:
                case ObserverStateEnum.Error:
                case ObserverStateEnum.ErrorImportReading:
                case ObserverStateEnum.ErrorExportWriting:
                case ObserverStateEnum.ErrorFinalize:
                case ObserverStateEnum.ErrorDelete:
                default:
                    return ObserverStateType.Fehler;
                // Loading, preparation, processing, VerifyingFinished, Finalize and
                // MarkedForDelete give WarteAufDaten, while Verifying itself is placed under
                // WarteAufBenutzer below.
                case ObserverStateEnum.LoadedToPortal:
                case ObserverStateEnum.LoadedToSmartFix:
                case ObserverStateEnum.PreparedForProcessing:
                case ObserverStateEnum.Processing:
                case ObserverStateEnum.ProcessingFinished:
                case ObserverStateEnum.VerifyingFinished:
                case ObserverStateEnum.Finalize:
                case ObserverStateEnum.MarkedForDelete:
                    return ObserverStateType.WarteAufDaten;
                // WaitForStammdaten, Verifying and Finished give WarteAufBenutzer. Finished
                // belongs here, but FinishedPortal is treated as Erledigt.
                case ObserverStateEnum.WaitForStammdaten:
                case ObserverStateEnum.Verifying:
                case ObserverStateEnum.Finished:
                    return ObserverStateType.WarteAufBenutzer;
                // Only Deleted and FinishedPortal count as Erledigt, so no other state, including
                // Finished, reaches this group.
                case ObserverStateEnum.Deleted:
                case ObserverStateEnum.FinishedPortal:
                    return ObserverStateType.Erledigt;
            }
        }
    }
}
