using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;

namespace Vallalia.ServiceModel
{

    /// <summary>
    /// Erweiterungsmethoden für Datenströme zur Datenanforderung als TransportStream.
    /// </summary>
    public static class TransportExtensions
    {

        /// <summary>
        /// Wandelt ein serialisierbares Objekt in einen Stream, auf den eine klientseitige Anwendung aus der Ferne zugreifen kann.
        /// </summary>
        /// <param name="content">Das zu transportierende Objekt.</param>
        /// <param name="useTempFile">Gibt an, ob ein Zwischenspeicher verwendet werden soll.</param>
        /// <param name="cancellationToken">Ermöglicht einen Abbruch der Erstellung des Streams.</param>
        /// <returns>Ein lesbarer Stream, über den der Klient das Objekt anfordern kann.</returns>
        /// <remarks>
        /// <para>Der Klient und dieser Dienst verwenden jeweils eigene Programminstanzen.
        /// Ungeachtet dessen muss das Objekt rückwärtskompatibel sein.</para>
        /// </remarks>
        /// <exception cref="ArgumentNullException"><paramref name="content"/> enthält kein Objekt.</exception>
        /// <exception cref="SerializationException">Das Objekt kann nicht serialisiert werden.</exception>
        /// <exception cref="OperationCanceledException">Die Erstellung des Stream wurde vom Aufrufer abgebrochen.</exception>
        public static Stream ToStream(this object content, bool useTempFile = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            var contentType = content.GetType();
            if (!contentType.IsSerializable)
            {
                throw new SerializationException("Das zu transportierende Objekt muss binär serialisierbar sein.");
            }

            Stream output;
            if (useTempFile)
                output = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 128 * 1024, FileOptions.DeleteOnClose);
            else output = new MemoryStream();

            long length = 0;
            void run()
            {
                cancellationToken.ThrowIfCancellationRequested();

                var serializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Remoting));
                using (var gz = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    serializer.Serialize(gz, content);
                }
                output.Position = 0;
                length = output.Length;
            }

            try
            {
                if (!cancellationToken.CanBeCanceled)
                    run();
                else
                {
                    Exception error = null;
                    var thread = new Thread(runOrExit) { IsBackground = true };
                    void runOrExit()
                    {
                        try
                        {
                            run();
                        }
                        catch (ThreadAbortException) { }
                        catch (Exception x)
                        {
                            error = x;
                        }
                    }

                    using (cancellationToken.Register(thread.Abort))
                    {
                        thread.Start();
                        thread.Join();
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    if (error != null)
                        throw error;
                }
                return output;
            }
            catch (ThreadStartException)
            when (cancellationToken.IsCancellationRequested)
            {
                output.Dispose();
                throw new OperationCanceledException(cancellationToken);
            }
            catch
            {
                output.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Komprimiert das angegebene Objekt unter Verwendung des Deflate-Verfahrens.
        /// </summary>
        /// <param name="input">Der zu komprimierende Datenstrom.</param>
        /// <returns>Ein Datenstrom im DEFLATE-kodierten Format.</returns>
        public static Stream Compress(this Stream input)
        {
            if (input == null)
                return null;

            return CompressAsync(input).Result;
        }

        /// <summary>
        /// Komprimiert das angegebene Objekt unter Verwendung des Deflate-Verfahrens.
        /// </summary>
        /// <param name="input">Der zu komprimierende Datenstrom.</param>
        /// <param name="cancellationToken">Lässt ein Abbrechen der Komprimierung zu.</param>
        /// <returns>Ein Datenstrom im DEFLATE-kodierten Format.</returns>
        /// <exception cref="OperationCanceledException">Der Komprimierungsvorgang wurde vom Aufrufer abgebrochen.</exception>
        public static async Task<Stream> CompressAsync(this Stream input, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (input == null)
                return null;

            using (input)
            {
                var output = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 128 * 1024, FileOptions.DeleteOnClose);
                try
                {
                    using (var zip = new DeflateStream(output, CompressionMode.Compress, true))
                    {
                        await input.CopyToAsync(zip, 128 * 1024, cancellationToken);
                    }
                }
                catch
                {
                    output.Dispose();
                    throw;
                }
                output.Position = 0;
                return output;
            }
        }

        /// <summary>
        /// Dekomprimiert das angegebene Objekt unter Verwendung des Deflate-Verfahrens, ohne den Stream im Arbeitsspeicher abzulegen.
        /// </summary>
        /// <param name="input">Der zu dekomprimierende Datenstrom.</param>
        /// <returns>Der unkomprimierte Datenstrom.</returns>
        public static Stream Decompress(this Stream input)
        {
            return new DeflateStream(input, CompressionMode.Decompress);
        }
    }
}
