namespace Vallalia.Workflow
{
    /// <summary>
    /// Wirkt sich auf die Sichtbarkeit der Menüs aus.
    /// </summary>
    internal enum WorkflowMode
    {
        /// <summary>
        /// The values are distinct bits, so modes can be combined as flags.
        /// </summary>
        None = 0,

        /// <summary>
        /// Es kann nur erfasst werden, Liste ist "leer".
        /// </summary>
        Erfasst = 1,

        /// <summary>
        /// Es wird nach Vorlage bearbeitet, zu bearbeitende Liste wird angezeigt.
        /// </summary>
        Bearbeitet = 2,

        /// <summary>
        /// Liste mit fertigen, also zum buchen anstehenden Objekten wird angezeigt.
        /// </summary>
        Fertig = 4,

        /// <summary>
        /// Archivierte Belege werden angezeigt.
        /// </summary>
        Archiv = 8,
    }
}
