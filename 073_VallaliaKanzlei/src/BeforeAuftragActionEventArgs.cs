namespace Vallalia.Kanzlei
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Provides data for the <see cref="AuftragToolStripMenuItem.BeforeAction"/> event.
    /// </summary>
    public class BeforeAuftragActionEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Creates a new instance of the <see cref="BeforeAuftragActionEventArgs"/> class.
        /// </summary>
        /// <param name="menuItem">The <see cref="AuftragToolStripMenuItem" /> that runs the action.</param>
        protected internal BeforeAuftragActionEventArgs(AuftragToolStripMenuItem menuItem)
        {
            // Rejected here so listeners can always rely on MenuItem being set.
            if (menuItem == null) { throw new ArgumentNullException("menuItem"); }
            MenuItem = menuItem;
        }

        /// <summary>
        /// Setting Cancel, inherited from CancelEventArgs, is how a listener stops the action.
        /// </summary>
        public AuftragToolStripMenuItem MenuItem { get; private set; }
    }
}
