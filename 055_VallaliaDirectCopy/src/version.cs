/*
 * Numeric command codes; explicit values keep each code fixed if members move.
 */
namespace Vallalia.DirectCopy
{
	public enum Commands { ServiceAvailible = 0, Ok = 1, GetFilesMultiple = 2, GetFilesSingle = 3, TransferStart = 4, TransferEnd = 5 }

	public enum BrowseCommand { GetDrives = 0, GetDirectory = 1, GetFiles = 2 }
}
