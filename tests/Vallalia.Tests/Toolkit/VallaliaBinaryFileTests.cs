using System;
using System.IO;
using System.Linq;
using Vallalia.IO;
using Xunit;
using Path = System.IO.Path;

namespace Vallalia.Tests.Toolkit
{
    public class VallaliaBinaryFileTests
    {
        private sealed class TestFile : VallaliaBinaryFile
        {
            private readonly string header;
            private readonly CompressionTypes compression;

            public TestFile(string fileName, FileMode mode, string header, CompressionTypes compression)
                : base(fileName, mode, mode == FileMode.Open ? FileAccess.Read : FileAccess.ReadWrite, FileShare.Read)
            {
                this.header = header;
                this.compression = compression;
            }

            protected override string CustomHeaderData => header;

            public override CompressionTypes CompressionType => compression;

            public void Write(byte[] data)
            {
                using (var stream = GetContentStream(true))
                    stream.Write(data, 0, data.Length);
            }

            public byte[] Read()
            {
                using (var stream = (MemoryStream)GetContentStream(false))
                    return stream.ToArray();
            }
        }

        [Theory]
        [InlineData(VallaliaBinaryFile.CompressionTypes.None)]
        [InlineData(VallaliaBinaryFile.CompressionTypes.Compress)]
        [InlineData(VallaliaBinaryFile.CompressionTypes.Zip)]
        [InlineData(VallaliaBinaryFile.CompressionTypes.Gzip)]
        [InlineData(VallaliaBinaryFile.CompressionTypes.DeflateStream)]
        [InlineData(VallaliaBinaryFile.CompressionTypes.LZMAStream)]
        public void ContentIsWrittenCompressedAndReadBack(VallaliaBinaryFile.CompressionTypes compression)
        {
            var file = Path.GetTempFileName();
            var data = Enumerable.Range(0, 20000).Select(i => (byte)(i % 7 == 0 ? i : 65)).ToArray();
            try
            {
                using (var f = new TestFile(file, FileMode.OpenOrCreate, "TestListe", compression))
                    f.Write(data);
                if (compression != VallaliaBinaryFile.CompressionTypes.None)
                    Assert.True(new FileInfo(file).Length < data.Length / 2);

                VallaliaBinaryFile.GetFileInfo(file, out var header, out var environmentVersion, out var fileVersion);
                Assert.Equal("TestListe", header);
                Assert.NotNull(environmentVersion);
                Assert.NotNull(fileVersion);

                using (var f = new TestFile(file, FileMode.Open, "TestListe", VallaliaBinaryFile.CompressionTypes.None))
                    Assert.Equal(data, f.Read());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AFileOfAnotherKindIsRefused()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "kein Binärformat");
                VallaliaBinaryFile.GetFileInfo(file, out var header, out var environmentVersion, out var fileVersion);
                Assert.Null(header);
                Assert.Null(fileVersion);

                using (var f = new TestFile(file, FileMode.OpenOrCreate, "BankenListe", VallaliaBinaryFile.CompressionTypes.Gzip))
                    f.Write(new byte[] { 1, 2, 3 });
                using (var f = new TestFile(file, FileMode.Open, "LandListe", VallaliaBinaryFile.CompressionTypes.Gzip))
                    Assert.Throws<InvalidDataException>(() => f.Read());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
