/*
 * Reads fixed-size binary values and length-prefixed packed objects from a stream, and copies
 * values from objects returned by the server back onto the client's own objects. Each Read method
 * keeps reading until its buffer is full and throws EndOfStreamException if the stream ends
 * partway through a value. ReadType is the only reader that treats an immediately empty stream as
 * a normal end and reports it by returning false. ReadBox gets its length from ReadInt before
 * reading the payload, and the list Merge pairs elements by index and hands each pair to the
 * single-object Merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Vallalia.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.Kontoauszugsmanager
{
    static class KamSvcUtl
    {
        /// <summary>
        /// Returns false, with surprise set to default, only when the first read yields no bytes,
        /// so a caller can loop until the stream ends cleanly. Once at least one of the four bytes
        /// has arrived, a shortfall throws instead. The bytes are decoded in the platform's byte
        /// order by BitConverter.
        /// </summary>
        public static bool ReadType(this System.IO.Stream stream, out StreamSurprises surprise)
        {
            byte[] b = new byte[4];
            int offset = stream.Read(b, 0, 4);
            if (offset == 0)
            {
                surprise = default;
                return false;
            }
            while (offset < 4)
            {
                int n = stream.Read(b, offset, 4 - offset);
                if (n == 0)
                    throw new System.IO.EndOfStreamException();
                offset += n;
            }
            // The cast does not check that the integer is a defined StreamSurprises member.
            surprise = (StreamSurprises)BitConverter.ToInt32(b, 0);
            return true;
        }

        /// <summary>
        /// Unlike ReadType, an empty stream throws here: a first read of zero bytes enters the
        /// loop, and the next zero-byte read raises EndOfStreamException. Any nonzero byte decodes
        /// as true.
        /// </summary>
        public static bool ReadBool(this System.IO.Stream stream)
        {
            byte[] b = new byte[1];
            int offset = stream.Read(b, 0, 1);
            while (offset < 1)
            {
                int n = stream.Read(b, offset, 1 - offset);
                if (n == 0)
                    throw new System.IO.EndOfStreamException();
                offset += n;
            }
            return BitConverter.ToBoolean(b, 0);
        }

        public static int ReadInt(this System.IO.Stream stream)
        {
            byte[] b = new byte[4];
            int offset = stream.Read(b, 0, 4);
            while (offset < 4)
            {
                int n = stream.Read(b, offset, 4 - offset);
                if (n == 0)
                    throw new System.IO.EndOfStreamException();
                offset += n;
            }
            return BitConverter.ToInt32(b, 0);
        }

        public static long ReadLong(this System.IO.Stream stream)
        {
            byte[] b = new byte[8];
            int offset = stream.Read(b, 0, 8);
            while (offset < 8)
            {
                int n = stream.Read(b, offset, 8 - offset);
                if (n == 0)
                    throw new System.IO.EndOfStreamException();
                offset += n;
            }
            return BitConverter.ToInt64(b, 0);
        }

        /// <summary>
        /// A length prefix of 0 returns default(T) without calling UnPack. For example, a prefix of
        /// 5 reads exactly five more bytes and unpacks them.
        /// </summary>
        public static T ReadBox<T>(this System.IO.Stream stream)
        {
            int len = ReadInt(stream);
            if (len == 0)
                return default;
            byte[] b = new byte[len];
            int offset = stream.Read(b, 0, len);
            while (offset < len)
            {
                int n = stream.Read(b, offset, len - offset);
                if (n == 0)
                    throw new System.IO.EndOfStreamException();
                offset += n;
            }
            return TransportCompressor.UnPack<T>(b);
        }

        /// <summary>
        /// Element i of result is merged into element i of source, so both lists must be in the
        /// same order. A count mismatch throws before any element is changed.
        /// </summary>
        internal static void Merge<T>(this List<T> source, List<T> result, bool allProperties = false) where T : BaseObject
        {
            if (result.Count != source.Count)
                throw new ArgumentException("Eingabe und Ausgabe bei Serveraufruf unterschiedlich große Mengen");

            for (int i = 0; i < result.Count; i++)
            {
                Merge(source[i], result[i], allProperties);
            }
        }

        /// <summary>
        /// Values flow from result, the server's copy, into source. With allProperties set, every
        /// public property that can be read and written is copied by name through reflection.
        /// Otherwise only Id, the audit fields, Geloescht and Changed are copied.
        /// </summary>
        internal static void Merge<T>(this T source, T result, bool allProperties = false) where T : BaseObject
        {
            if (result.GetType() != source.GetType())
                throw new ArgumentException("Eingabe und Ausgabe bei Serveraufruf unterschiedliche Typen");

            if (allProperties)
            {
                PropertyInfo[] pinput = result.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
                PropertyInfo[] poutput = source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);

                foreach (var property in pinput.Where(p => p.CanWrite && p.CanRead))
                {
                    poutput.FirstOrDefault(x => x.Name == property.Name)
                     ?.SetValue(source, property.GetValue(result, null), null);
                }
                // Changed is assigned after all other setters have run, so it ends up holding the
                // result's value.
                source.Changed = result.Changed;
            }
            else
            {
                source.Id = result.Id;
                source.ErstelltVon = result.ErstelltVon;
                source.ErstelltAm = result.ErstelltAm;
                source.GeaendertVon = result.GeaendertVon;
                source.GeaendertAm = result.GeaendertAm;
                source.Geloescht = result.Geloescht;
                source.Changed = result.Changed;
            }
        }
    }
}
