using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.IO;

namespace Vallalia.Tests.Toolkit
{
    /// <summary>
    /// A vallalia binary file of a given kind whose content is whatever object the binary formatter is given, written
    /// as the program's own file classes write theirs (binary formatter into the file's content stream): the tests put
    /// there a type that the file's reader does not expect.
    /// </summary>
    internal sealed class ForeignContentFile : VallaliaBinaryFile
    {
        private readonly string header;

        private ForeignContentFile(string fileName, string header)
            : base(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None)
        {
            this.header = header;
        }

        protected override string CustomHeaderData => header;

        public override CompressionTypes CompressionType => CompressionTypes.Compress;

        public static void Write(string fileName, string header, object content)
        {
            using (var file = new ForeignContentFile(fileName, header))
            using (var stream = file.GetContentStream(true))
                new BinaryFormatter().Serialize(stream, content);
        }

        /// <summary>Writes the content into a file that a file class has opened for writing.</summary>
        public static void Write(VallaliaBinaryFile file, object content)
        {
            MethodInfo getContentStream = typeof(VallaliaBinaryFile).GetMethod("GetContentStream", BindingFlags.Instance | BindingFlags.NonPublic);
            using (var stream = (Stream)getContentStream.Invoke(file, new object[] { true }))
                new BinaryFormatter().Serialize(stream, content);
        }
    }
}
