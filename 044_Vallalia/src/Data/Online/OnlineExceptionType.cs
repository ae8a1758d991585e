/*
 * Numeric codes that classify online failures, with Undefined as the zero default.
 */
namespace Vallalia.Data.Online {
    public enum OnlineExceptionType {
        Undefined = 0,
        Communication = 1,
        Transport = 2,
        Authentication = 3,
        Others = 4
    }
}
