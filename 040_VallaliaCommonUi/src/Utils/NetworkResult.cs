/*
 * Network call results: 0 means success, and 0xEA is the Win32 code for more data being available.
 */
namespace Vallalia.Common.Ui.Utils
{
    public enum NetworkResult
    {
        NoError = 0,
        ErrorMoreData = 0xEA
    }
}
