using System;

namespace Vallalia.ApplicationServices
{
    /// <summary>
    /// A message one running program hands to another (a second start to the first, or a
    /// notification). Subclasses must stay serializable, since the message crosses processes.
    /// </summary>
    [Serializable]
    public abstract class ApplicationMessage
    {
        private readonly Guid id = Guid.NewGuid();

        /// <summary>
        /// Identifies this message instance; a copy that crossed to another process keeps it.
        /// </summary>
        public Guid Id
        {
            get { return this.id; }
        }
    }
}
