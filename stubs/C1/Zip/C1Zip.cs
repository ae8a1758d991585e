// Stand-in for ComponentOne C1Zip (C1.C1Zip), written from the callers. The zip archive work is done by the framework's
// System.IO.Compression (ZipArchive); the zlib streams (C1ZStreamWriter/Reader) by SharpZipLib's deflater and inflater.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace C1.C1Zip
{
    public enum CompressionLevelEnum { NoCompression = 0, BestSpeed = 1, DefaultCompression = 6, BestCompression = 9 }

    public class ZipProgressEventArgs : EventArgs
    {
        public ZipProgressEventArgs(string fileName, int fileLength, int position) { FileName = fileName; FileLength = fileLength; Position = position; }
        public string FileName { get; }
        public int FileLength { get; }
        public int Position { get; }
        public bool Cancel { get; set; }
    }

    public delegate void ZipProgressEventHandler(object sender, ZipProgressEventArgs e);

    /// <summary>Writes zlib data (header, deflate data, Adler-32) to the base stream, through SharpZipLib's deflater. Nothing is
    /// written before the first data, so the caller may write to the base stream after creating the writer. Flush, as
    /// closing, ends the data and adds the checksum (callers take the bytes after Flush, before closing the writer); nothing
    /// can be written after it. The base stream stays open.</summary>
    public class C1ZStreamWriter : Stream
    {
        readonly Stream baseStream;
        readonly DeflaterOutputStream deflate;
        bool closed;

        public C1ZStreamWriter(Stream baseStream) : this(baseStream, CompressionLevelEnum.DefaultCompression) { }

        public C1ZStreamWriter(Stream baseStream, CompressionLevelEnum level)
        {
            this.baseStream = baseStream;
            deflate = new DeflaterOutputStream(baseStream, new Deflater((int)level, false)) { IsStreamOwner = false };
        }

        public Stream BaseStream => baseStream;
        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => !closed;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override void Write(byte[] buffer, int offset, int count) => deflate.Write(buffer, offset, count);
        public override void Flush() => deflate.Finish();
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing && !closed)
            {
                closed = true;
                deflate.Finish();
                deflate.Dispose();
                baseStream.Flush();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Reads zlib data from the base stream through SharpZipLib's inflater. The base stream stays open.</summary>
    public class C1ZStreamReader : Stream
    {
        readonly Stream baseStream;
        readonly InflaterInputStream inflate;

        public C1ZStreamReader(Stream baseStream)
        {
            this.baseStream = baseStream;
            inflate = new InflaterInputStream(baseStream) { IsStreamOwner = false };
        }

        public Stream BaseStream => baseStream;
        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int Read(byte[] buffer, int offset, int count) => inflate.Read(buffer, offset, count);
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing) inflate.Dispose();
            base.Dispose(disposing);
        }
    }

    public class C1ZipEntry
    {
        readonly C1ZipFile owner;

        internal C1ZipEntry(C1ZipFile owner, ZipArchiveEntry entry)
        {
            this.owner = owner;
            FileName = entry.FullName;
            SizeCompressed = (int)entry.CompressedLength;
            SizeUncompressed = (int)entry.Length;
            Date = entry.LastWriteTime.DateTime;
            CRC32 = entry.Crc32();
            Attributes = FileName.EndsWith("/", StringComparison.Ordinal) ? FileAttributes.Directory : FileAttributes.Normal;
        }

        public string FileName { get; }
        public int SizeCompressed { get; }
        public int SizeUncompressed { get; }
        public DateTime Date { get; }
        public int CRC32 { get; }
        public FileAttributes Attributes { get; }
        public bool IsEncrypted => false;
        public string Comment { get; set; }

        /// <summary>The entry's data, read into memory so the archive may be closed while it is read.</summary>
        public Stream OpenReader()
        {
            using (var archive = owner.OpenArchive(ZipArchiveMode.Read))
            using (var s = archive.GetEntry(FileName).Open())
            {
                var ms = new MemoryStream();
                s.CopyTo(ms);
                ms.Position = 0;
                return ms;
            }
        }
    }

    static class ZipArchiveEntryCrc
    {
        /// <summary>The CRC-32 of the entry's data.</summary>
        public static int Crc32(this ZipArchiveEntry entry)
        {
            uint crc = 0xFFFFFFFF;
            if (entry.FullName.EndsWith("/", StringComparison.Ordinal)) return 0;
            using (var s = entry.Open())
            {
                int b;
                while ((b = s.ReadByte()) >= 0)
                {
                    crc ^= (uint)b;
                    for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return (int)~crc;
        }
    }

    public class C1ZipEntryCollection : IEnumerable<C1ZipEntry>
    {
        readonly C1ZipFile owner;
        internal readonly List<C1ZipEntry> items = new List<C1ZipEntry>();

        internal C1ZipEntryCollection(C1ZipFile owner) { this.owner = owner; }

        public int Count => items.Count;
        public C1ZipEntry this[int index] => items[index];
        public C1ZipEntry this[string name] => items.Find(e => string.Equals(e.FileName, name, StringComparison.OrdinalIgnoreCase));

        public void Add(string fileName) => Add(fileName, Path.GetFileName(fileName));

        public void Add(string fileName, string entryName)
        {
            using (var src = File.OpenRead(fileName))
                Add(src, entryName, fileName, File.GetLastWriteTime(fileName));
        }

        public void Add(Stream source, string entryName) => Add(source, entryName, entryName, DateTime.Now);

        void Add(Stream src, string entryName, string fileName, DateTime lastWrite)
        {
            using (var archive = owner.OpenArchive(ZipArchiveMode.Update))
            {
                archive.GetEntry(entryName)?.Delete();
                var entry = archive.CreateEntry(entryName, owner.Level);
                entry.LastWriteTime = lastWrite;
                using (var dst = entry.Open())
                {
                    var buffer = new byte[81920];
                    long done = 0;
                    int n;
                    while ((n = src.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        dst.Write(buffer, 0, n);
                        done += n;
                        var e = new ZipProgressEventArgs(fileName, (int)src.Length, (int)done);
                        owner.OnProgress(e);
                        if (e.Cancel) break;
                    }
                }
            }
            owner.Refresh();
        }

        public void Extract(int index, string destFileName) => Extract(items[index].FileName, destFileName);

        public void Extract(string entryName, string destFileName)
        {
            using (var archive = owner.OpenArchive(ZipArchiveMode.Read))
            {
                var dir = Path.GetDirectoryName(destFileName);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                archive.GetEntry(entryName).ExtractToFile(destFileName, true);
            }
        }

        public void Remove(string entryName)
        {
            using (var archive = owner.OpenArchive(ZipArchiveMode.Update)) archive.GetEntry(entryName)?.Delete();
            owner.Refresh();
        }

        public void Remove(int index) => Remove(items[index].FileName);

        public IEnumerator<C1ZipEntry> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A zip file on disk or in a stream; each operation opens the archive, works and closes it again.</summary>
    public class C1ZipFile : IDisposable
    {
        string fileName;
        Stream stream;

        public C1ZipFile() { Entries = new C1ZipEntryCollection(this); }
        public C1ZipFile(string fileName) : this() { Open(fileName); }
        public C1ZipFile(Stream stream) : this() { Open(stream); }

        public C1ZipEntryCollection Entries { get; }
        public string FileName => fileName;
        public string Comment { get; set; }
        public CompressionLevelEnum CompressionLevel { get; set; } = CompressionLevelEnum.DefaultCompression;
        public event ZipProgressEventHandler Progress;

        internal CompressionLevel Level => CompressionLevel == CompressionLevelEnum.NoCompression ? System.IO.Compression.CompressionLevel.NoCompression
            : CompressionLevel == CompressionLevelEnum.BestSpeed ? System.IO.Compression.CompressionLevel.Fastest : System.IO.Compression.CompressionLevel.Optimal;

        internal void OnProgress(ZipProgressEventArgs e) => Progress?.Invoke(this, e);

        public static bool IsZipFile(string fileName)
        {
            if (!File.Exists(fileName)) return false;
            try
            {
                using (var archive = ZipFile.OpenRead(fileName)) return true;
            }
            catch (InvalidDataException) { return false; }
        }

        public void Open(string fileName)
        {
            Close();
            this.fileName = fileName;
            Refresh();
        }

        public void Open(Stream stream)
        {
            Close();
            this.stream = stream;
            Refresh();
        }

        /// <summary>Creates an empty zip file (replacing one that exists) and opens it.</summary>
        public void Create(string fileName)
        {
            Close();
            using (var fs = File.Create(fileName))
            using (new ZipArchive(fs, ZipArchiveMode.Create)) { }
            Open(fileName);
        }

        public void Create(Stream stream)
        {
            Close();
            using (new ZipArchive(stream, ZipArchiveMode.Create, true)) { }
            stream.Position = 0;
            Open(stream);
        }

        internal ZipArchive OpenArchive(ZipArchiveMode mode)
        {
            if (stream != null)
            {
                stream.Position = 0;
                return new ZipArchive(stream, mode, true);
            }
            if (fileName == null) throw new InvalidOperationException("No zip file is open.");
            return ZipFile.Open(fileName, mode);
        }

        /// <summary>Reads the entry list again.</summary>
        public void Refresh()
        {
            Entries.items.Clear();
            if (fileName == null && stream == null) return;
            using (var archive = OpenArchive(ZipArchiveMode.Read))
                foreach (var e in archive.Entries) Entries.items.Add(new C1ZipEntry(this, e));
        }

        public void Close()
        {
            fileName = null;
            stream = null;
            Entries.items.Clear();
        }

        public void Dispose() => Close();
    }
}
