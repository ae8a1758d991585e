// Nicht im ersten Commit: FibuClientService liest Stream-Antworten des Fibu-Dienstes mit Read<T>();
// wie dort in GetAfaBuchungBilanzContainer sind sie mit dem BinaryFormatter geschrieben.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Vallalia.Rechnungswesen
{
    internal static class StreamExtensions
    {
        /// <summary>
        /// Liest das mit dem BinaryFormatter geschriebene Objekt aus dem Stream.
        /// </summary>
        public static T Read<T>(this Stream stream)
        {
            return (T)new BinaryFormatter { Binder = Vallalia.Data.TransportCompressor.TransportBinder }.Deserialize(stream);
        }

        /// <summary>
        /// Liest das Objekt wie <see cref="Read{T}(Stream)"/>, sofern der Abbruch noch nicht angefordert ist
        /// (der Workflow-Client, 108 WorkflowServiceClient, übergibt sein Abbruch-Token).
        /// </summary>
        public static T Read<T>(this Stream stream, System.Threading.CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return stream.Read<T>();
        }
    }
}
