using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.IO;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// Writes any object into an update file the way the file classes' Save methods write their data (binary formatter
    /// into the file's content stream), so that a test can hand a reader a file whose content is not what it expects.
    /// </summary>
    internal static class UpdateFileContent
    {
        public static void Write(VallaliaBinaryFile file, object content)
        {
            MethodInfo getContentStream = typeof(VallaliaBinaryFile).GetMethod("GetContentStream", BindingFlags.Instance | BindingFlags.NonPublic);
            using (var stream = (Stream)getContentStream.Invoke(file, new object[] { true }))
                new BinaryFormatter().Serialize(stream, content);
        }
    }
}
