namespace Vallalia.Kanzlei
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Provides data for the <see cref="AuftragToolStripMenuItem.AfterAction"/> event.
    /// </summary>
    public class AfterAuftragActionEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the <see cref="AfterAuftragActionEventArgs"/> class.
        /// </summary>
        /// <param name="menuItem">The <see cref="AuftragToolStripMenuItem" /> that ran the action.</param>
        protected internal AfterAuftragActionEventArgs(AuftragToolStripMenuItem menuItem) : this(menuItem, null) { }

        /// <summary>
        /// Creates a new instance of the <see cref="AfterAuftragActionEventArgs"/> class.
        /// </summary>
        /// <param name="menuItem">The <see cref="AuftragToolStripMenuItem" /> that ran the action.</param>
        /// <param name="error">The error that occurred during the action, if any.</param>
        protected internal AfterAuftragActionEventArgs(AuftragToolStripMenuItem menuItem, Exception error)
        {
            // Both constructors end here, so a null menu item fails at construction rather than
            // when a listener reads MenuItem.
            if (menuItem == null) { throw new ArgumentNullException("menuItem"); }
            MenuItem = menuItem;
            Error = error;
            // Errors are shown unless a listener opts out; this must stay in step with the
            // DefaultValue attribute on ShowError.
            ShowError = true;
        }

        public AuftragToolStripMenuItem MenuItem { get; private set; }

        /// <summary>
        /// Null when the action completed without an error.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// Only a designer hint; the constructor sets the actual starting value.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowError { get; set; } 
    }
}
