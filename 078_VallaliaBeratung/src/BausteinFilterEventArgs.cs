using Vallalia.Beratung.Filter;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Stellt Daten für Ereignisse bereit, die in Bausteinen auftreten, wenn Filter verändert werden.
    /// </summary>
    public class BausteinFilterEventArgs : System.EventArgs
    {
        /// <summary>
        /// Never null, so handlers can read Filter without checking it.
        /// </summary>
        private readonly BausteinFilterBase filter;

        /// <summary>
        /// Initialisiert ein neues <see cref="BausteinFilterEventArgs"/>.
        /// </summary>
        /// <param name="filter">Der Filter.</param>
        public BausteinFilterEventArgs(BausteinFilterBase filter)
        {
            // A null filter is rejected here rather than surfacing later in a handler.
            if (filter == null)
                throw new System.ArgumentNullException("filter");

            this.filter = filter;
        }

        /// <summary>
        /// Ruft den Filter ab.
        /// </summary>
        public BausteinFilterBase Filter
        {
            get { return filter; }
        }
    }
}
