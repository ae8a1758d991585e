using System;
using System.IO;
using System.IO.Compression;
using SharpCompress.Compressors.LZMA;
using CompressionTypes = Vallalia.IO.VallaliaBinaryFile.CompressionTypes;

namespace Vallalia.Compression
{
	/// <summary>
	/// Packt und entpackt einen Datenstrom in einer der Komprimierungsarten der vallalia-Binärdateien.
	/// </summary>
	internal static class StreamCompression
	{
		const string ZipEntryName = "content";

		/// <summary>
		/// Schreibt source (ab der aktuellen Position) gepackt nach target.
		/// </summary>
		public static void Compress(Stream source, Stream target, CompressionTypes type)
		{
			switch (type) {
				case CompressionTypes.None:
					source.CopyTo(target);
					break;
				case CompressionTypes.Compress:
				case CompressionTypes.DeflateStream:
					using (var deflate = new DeflateStream(target, CompressionLevel.Optimal, true)) {
						source.CopyTo(deflate);
					}
					break;
				case CompressionTypes.Gzip:
					using (var gzip = new GZipStream(target, CompressionLevel.Optimal, true)) {
						source.CopyTo(gzip);
					}
					break;
				case CompressionTypes.Zip:
					// Das Archiv entsteht für sich, denn seine Offsets zählen ab dem Anfang seines Datenstroms.
					var archive = new MemoryStream();
					using (var zip = new ZipArchive(archive, ZipArchiveMode.Create, true)) {
						using (var entry = zip.CreateEntry(ZipEntryName, CompressionLevel.Optimal).Open()) {
							source.CopyTo(entry);
						}
					}
					archive.Position = 0;
					archive.CopyTo(target);
					break;
				case CompressionTypes.LZMAStream:
					// Die Eigenschaften des Kodierers und beide Längen stehen vor den Daten; der Dekodierer braucht sie.
					var plain = new MemoryStream();
					source.CopyTo(plain);
					plain.Position = 0;
					var packed = new MemoryStream();
					byte[] properties;
					using (var lzma = new LzmaStream(new LzmaEncoderProperties(), false, packed)) {
						plain.CopyTo(lzma);
						properties = lzma.Properties;
					}
					var writer = new BinaryWriter(target);
					writer.Write(properties.Length);
					writer.Write(properties);
					var packedBytes = packed.ToArray();
					writer.Write(plain.Length);
					writer.Write(packedBytes.LongLength);
					writer.Write(packedBytes);
					writer.Flush();
					break;
				default:
					throw new NotSupportedException("Unbekannte Komprimierung " + type + ".");
			}
		}

		/// <summary>
		/// Liest source (ab der aktuellen Position bis zum Ende) entpackt nach target.
		/// </summary>
		public static void Decompress(Stream source, Stream target, CompressionTypes type)
		{
			switch (type) {
				case CompressionTypes.None:
					source.CopyTo(target);
					break;
				case CompressionTypes.Compress:
				case CompressionTypes.DeflateStream:
					using (var deflate = new DeflateStream(source, CompressionMode.Decompress, true)) {
						deflate.CopyTo(target);
					}
					break;
				case CompressionTypes.Gzip:
					using (var gzip = new GZipStream(source, CompressionMode.Decompress, true)) {
						gzip.CopyTo(target);
					}
					break;
				case CompressionTypes.Zip:
					var rest = new MemoryStream();
					source.CopyTo(rest);
					rest.Position = 0;
					using (var zip = new ZipArchive(rest, ZipArchiveMode.Read)) {
						var entry = zip.GetEntry(ZipEntryName);
						if (entry == null) {
							throw new InvalidDataException("Das Zip-Archiv enthält keinen Inhalt.");
						}
						using (var content = entry.Open()) {
							content.CopyTo(target);
						}
					}
					break;
				case CompressionTypes.LZMAStream:
					var reader = new BinaryReader(source);
					var properties = reader.ReadBytes(reader.ReadInt32());
					var plainLength = reader.ReadInt64();
					var packedLength = reader.ReadInt64();
					var packed = new MemoryStream(reader.ReadBytes(checked((int)packedLength)));
					using (var lzma = new LzmaStream(properties, packed, packedLength, plainLength)) {
						lzma.CopyTo(target);
					}
					break;
				default:
					throw new NotSupportedException("Unbekannte Komprimierung " + type + ".");
			}
		}
	}
}
