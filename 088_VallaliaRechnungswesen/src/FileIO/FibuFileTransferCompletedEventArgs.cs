namespace Vallalia.Rechnungswesen.FileIO
{
    using System;


    /// <summary>
    /// Represents the completion event args of an file transfer method.
    /// </summary>
    public sealed class FibuFileTransferCompletedEventArgs : EventArgs
    {
        internal FibuFileTransferCompletedEventArgs(bool cancelled, Exception error)
        {
            // Null when the transfer ended without an exception.
            this.Error = error;
            // The manager passes false whenever it passes an error.
            this.Cancelled = cancelled;
        }


        /// <summary>
        /// Gets the error. (Contains any error that occurred during the file transfer.)
        /// </summary>
        public Exception Error
        {
            get;
        }


        /// <summary>
        /// Gets a boolean indicating if processing was cancelled.
        /// </summary>
        public bool Cancelled
        {
            get;
        }
    }
}
