namespace Vallalia.AspClient.Pack.Properties {
    using System.IO;

    /// <summary>
    /// Die drei gebündelten Dateien, die Program neben sich auspackt. Sie liegen als eingebettete
    /// Ressourcen (Resources/*) in der Assembly.
    /// </summary>
    internal class Resources {

        internal Resources() {
        }

        internal static byte[] SQLite_Interopx64 => GetBytes("SQLite.Interopx64.dll");

        internal static byte[] libmupdfx64 => GetBytes("libmupdfx64.dll");

        internal static byte[] x64FilterReader => GetBytes("x64FilterReader.exe");

        private static byte[] GetBytes(string name) {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Vallalia.AspClient.Pack.Resources." + name)) {
                if (stream == null)
                    throw new FileNotFoundException("Ressource nicht gefunden.", name);
                using (var buffer = new MemoryStream()) {
                    stream.CopyTo(buffer);
                    return buffer.ToArray();
                }
            }
        }
    }
}
