/*
 * Item type codes for TWAIN containers, numbered from 0 in declaration order, so Frame is 8 and
 * Handle is 15.
 */
namespace Vallalia.Kanzlei.Scan.Twain {
    // http://source.winehq.org/git/wine.git/blob/HEAD:/dlls/twain_32/dsm.c
    internal enum ItemTypes : short {

        Int8
        , Int16
        , Int32
        , UInt8
        , UInt16
        , UInt32
        , Bool
        , Fix32
        , Frame
        , Str32
        , Str64
        , Str128
        , Str255
        , Str1024
        , Uni512
        , Handle
        , Void = unchecked((short)0xffff)
    }
}
