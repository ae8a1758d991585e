/*
 * Converts serializable objects to and from Deflate-compressed BinaryFormatter streams, optionally
 * buffered in a temporary file that deletes itself on close. ToStream and ToObject run their work
 * on a background thread when the token can be cancelled, abort that thread on cancellation and
 * rethrow any captured error after joining it. Without a cancellable token they run inline.
 * ToObject limits deserialization to the types admitted by TransportCompressor.TransportBinder.
 * CompressAsync copies any stream into a compressed temporary file and takes ownership of its
 * input.
 */
#region Using Directives

using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace Vallalia.ServiceModel
{
    /// <summary>
    /// Erweiterungsmethoden für die Transportobjekte.
    /// </summary>
    public static class TransportExtensions
    {


        #region Statische Methoden

        public static Stream ToStream(this object content, bool useTempFile = false, CancellationToken cancellationToken = default)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));
            // Only the runtime type's serializable flag is checked up front; failures in nested
            // members still surface from Compress.
            if (!content.GetType().IsSerializable)
                throw new SerializationException("Das zu transportierende Objekt muss binär serialisierbar sein.");

            // Keeps the target stream open after the DeflateStream is disposed, because the caller
            // reads the returned stream.
            const bool leaveOpen = true;
            // The temporary file disappears when the returned stream is disposed, so the caller
            // owns its lifetime.
            const FileOptions options = FileOptions.DeleteOnClose;
            const int bufferSize = 131072; // 128k

            Stream stream;
            if (useTempFile)
                stream = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, bufferSize, options);
            else
                stream = new MemoryStream();

            long length = 0;
            void Compress()
            {
                cancellationToken.ThrowIfCancellationRequested();

                BinaryFormatter serializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Remoting));
                using (DeflateStream ds = new DeflateStream(stream, CompressionMode.Compress, leaveOpen))
                    serializer.Serialize(ds, content);
                // Rewinding happens only after disposing the DeflateStream, which writes the final
                // compressed block.
                stream.Position = 0;
                length = stream.Length;
            }

            try
            {
                // A token that can never be cancelled, such as default, skips the thread and
                // compresses on the calling thread.
                if (!cancellationToken.CanBeCanceled)
                {
                    Compress();
                    return stream;
                }
                
                Exception error = null;
                var thread = new Thread(() =>
                {
                    try
                    {
                        Compress();
                    }
                    catch (ThreadAbortException)
                    {
                        // Nicht auslösen, wenn erstellen kompromittiert wird
                    }
                    catch (Exception x)
                    {
                        // The error is captured and rethrown on the calling thread after Join,
                        // instead of escaping the worker thread unhandled.
                        error = x;
                    }
                })
                {
                    IsBackground = true
                };

                // Cancelling aborts the worker thread, and the registration is dropped once Join
                // returns.
                using (cancellationToken.Register(thread.Abort))
                {
                    thread.Start();
                    thread.Join();
                }

                // If cancellation was requested, this throws and the catch below disposes the
                // partly written stream.
                cancellationToken.ThrowIfCancellationRequested();

                if (error != null)
                    throw error;
                return stream;
            }
            catch (ThreadStartException) when (cancellationToken.IsCancellationRequested)
            {
                // Es wurde abgebrochen
                stream.Dispose();
                throw new OperationCanceledException(cancellationToken);
            }
            catch
            {
                stream.Dispose();
                throw;
            }
        }

        public static Stream Compress(this Stream input)
        {
            if (input == null)
                return null;
            // This blocks on the task, so failures arrive wrapped in an AggregateException.
            return CompressAsync(input).Result;
        }

        public static async Task<Stream> CompressAsync(this Stream input, CancellationToken cancellationToken = default)
        {
            if (input == null)
                return null;

            const int bufferSize = 131072; // 128k

            // The input stream is disposed when compression ends, whether it succeeds or fails.
            using (input)
            {
                Stream stream = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, bufferSize, FileOptions.DeleteOnClose);
                try
                {
                    using (DeflateStream ds = new DeflateStream(stream, CompressionMode.Compress, true))
                        await input.CopyToAsync(ds, bufferSize, cancellationToken);
                }
                catch
                {
                    // Disposing the partial temporary stream also deletes its file.
                    stream.Dispose();
                    throw;
                }
                stream.Position = 0;
                return stream;
            }
        }

        public static Stream Decompress(this Stream input)
        {
            // leaveOpen is not set, so disposing the returned stream also disposes input.
            return new DeflateStream(input, CompressionMode.Decompress);
        }

        public static T ToObject<T>(this Stream stream, bool useTempFile = false, CancellationToken cancellationToken = default)
        {
            T Decompress()
            {
                cancellationToken.ThrowIfCancellationRequested();

                BinaryFormatter deserializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Remoting)) { Binder = Vallalia.Data.TransportCompressor.TransportBinder };
                // Disposing this DeflateStream also closes the source stream, so the stream cannot
                // be read again afterwards.
                using (DeflateStream ds = new DeflateStream(stream, CompressionMode.Decompress))
                    return (T)deserializer.Deserialize(ds);
            }

            if (!cancellationToken.CanBeCanceled)
                return Decompress();

            T item = default;
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    item = Decompress();
                }
                catch (ThreadAbortException)
                {
                    // Nicht auslösen, wenn erstellen kompromittiert wird
                }
                catch (Exception x)
                {
                    error = x;
                }
            })
            {
                IsBackground = true
            };

            using (cancellationToken.Register(thread.Abort))
            {
                thread.Start();
                thread.Join();
            }

            cancellationToken.ThrowIfCancellationRequested();

            if (error != null)
                throw error;
            return item;
        }

        #endregion

    }
}
