/*
 * Provides BinaryWriter and BinaryReader variants that leave the underlying stream open unless
 * told to close it, using UTF-8 by default. Close does nothing in both, so only Dispose together
 * with the closeStreamOnDispose flag decides whether the stream is released.
 */
namespace Vallalia.IO
{
    using System.IO;
    using System.Text;
    using System.ComponentModel;

    public class EnhancedBinaryWriter : BinaryWriter
    {
        private readonly bool closeStream;

        public EnhancedBinaryWriter(Stream output) :
            this(output, false, UTF8Encoding.UTF8)
        {
        }

        public EnhancedBinaryWriter(Stream output, bool closeStreamOnDispose, Encoding encoding) : 
            base(output, encoding)
        {
            this.closeStream = closeStreamOnDispose;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Close()
        {
            // Hier nichts machen!
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void Dispose(bool disposing)
        {
            // With closeStream false, base.Dispose is never called, so disposal neither flushes
            // nor closes the stream; Flush has to be called explicitly before the writer is
            // dropped.
            if (this.closeStream && disposing)
            {
                base.Dispose(true);
            }
        }
    }

    public class EnhancedBinaryReader : BinaryReader
    {
        private readonly bool closeStream;

        public EnhancedBinaryReader(Stream input) :
            this(input, false, UTF8Encoding.UTF8)
        {
        }

        public EnhancedBinaryReader(Stream input, bool closeStreamOnDispose, Encoding encoding) :
            base(input, encoding)
        {
            this.closeStream = closeStreamOnDispose;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Close()
        {
            // Hier nichts machen!
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void Dispose(bool disposing)
        {
            // The flag becomes the base's disposing argument, so BinaryReader releases the stream
            // only when closeStreamOnDispose was set and the call came from explicit disposal.
            if (disposing)
            {
                base.Dispose(this.closeStream);
            }
            else
            {
                base.Dispose(false); 
            }
        }
    }
}
