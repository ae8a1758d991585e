using System;

namespace Vallalia.Interop.Kanzleiorganisation
{
    /// <summary>
    /// A mail module (<see cref="HTMLMail"/>, <see cref="Kanzlei.Mailversand"/>) that a <see cref="MailJob"/> starts:
    /// it reports through <see cref="Done"/> when a mail it was given has been handed on or has failed.
    /// </summary>
    public interface IMailModul
    {
        /// <summary>
        /// Raised for every mail of the module; <see cref="System.ComponentModel.AsyncCompletedEventArgs.UserState"/>
        /// tells which one.
        /// </summary>
        event EventHandler<MailCompletedEventArgs> Done;

        /// <summary>
        /// Brings the mail of <paramref name="job"/> to the front.
        /// </summary>
        void BringToFront(MailJob job);
    }
}
