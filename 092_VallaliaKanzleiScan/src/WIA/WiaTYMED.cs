/*
 * Transfer medium codes, each a distinct power of two starting at 128.
 */
namespace Vallalia.Kanzlei.Scan.WIA
{
	internal enum WiaTYMED
	{
		TYMED_CALLBACK = 128,
		TYMED_MULTIPAGE_FILE = 256,
		TYMED_MULTIPAGE_CALLBACK = 512
	}
}
