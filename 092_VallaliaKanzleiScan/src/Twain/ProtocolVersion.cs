/*
 * Fixed protocol version numbers, major 1 and minor 9, as short constants.
 */
namespace Vallalia.Kanzlei.Scan.Twain
{
	class ProtocolVersion
	{

		public const short Major = 1;
		public const short Minor = 9;
	}
}
