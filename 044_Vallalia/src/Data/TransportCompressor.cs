#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using C1.C1Zip;
using Vallalia.BusinessObjects;
using Vallalia.Serialization;

#endregion

namespace Vallalia.Data
{
    /// <summary>
    /// Wird zur Datenübertragung verwendet. Komprimiert die zu übertragenden Daten.
    /// </summary>
    public static class TransportCompressor
    {
        /// <summary>
        /// Lässt beim Entpacken der übertragenen Daten nur die Typen des Programms, die einfachen und die zu,
        /// die dessen übertragene Objekte halten (Tupel, Sammlungen, Bilder).
        /// </summary>
        internal static readonly SerializationBinder TransportBinder = new AllowedTypesBinder(
            typeof(Tuple<,>), typeof(Tuple<,,>), typeof(Tuple<,,,>), typeof(ValueTuple<,>), typeof(ValueTuple<,,>), typeof(ValueTuple<,,,,,>),
            typeof(ReadOnlyCollection<>), typeof(ReadOnlyDictionary<,>), typeof(HashSet<>), typeof(Stack<>), typeof(System.Drawing.Bitmap),
            // als Typargument, etwa von Dictionary<long, IList<...>>
            typeof(IList<>), typeof(IEnumerable<>),
            // Ein SortedDictionary wird als Baum mit dem Standardvergleich seiner Schlüssel geschrieben.
            typeof(SortedDictionary<,>), typeof(SortedDictionary<,>).Assembly.GetType("System.Collections.Generic.TreeSet`1"),
            typeof(SortedDictionary<,>).GetNestedType("KeyValuePairComparer", System.Reflection.BindingFlags.NonPublic),
            Comparer<int>.Default.GetType().GetGenericTypeDefinition(), Comparer<DayOfWeek>.Default.GetType().GetGenericTypeDefinition());

        #region Statische Methoden

        /// <summary>
        /// Verpackt den Inhalt komprimiert in eine <see cref="TransportBox"/>.
        /// </summary>
        public static TransportBox Box<T>(this T content)
        {
            if (content == null)
                return null;
            if (typeof(T) == typeof(TransportBox))
                throw new InvalidOperationException("Die TransportBox darf nicht noch einmal geboxt werden!");

            TransportBox testwe = new TransportBox();
            SetContent(testwe, content);
            return testwe;
        }

        /// <summary>
        /// Liefert den Inhalt als komprimierte Byte-Daten.
        /// </summary>
        public static byte[] Pack<T>(this T content)
        {
            if (content == null)
                return null;

            return SetContent(content);
        }

        /// <summary>
        /// Entpackt den Inhalt einer <see cref="TransportBox"/>.
        /// </summary>
        public static T UnBox<T>(this TransportBox box)
        {
            if (box == null)
                return default;

            object brei = GetContent(box);
            if (brei == null)
                return default;

            return (T)brei;
        }

        /// <summary>
        /// Entpackt den Inhalt aus komprimierten Byte-Daten.
        /// </summary>
        public static T UnPack<T>(this byte[] brei)
        {
            if (brei == null)
                return default;

            object content = GetContent(brei);
            if (content == null)
                return default;

            return (T)content;
        }

        /// <summary>
        /// Liefert die komprimierten Byte-Daten des Inhalts.
        /// </summary>
        private static byte[] SetContent(object content)
        {
            if (content == null)
                return Array.Empty<byte>();

            using (MemoryStream ms = new MemoryStream())
            {

                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, content);

                ms.Position = 0;
                using (MemoryStream stream = new MemoryStream())
                {
                    using (C1ZStreamWriter writer = new C1ZStreamWriter(stream))
                    {
                        int b;
                        while ((b = ms.ReadByte()) > -1)
                            writer.WriteByte((byte)b);
                        writer.Flush();

                        stream.Position = 0;
                        return stream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Schreibt den komprimierten Inhalt in die <see cref="TransportBox"/>.
        /// </summary>
        private static void SetContent(TransportBox box, object content)
        {
            if (content == null)
            {
                box.Content = null;
                return;
            }

            using (MemoryStream ms = new MemoryStream())
            {

                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, content);

                ms.Position = 0;
                using (MemoryStream stream = new MemoryStream())
                {
                    using (C1ZStreamWriter writer = new C1ZStreamWriter(stream))
                    {
                        int b;
                        while ((b = ms.ReadByte()) > -1)
                            writer.WriteByte((byte)b);
                        writer.Flush();

                        stream.Position = 0;
                        box.Content = stream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Liefert den Inhalt der <see cref="TransportBox"/>.
        /// </summary>
        private static object GetContent(TransportBox box)
        {
            if (box.Content == null)
                return null;

            using (MemoryStream stream = new MemoryStream(box.Content))
            {
                IFormatter formatter = new BinaryFormatter { Binder = TransportBinder };
                using (C1ZStreamReader reader = new C1ZStreamReader(stream))
                {
                    return formatter.Deserialize(reader);
                }
            }
        }

        /// <summary>
        /// Liefert den Inhalt der komprimierten Byte-Daten.
        /// </summary>
        private static object GetContent(byte[] brei)
        {
            if (brei == null || brei.Length == 0)
                return null;

            using (MemoryStream stream = new MemoryStream(brei))
            {
                IFormatter formatter = new BinaryFormatter { Binder = TransportBinder };
                using (C1ZStreamReader reader = new C1ZStreamReader(stream))
                {
                    return formatter.Deserialize(reader);
                }
            }
        }

        #endregion

    }

    #region Transport Box

    /// <summary>
    /// Universelle Transporthülle. Beinhaltet die Daten und Informationen über Fehler.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class TransportBox
    {
        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public bool IsError { get; set; }
    }

    #endregion
}
