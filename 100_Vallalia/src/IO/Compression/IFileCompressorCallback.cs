using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.IO.Compression
{
	/// <summary>
	/// Delegate (Callback-Handler) zur Benachrichtigung des COM-Clients über Status der Komprimierung / Extraktion
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("A487B198-EA2C-4512-A6C8-2EEA8396AE2D")]
	public interface IFileCompressorCallback
	{
		/// <summary>
		/// Benachrichtigung des Dateifortschritts.
		/// </summary>
		void ProgressChanged(string FileName, int FileLength, int Position, ref bool Cancel);

		/// <summary>
		/// Benachrichtigung beim Beenden eines Vorgangs.
		/// </summary>
		void Finished(string ZipFileName, string FileName, int CompressionRatio, bool Cancelled, bool ErrorOccured, string ErrorMessage);
	}
}
