/*
 * Exit codes from 0 to 3, with Ok at 0.
 */
namespace Vallalia.Kanzlei {
    public enum DokToDbExitCode {
        Ok = 0x0,
        WrongParams = 0x1,
        Error = 0x2,
        Unauthorized = 0x3,
    }
}
