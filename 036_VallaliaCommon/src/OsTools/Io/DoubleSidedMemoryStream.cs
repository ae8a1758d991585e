/*
 * Acts as an in-memory first-in, first-out pipe: Write appends bytes to a list and Read removes
 * them from its front. Both hold the same lock, so one thread can write while another reads. Seek,
 * Position and SetLength throw, and Flush does nothing because written bytes are readable at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Io
{
    [PublicAPI]
    public sealed class DoubleSidedMemoryStream : Stream
    {
        private readonly object _locker = new object();
        private readonly List<byte> _bytes = new List<byte>();
        private long _length;

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads are all-or-nothing. With 3 bytes queued, a count of 4 returns 0 and consumes
        /// nothing, while a count of 3 copies and removes all three.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (_locker)
            {
                if (_bytes.Count < count)
                {
                    return 0;
                }

                Array.Copy(_bytes.Take(count).ToArray(), 0, buffer, offset, count);
                _bytes.RemoveRange(0, count);
                return count;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            lock (_locker)
            {
                _bytes.AddRange(buffer.Skip(offset).Take(count));
                _length += count;
            }
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        /// <summary>
        /// Counts every byte written since creation. Reads never lower it, so it is not the number
        /// of bytes still queued.
        /// </summary>
        public override long Length => _length;

        public override long Position
        {
            get
            {
                throw new NotSupportedException();
            }

            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
