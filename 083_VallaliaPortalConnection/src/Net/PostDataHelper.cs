using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;

namespace Vallalia.Net
{
    /// <summary>
    /// Writes name/value pairs as an url-encoded form body (application/x-www-form-urlencoded, UTF-8).
    /// </summary>
    public static class PostDataHelper
    {
        /// <summary>
        /// Joins the pairs as "name=value&amp;name=value", each part url-encoded; a null value is sent empty.
        /// </summary>
        public static byte[] GetPostByteArray(IEnumerable<KeyValuePair<string, string>> postData)
        {
            var body = new StringBuilder();
            foreach (var pair in postData)
            {
                if (body.Length > 0)
                    body.Append('&');
                body.Append(HttpUtility.UrlEncode(pair.Key ?? string.Empty, Encoding.UTF8));
                body.Append('=');
                body.Append(HttpUtility.UrlEncode(pair.Value ?? string.Empty, Encoding.UTF8));
            }
            return Encoding.UTF8.GetBytes(body.ToString());
        }

        /// <summary>
        /// Makes the request a POST and writes the pairs as its body.
        /// </summary>
        public static void SetPostData(HttpWebRequest request, IEnumerable<KeyValuePair<string, string>> postData)
        {
            var bytes = GetPostByteArray(postData);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = bytes.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
