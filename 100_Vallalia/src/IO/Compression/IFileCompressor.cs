using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.IO.Compression
{
	/// <summary>
	/// Stellt eine COM-fähige Klasse zum Komprimieren und Extrahieren einzelner Dateien bereit.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[EditorBrowsable(EditorBrowsableState.Never), Description("Komprimiert und extrahiert einzelne Dateien.")]
	[Guid("0F72E1BD-B2E3-40D5-ADFE-12EEAD1042A1")]
	public interface IFileCompressor
	{
		/// <summary>
		/// Registriert den COM-Client in der Klasse.
		/// </summary>
		/// <param name="Handler">Callback-Handler des COM-Client</param>
		[DispId(10)]
		void RegisterCallback(IFileCompressorCallback Handler);

		/// <summary>
		/// Trägt den COM-Client aus der Klasse aus.
		/// </summary>
		[DispId(15)]
		void UnregisterCallback();

		/// <summary>
		/// Startet die Asynchrone Komprimierung einer einzelnen Datei.
		/// </summary>
		/// <param name="ZipFileName">Pfad zur komprimierten Datei</param>
		/// <param name="SourceFileName">Pfad zur zu komprimierenden Datei</param>
		[DispId(20)]
		void StartCompressFile(string ZipFileName, string SourceFileName);

		/// <summary>
		/// Führt die Komprimierung einer einzelnen Datei aus.
		/// </summary>
		/// <param name="ZipFileName">Pfad zur komprimierten Datei</param>
		/// <param name="SourceFileName">Pfad zur zu komprimierenden Datei</param>
		/// <returns>Kompresisonsrate des Archivs (in Prozent)</returns>
		[DispId(25)]
		int CompressFile(string ZipFileName, string SourceFileName);

		/// <summary>
		/// Startet die Asynchrone Extraktion einer einzelnen Datei.
		/// </summary>
		/// <param name="ZipFileName">Pfad zur komprimierten Datei</param>
		/// <param name="DestFileName">Pfad für extrahierte Datei</param>
		[DispId(30)]
		void StartExtractFile(string ZipFileName, string DestFileName);

		/// <summary>
		/// Führt die Extraktion einer einzelnen Datei aus.
		/// </summary>
		/// <param name="ZipFileName">Pfad zur komprimierten Datei</param>
		/// <param name="DestFileName">Pfad für extrahierte Datei</param>
		[DispId(35)]
		void ExtractFile(string ZipFileName, string DestFileName);

		/// <summary>
		/// Bricht den laufenden Asynchronen Prozess ab.
		/// </summary>
        [DispId(50)]
		void Cancel();

		/// <summary>
		/// Reports whether a StartCompressFile or StartExtractFile run is still in progress, and
		/// Cancel applies to that run. The end of a run reaches the registered callback through
		/// Finished, with its Cancelled and ErrorOccured flags. CompressFile and ExtractFile are
		/// the synchronous forms and return directly; CompressFile returns the ratio as a
		/// percentage.
		/// </summary>
		[DispId(100)]
		bool IsBusy { get; }

		/// <summary>
		/// Gibt die genutzten Ressourcen frei.
		/// </summary>
        [DispId(1000)]
		void Dispose();
	}
}
