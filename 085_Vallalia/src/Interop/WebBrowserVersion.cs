namespace Vallalia.Interop
{
    /// <summary>
    /// Internet Explorer modes of the web browser control, as values of FEATURE_BROWSER_EMULATION (standards mode).
    /// </summary>
    public enum WebBrowserVersion
    {
        IE7 = 7000,
        IE8 = 8000,
        IE9 = 9000,
        IE10 = 10000,
        IE11 = 11000
    }
}
