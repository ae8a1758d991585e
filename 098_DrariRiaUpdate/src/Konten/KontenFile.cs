/*
 * Stores a KontenFileDatas graph in a GZip-compressed binary file whose custom header data is
 * "Konten". Save serializes the whole graph with BinaryFormatter into the stream from
 * GetContentStream(true). GetContentData reads the stream from GetContentStream(false) through
 * KontenBinder, which resolves each recorded type and throws SerializationException for any type
 * outside its allow-list. Each tax key marked as old format then updates every one of its period
 * entries through SetOldFormat before the data is returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace DrariRia.Update.Konten
{
    /// <summary>Serialisiert und deserialisiert Kontenplandaten.</summary>
    public class KontenFile : Vallalia.IO.VallaliaBinaryFile
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public KontenFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
            : base(fileName, fileMode, fileAccess, fileShare)
        { }

        protected override string CustomHeaderData
        {
            get { return "Konten"; }
        }

        public override CompressionTypes CompressionType
        {
            get { return CompressionTypes.GZip; }
        }

        /// <summary>Serialisiert KontenFileDatas in den Stream.</summary>
        /// <param name="fileDatas">Zu serialisierende KontenFileDatas-Instanz.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Save(KontenFileDatas fileDatas)
        {
            if (fileDatas == null)
                throw new ArgumentNullException("fileDatas");

            using (Stream stream = GetContentStream(true))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, fileDatas);
                stream.Flush();
            }
        }

        /// <summary>Deserialisiert KontenFileDatas aus dem Stream.</summary>
        public KontenFileDatas GetContentData()
        {
            using (Stream stream = GetContentStream(false))
            {
                BinaryFormatter f = new BinaryFormatter();
                f.Binder = new KontenBinder();
                // A type the binder rejects aborts the whole read with SerializationException, and
                // no partial data is returned.
                KontenFileDatas data = (KontenFileDatas)f.Deserialize(stream);
                // Runs only after the graph is complete, because SetOldFormat works on the
                // restored tax keys and their period entries.
                foreach (var sts in data.Steuerschluessel.Values)
                {
                    if (sts.OldFormatSteuerbereich.HasValue)
                        sts.Steuerschluesseldaten.ForEach(x => x.SetOldFormat(sts));
                }
                return data;
            }
        }

        /// <summary>Lässt beim Deserialisieren nur die Typen der Kontenplandaten zu.</summary>
        private sealed class KontenBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError set to false, an unresolvable name gives null, which becomes
                // the same SerializationException as a rejected type.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowedType(type))
                    throw new SerializationException("Unerwarteter Typ in der Kontendatei: " + typeName);
                return type;
            }

            private static bool IsAllowedType(Type type)
            {
                // Arrays are judged by their element type, so KeyValuePair<string, string>[] is
                // allowed exactly when KeyValuePair<string, string> is.
                if (type.IsArray)
                    return IsAllowedType(type.GetElementType());

                // For a closed generic type, every type argument must pass first, and then the
                // open definition is checked. Dictionary<string, string> passes because string is
                // allowed and Dictionary<,> is listed below.
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    foreach (Type arg in type.GetGenericArguments())
                    {
                        if (!IsAllowedType(arg))
                            return false;
                    }
                    type = type.GetGenericTypeDefinition();
                }

                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
                    return true;

                if (type.Assembly == typeof(KontenFileDatas).Assembly)
                    return true;

                // This is an ordinal, case-sensitive prefix test: "Vallalia" and any namespace
                // starting with it pass, while a different casing does not.
                if (type.Namespace != null && type.Namespace.StartsWith("Vallalia", StringComparison.Ordinal))
                    return true;

                if (type == typeof(Dictionary<,>) || type == typeof(List<>) || type == typeof(KeyValuePair<,>) || type == typeof(Nullable<>))
                    return true;

                // Core-library comparers are let through because Dictionary serializes the
                // comparer it was created with.
                if (type.Assembly == typeof(object).Assembly)
                {
                    if (typeof(StringComparer).IsAssignableFrom(type) || type == typeof(CompareInfo))
                        return true;
                    if (type.IsGenericTypeDefinition && type.BaseType != null && type.BaseType.IsGenericType
                        && type.BaseType.GetGenericTypeDefinition() == typeof(EqualityComparer<>))
                        return true;
                }

                // Anything not matched above, including all other core-library types, is refused.
                return false;
            }
        }
    }
}
