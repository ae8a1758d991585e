/*
 * Binary read and write helpers for Stream. Ints, shorts, longs and DateTime ticks are written
 * with BitConverter in the platform's byte order, and strings as a 4-byte byte count followed by
 * UTF-8 bytes. Each Read method returns false instead of throwing when data runs out, so both
 * sides must call matching Write and Read methods in the same order. Null and empty strings are
 * both written as length 0 and both read back as null.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using Vallalia.Common.OsTools.Annotations;    

namespace Vallalia.Common.OsTools.Io
{
    using Math = global::System.Math;
    [PublicAPI]
    public static class StreamUtils
    {
        /// <summary>
        /// With force set, this waits in delay-ms steps until all 4 bytes have come in, and it
        /// returns false if the stream ends before that.
        /// Without force, a short read returns false, and the bytes already read are lost.
        /// </summary>
        public static bool ReadInt(this Stream stream, out int value, bool force = false, int delay = 10)
        {
            var buffer = new byte[4];
            if (force)
            {
                var readpos = 0;
                var readcount = 4;
                int readed;
                // The condition adds this call's bytes to those already read. Example: reads of 1
                // and then 3 bytes leave readpos 1 and readcount 3 after the first pass, and the
                // second read completes the value.
                while ((readed = stream.Read(buffer, readpos, readcount)) + readpos < 4)
                {
                    if (readed == 0)
                    {
                        value = 0;
                        return false;
                    }
                    Thread.Sleep(delay);
                    readcount = readcount - readed;
                    readpos = readpos + readed;
                }
                // BitConverter uses the platform's byte order, so the value only matches WriteInt
                // output from a machine with the same order.
                value = BitConverter.ToInt32(buffer, 0);
                return true;
            }
            if (stream.Read(buffer, 0, 4) == 4)
            {
                value = BitConverter.ToInt32(buffer, 0);
                return true;
            }
            value = 0;
            return false;
        }
        /// <summary>
        /// Same scheme as ReadInt, for 2 bytes.
        /// </summary>
        public static bool ReadShort(this Stream stream, out short value, bool force = false, int delay = 10)
        {
            var buffer = new byte[2];
            if (force)
            {
                var readpos = 0;
                var readcount = 2;
                int readed;
                while ((readed = stream.Read(buffer, readpos, readcount)) + readpos < 2)
                {
                    if (readed == 0)
                    {
                        value = 0;
                        return false;
                    }
                    Thread.Sleep(delay);
                    readcount = readcount - readed;
                    readpos = readpos + readed;
                }
                value = BitConverter.ToInt16(buffer, 0);
                return true;
            }
            if (stream.Read(buffer, 0, 2) == 2)
            {
                value = BitConverter.ToInt16(buffer, 0);
                return true;
            }
            value = 0;
            return false;
        }
        /// <summary>
        /// Same scheme as ReadInt, for 8 bytes.
        /// </summary>
        public static bool ReadLong(this Stream stream, out long value, bool force = false, int delay = 10)
        {
            var buffer = new byte[8];
            if (force)
            {
                var readpos = 0;
                var readcount = 8;
                int readed;
                while ((readed = stream.Read(buffer, readpos, readcount)) + readpos < 8)
                {
                    if (readed == 0)
                    {
                        value = 0;
                        return false;
                    }
                    Thread.Sleep(delay);
                    readcount = readcount - readed;
                    readpos = readpos + readed;
                }
                value = BitConverter.ToInt64(buffer, 0);
                return true;
            }
            if (stream.Read(buffer, 0, 8) == 8)
            {
                value = BitConverter.ToInt64(buffer, 0);
                return true;
            }
            value = 0;
            return false;
        }
        /// <summary>
        /// Reads the 4-byte length with ReadInt, where force applies only to this prefix. A
        /// negative length fails, and a zero length gives null with true.
        /// </summary>
        public static bool ReadString(this Stream stream, out string value, bool force = false, int delay = 10)
        {
            if (stream.ReadInt(out var length, force, delay))
            {
                if (length < 0)
                {
                    value = null;
                    return false;
                }
                if (length == 0)
                {
                    value = null;
                }
                else
                {
                    // The chunk buffer is capped at 81920 bytes, so a large length prefix does not
                    // allocate one huge array up front. The MemoryStream grows only with the bytes
                    // that actually arrive.
                    var buffer = new byte[Math.Min(length, 81920)];
                    using (var content = new MemoryStream())
                    {
                        var remaining = length;
                        while (remaining > 0)
                        {
                            var request = Math.Min(buffer.Length, remaining);
                            var readed = stream.Read(buffer, 0, request);
                            content.Write(buffer, 0, readed);
                            remaining = remaining - readed;
                            // The string is read to the full length whether force is set or not.
                            // If the stream ends first, false is returned.
                            if (readed == 0)
                            {
                                value = null;
                                return false;
                            }
                            if (readed < request)
                                Thread.Sleep(delay);
                        }

                        // GetBuffer can be longer than the data written, so only Length bytes are
                        // decoded.
                        value = Encoding.UTF8.GetString(content.GetBuffer(), 0, (int)content.Length);
                    }
                }
                return true;
            }
            value = null;
            return false;
        }
        /// <summary>
        /// Only ticks are stored, so the value comes back with DateTimeKind.Unspecified. A long
        /// outside DateTime's tick range makes the constructor throw.
        /// </summary>
        public static bool ReadDateTime(this Stream stream, out DateTime value, bool force = false, int delay = 10)
        {
            if (!stream.ReadLong(out var ticks, force, delay))
            {
                value = DateTime.MinValue;
                return false;
            }
            value = new DateTime(ticks);
            return true;
        }

        /// <summary>
        /// Writes 4 bytes in platform byte order, the layout ReadInt expects. WriteShort and
        /// WriteLong do the same with 2 and 8 bytes.
        /// </summary>
        public static void WriteInt(this Stream stream, int i)
        {
            var buffer = BitConverter.GetBytes(i);
            stream.Write(buffer, 0, buffer.Length);
        }
        public static void WriteShort(this Stream stream, short i)
        {
            var buffer = BitConverter.GetBytes(i);
            stream.Write(buffer, 0, buffer.Length);
        }
        public static void WriteLong(this Stream stream, long i)
        {
            var buffer = BitConverter.GetBytes(i);
            stream.Write(buffer, 0, buffer.Length);
        }
        public static void WriteDateTime(this Stream stream, DateTime dateTime)
        {
            stream.WriteLong(dateTime.Ticks);
        }
        /// <summary>
        /// The prefix counts UTF-8 bytes, not characters, so "ä" is written with length 2. Prefix
        /// and bytes go out in a single Write call.
        /// </summary>
        public static void WriteString(this Stream stream, string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                stream.WriteInt(0);
            }
            else
            {
                var strbyt = Encoding.UTF8.GetBytes(str);
                var buffer = new byte[4 + strbyt.Length];
                Array.Copy(BitConverter.GetBytes(strbyt.Length), 0, buffer, 0, 4);
                Array.Copy(strbyt, 0, buffer, 4, strbyt.Length);
                stream.Write(buffer, 0, buffer.Length);
            }
        }
    }
}
