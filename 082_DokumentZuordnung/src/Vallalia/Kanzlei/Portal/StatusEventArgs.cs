namespace Vallalia.Kanzlei.Portal
{
    using System;

    /// <summary>
    /// Step of a portal request, as the portal managers report their progress.
    /// Written from the callers; the order of the members is a guess.
    /// </summary>
    public enum StatusEnum
    {
        RequestSend,
        ResponseWait,
        ResponseReading,
        ResponseAnalyze
    }

    /// <summary>
    /// Outcome of a portal request (written from the callers; order a guess).
    /// </summary>
    public enum ResponseEnum
    {
        Ok,
        Error
    }

    /// <summary>
    /// Progress of a portal request: its step and a text for the user.
    /// </summary>
    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(StatusEnum status, string message)
        {
            Status = status;
            Message = message;
        }

        public StatusEnum Status { get; }

        public string Message { get; }
    }

    /// <summary>
    /// End of a portal request: its outcome and, on error, the error text.
    /// </summary>
    public class RequestCompleteEventArgs : EventArgs
    {
        public RequestCompleteEventArgs(ResponseEnum response, string error)
        {
            Response = response;
            Error = error;
        }

        public ResponseEnum Response { get; }

        public string Error { get; }
    }
}
