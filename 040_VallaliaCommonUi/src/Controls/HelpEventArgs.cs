/*
 * Event data carrying the help topic string passed in at construction.
 */
using System;

namespace Vallalia.Common.Ui.Controls
{
    public sealed class HelpEventArgs : EventArgs
    {
        #region Properties
        public string HelpTopic { get; }
        #endregion

        public HelpEventArgs(string helpTopic)
        {
            HelpTopic = helpTopic;
        }
    }
}
