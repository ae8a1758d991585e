namespace Vallalia.Rechnungswesen.Xbrl
{
    using Vallalia.IO;
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Text;
    using System.ComponentModel;

    /// <summary>
    /// Repräsentiert eine XBRL Steuerungsdatei für Vallalia
    /// </summary>
    public sealed class XbrlFile : VallaliaBinaryFile
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der XbrlFile-Klasse unter Angabe des Namens des zu öffnenden oder zu erstellenden Dateistreams.
        /// </summary>
        /// <param name="fileName">Der Name der zu öffnenden Datei.</param>
        /// <param name="fileMode">Die Option, die bestimmt, wie Dateien geöffnet, erstellt oder überschrieben werden sollen.</param>
        /// <param name="fileAccess">Die Option, die den Zugriff bestimmt, der für den Dateistream gilt.</param>
        /// <param name="fileShare">Die Option, die beschreibt, wie die Freigabe des Dateistreams erfolgt.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public XbrlFile(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
            : base(fileName, fileMode, fileAccess, fileShare)
        {
        }

        /// <summary>
        /// Gibt die Dateiinformationen zurück.
        /// </summary>
        protected override string CustomHeaderData
        {
            // Header tag written into the file, marking the content as de_xbrl.
            get { return "de_xbrl"; }
        }

        /// <summary>
        /// Gibt den Kompressionstyp der aktuellen Datei zurück.
        /// </summary>
        public override VallaliaBinaryFile.CompressionTypes CompressionType
        {
            get { return VallaliaBinaryFile.CompressionTypes.GZip; }
        }

        /// <summary>
        /// Serialisiert den Inhalt der übergebenen Datei in den Stream
        /// </summary>
        ///  <param name="de_xbrlXml">Der Name der XBRL-Datei.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Save(string de_xbrlXml)
        {
            if (de_xbrlXml == null)
                throw new ArgumentNullException("de_xbrlXml");

            // The argument is a file path; its whole content is read as UTF-8 text and stored as
            // one string.
            using (StreamReader streamReader = new StreamReader(de_xbrlXml, Encoding.UTF8))
            {
                using (Stream xbrlStream = this.GetContentStream(true))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // Only a single string is written, which matches what StringOnlyBinder accepts
                    // in Load.
                    bf.Serialize(xbrlStream, streamReader.ReadToEnd());
                    xbrlStream.Flush();
                }
            }
        }

        /// <summary>
        /// Deserialisiert den XBRL Inhalt aus dem Stream.
        /// </summary>
        /// <returns>Der serialisierte XBRL Inhalt</returns>
        public string Load()
        {
            using (Stream xbrlStream = this.GetContentStream(false))
            {
                BinaryFormatter bf = new BinaryFormatter();
                // The binder lets only System.String through; any other type in the stream ends
                // deserialisation with a SerializationException.
                bf.Binder = new StringOnlyBinder();
                // The cast matches Save, which writes exactly one string.
                return (string)bf.Deserialize(xbrlStream);
            }
        }

        /// <summary>
        /// Lässt beim Deserialisieren nur Zeichenketten zu.
        /// </summary>
        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(string).FullName)
                    return typeof(string);

                throw new SerializationException("Unerwarteter Typ im XBRL-Inhalt: " + typeName);
            }
        }
    }
}
