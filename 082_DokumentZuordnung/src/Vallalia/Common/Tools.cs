namespace Vallalia.Common
{
    using System.Web;

    /// <summary>
    /// Helpers of the portal transfer (082 DtsFibdkManager).
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Content type of a file by its extension, "application/octet-stream" when unknown.
        /// </summary>
        public static string GetMimeTypeInfo(string fileName)
        {
            return MimeMapping.GetMimeMapping(fileName);
        }
    }
}
