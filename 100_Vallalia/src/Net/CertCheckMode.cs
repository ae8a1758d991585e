using System;

namespace Vallalia.Net
{
    /// <summary>
    /// Defines the various available options available when making HTTP requests with HTTPS.
    /// </summary>
    [Flags]
    public enum CertCheckMode
    {
        /// <summary>
        /// Validates the certificate cache and online certificate revocation list (CRL) to see if the certificate has been revoked. This provides the strongest validation since it always ensures that the server certificate is valid.
        /// If the client cannot contact the CRL, the request fails.
        /// </summary>
        RevocationCheck = 0,

        /// <summary>
        /// Certificate (CRL) revocation is not checked. You can set this value to improve performance or to enable connections in the event that the CRL cannot be contacted or is unavailable.
        /// </summary>
        NoRevocationCheck = 1,

        /// <summary>
        /// Only the cached list is checked. This provides greater performance than <see cref="CertCheckMode.RevocationCheck"/> because the online CRL is not contacted.
        /// If the cache is empty, the request fails.
        /// </summary>
        CachedRevocationCheck = 2,

        /// <summary>
        /// The certificate's freshness timeout is ignored.
        /// </summary>
        DefaultRevocationFreshnessTimeEnabled = 4,

        /// <summary>
        /// Certificate usage is not checked.
        /// </summary>
        NoUsageCheck = 65536
    }

    /// <summary>
    /// Defines additional bindings of HTTPS configuration that is a combination of url, client
    /// IP, and port for client certificate authentication.
    /// </summary>
    [Flags]
    public enum HttpServiceConfigSslFlag
    {
        /// <summary>
        /// Do not use the SSL binding.
        /// </summary>
        None = 0,

        /// <summary>
        /// Specifies that the underlying HTTP service should negotiate client certificates.
        /// </summary>
        NegotiateClientCert = 2,

        /// <summary>
        /// Specifies that the URL represents a Uniform Resource Identifier (URI) prefix that is registered in Http.sys' URI namespace.
        /// This flag should not be specified when a NetWorking.UrlAcl URI is specified because the URI namespace is reserved as a resource
        /// that requires proper access rights (NetWorking.UrlAcl) by specifying a UrlAcl URI.
        /// </summary>
        NoRawFilter = 4,

        /// <summary>
        /// Indicates that the IP address specified identifies a server (IpDsMappper) certificate map instead of a standard certificate hash belonging to a client.
        /// </summary>
        UseDSMapper = 1
    }

    /// <summary>
    /// These values match the native Winsock error numbers, so they can be compared with a socket
    /// error code.
    /// </summary>
    internal enum WinsockErrorCode
    {
        /// <summary>
        /// An attempt was made to access a socket in a way forbidden by its access permissions.
        /// </summary>
        PermissionDenied = 10013,

        /// <summary>
        /// Only one usage of each socket address (protocol/network address/port) is normally permitted.
        /// </summary>
        AddressInUse = 10048
    }
}
