using System;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    /// <summary>
    /// Sets the URI to the QR code. If the url does not contain the protocol, http:// is inserted 
    /// </summary>
    public sealed class Url : GeneratorBase
    {
        private readonly string _url;
        private readonly string _protokoll;


        public Url(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("Leer nicht gut", nameof(url));
            }

            if (url.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
            {
                _protokoll = "http://";
                _url = url.Substring(7);
            }
            else if (url.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
            {
                _protokoll = "https://";
                _url = url.Substring(8);
            }
            else
            {
                _protokoll = "http://";
                _url = url;
            }
        }


        public Url(string protokoll, string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("Leer nicht gut", nameof(url));
            }

            // Only an empty protokoll, or http or https in any letter case, is accepted; anything
            // else throws before the URL is examined.
            if (!string.IsNullOrEmpty(protokoll) && !protokoll.Equals("http", StringComparison.InvariantCultureIgnoreCase) && !protokoll.Equals("https", StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException("Auch nix gut", nameof(url));
            }

            if (url.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
            {
                _url = url.Substring(7);
                if (string.IsNullOrEmpty(protokoll))
                {
                    _protokoll = "http://";
                }
                else
                {
                    _protokoll = protokoll + "://";
                }
            }
            else if (url.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
            {
                _url = url.Substring(8);
                if (string.IsNullOrEmpty(protokoll))
                {
                    _protokoll = "https://";
                }
                else
                {
                    _protokoll = protokoll + "://";
                }
            }
            else
            {
                _url = url;
                if (string.IsNullOrEmpty(protokoll))
                {
                    _protokoll = "http://";
                }
                else
                {
                    _protokoll = protokoll + "://";
                }
            }
        }




        /// <summary>
        /// Converts the object to a string
        /// </summary>
        public override string ToString()
        {
            return _protokoll + _url;
        }
    }
}
