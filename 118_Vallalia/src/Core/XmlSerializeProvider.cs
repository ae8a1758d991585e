/*
 * Converts objects and lists to and from XML text or files through one shared instance. The list
 * overloads take a root element name and fetch their XmlSerializer from a static cache keyed by
 * list type and that name, so repeated calls for one entity type reuse one serializer. The
 * single-object overloads build a fresh serializer on each call. Argument checks throw
 * ArgumentNullException before any work starts. Any failure inside the try blocks is rethrown as
 * XmlSerializeProviderException holding the original message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Vallalia.Core
{
    // Singleton pattern
    public sealed class XmlSerializeProvider
    {
        /// <summary>
        /// One shared instance; each call builds its own XmlSerializer, except serializers
        /// with a root node name, which are cached and reused.
        /// </summary>
        private static readonly Lazy<XmlSerializeProvider> lazy =
            new Lazy<XmlSerializeProvider>(() => new XmlSerializeProvider());

        /// <summary>
        /// Each key is a pair such as (List&lt;Customer&gt;, "CustomerList"). The framework does
        /// not reuse an XmlSerializer built with an XmlRootAttribute, so without this cache each
        /// call would generate new serialization code.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, string>, XmlSerializer> rootSerializers =
            new ConcurrentDictionary<Tuple<Type, string>, XmlSerializer>();

        private static XmlSerializer GetRootSerializer(Type type, string rootNodeName)
        {
            // Under contention the factory may run more than once, but only one serializer is
            // stored and returned for a key.
            return rootSerializers.GetOrAdd(Tuple.Create(type, rootNodeName),
                key => new XmlSerializer(key.Item1, new XmlRootAttribute(key.Item2)));
        }

        public static XmlSerializeProvider Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        public void Serialize<T>(T value, string filename)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            if (string.IsNullOrEmpty(filename)) throw new ArgumentNullException(nameof(filename));

            try
            {
                var ser = new XmlSerializer(typeof(T));

                // A StreamWriter opened on a path creates the file or overwrites an existing one,
                // so afterwards the file holds only this value.
                using (StreamWriter writer = new StreamWriter(filename))
                {
                    ser.Serialize(writer, value);
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried over; the caught exception's type and stack are not
                // passed on as an inner exception.
                throw new XmlSerializeProviderException(ex.Message);
            }
        }

        public void Serialize<T>(List<T> value, string filename, string rootNodeName)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            if (string.IsNullOrEmpty(filename)) throw new ArgumentNullException(nameof(filename));
            if (string.IsNullOrEmpty(rootNodeName)) throw new ArgumentNullException(nameof(rootNodeName));

            try
            {
                var ser = GetRootSerializer(typeof(List<T>), rootNodeName);

                // The whole list is written in one pass, replacing the previous file contents, and
                // XmlDatabaseProvider relies on this for every save.
                using (StreamWriter writer = new StreamWriter(filename))
                {
                    ser.Serialize(writer, value);
                }
            }
            catch (Exception ex)
            {
                throw new XmlSerializeProviderException(ex.Message);
            }
        }

        public T Deserialize<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml)) throw new ArgumentNullException(nameof(xml));

            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(T));

                var stringReader = new StringReader(xml);
                using (XmlReader reader = XmlReader.Create(stringReader))
                {
                    return (T)ser.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                throw new XmlSerializeProviderException(ex.Message);
            }
        }

        public List<T> Deserialize<T>(string xml, string rootNodeName)
        {
            if (string.IsNullOrEmpty(xml)) throw new ArgumentNullException(nameof(xml));

            try
            {
                // The document's root element must match rootNodeName, for example <CustomerList>
                // for "CustomerList". A different root fails and is rethrown as
                // XmlSerializeProviderException.
                var ser = GetRootSerializer(typeof(List<T>), rootNodeName);

                using (StringReader stringReader = new StringReader(xml))
                {
                    using (XmlReader reader = XmlReader.Create(stringReader))
                    {
                        return (List<T>)ser.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new XmlSerializeProviderException(ex.Message);
            }
        }

        public List<T> DeserializeFromFile<T>(string filename, string rootNodeName)
        {
            if (string.IsNullOrEmpty(filename)) throw new ArgumentNullException(nameof(filename));

            try
            {
                // This is the same cache entry the writing overload uses for a matching type and
                // name, so files written by Serialize with a root name read back here.
                var ser = GetRootSerializer(typeof(List<T>), rootNodeName);

                using (StreamReader fileStreamReader = new StreamReader(filename))
                {
                    using (XmlReader reader = XmlReader.Create(fileStreamReader))
                    {
                        return (List<T>)ser.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new XmlSerializeProviderException(ex.Message);
            }
        }
    }

    public class XmlSerializeProviderException : Exception
    {
        public XmlSerializeProviderException()
        {
        }

        public XmlSerializeProviderException(string message)
            : base(message)
        {
        }

        public XmlSerializeProviderException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
