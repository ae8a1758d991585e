/*
 * Defines the workflow exception that callers are meant to catch and handle. A factory turns a
 * license check result into an exception with a fixed German user message. Another method wraps
 * the exception in a WCF fault whose detail is built from it.
 */
using System;
using System.Runtime.Serialization;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Ausnahme in workflow, die vom Benutzer abgefangen und behandelt werden soll.
    /// </summary>
    [Serializable]
    public sealed class WorkflowException : Exception
    {
        public WorkflowException(string message) : base(message)
        {
        }

        public WorkflowException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public WorkflowException()
        {
        }

        /// <summary>
        /// Deserialization constructor required for the [Serializable] exception; it restores the
        /// base state from the SerializationInfo.
        /// </summary>
        private WorkflowException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Erstellt eine <see cref="WorkflowException"/> anhand des Lizensierungsergebnisses.
        /// </summary>
        /// <param name="result">Ergebnis des Lizenzprüfung.</param>
        /// <returns>Eine neue <see cref="WorkflowException"/></returns>
        public static WorkflowException FromLicenceCheck(Lizenzen.LicenseCheckResult result)
        {
            // Five missing-license and configuration results share one general message. Any
            // unlisted result, such as an undefined enum value, throws ArgumentException instead
            // of returning an exception. For example, Expired yields the expiry message.
            return new WorkflowException(result switch
            {
                Lizenzen.LicenseCheckResult.MissingLizenz
                or Lizenzen.LicenseCheckResult.MissingModule
                or Lizenzen.LicenseCheckResult.MissingConfig
                or Lizenzen.LicenseCheckResult.NoServer
                or Lizenzen.LicenseCheckResult.NoVallaliaWorkflow => "Für vallalia.workflow liegt keine Lizenz vor.",
                Lizenzen.LicenseCheckResult.NotForMandant => "Für diesen Mandanten liegt keine Lizenz für vallalia.workflow vor.",
                Lizenzen.LicenseCheckResult.Expired => "Die Lizenz für vallalia.workflow ist abgelaufen.",
                Lizenzen.LicenseCheckResult.ExceedCounter => "Die lizenzierte Anzahl der Erfassungen wurde für den aktuellen Monat überschritten.",
                _ => throw new ArgumentException("Ungültiger Lizenzstatus."),
            });
        }

        /// <summary>
        /// Erstellt eine <see cref="System.ServiceModel.FaultException{TDetail}"/>.
        /// </summary>
        public System.ServiceModel.FaultException<Web.WorkflowExceptionDetail> ToFaultException()
        {
            // The fault detail is created from this instance through
            // WorkflowExceptionDetail.FromException, so the client receives that detail object.
            return new System.ServiceModel.FaultException<Web.WorkflowExceptionDetail>(Web.WorkflowExceptionDetail.FromException(this));
        }
    }
}
