using System;

namespace DrariRia.Firmenfreigabe
{
    /// <summary>
    /// Aufgabe beim Eintragen bzw. entfernen eines Datensatzes aus einer Firma.
    /// </summary>
    [Serializable]
    public class FirmReleaseTask
    {
        /// <summary>
        /// Immutable: Add replaces a task instead of changing its command.
        /// </summary>
        public FirmReleaseTask(long firmaId, long id,FirmReleaseTaskCommand command)
        {
            this.FirmaId = firmaId;
            this.Id = id;
            this.Command = command;

        }
        /// <summary>
        /// aktuell: Firmanummer&gt;0, manchmal 0
        /// </summary>
        public long FirmaId { get; }

        /// <summary>
        /// Datensatz Id
        /// </summary>
        public long Id { get; }

        public FirmReleaseTaskCommand Command
        {
            get; 
        }
    }
}
