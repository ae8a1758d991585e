/*
 * TWAIN protocol version 1.9, given as its major and minor numbers.
 */
namespace Vallalia.Kanzlei.Scan.Twain {
    internal class ProtocolVersion {
        public const short Major = 1;
        public const short Minor = 9;
    }
}
