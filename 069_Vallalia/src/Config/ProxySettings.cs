/*
 * Holds a proxy configuration and serves it directly as an IWebProxy. Address is stored as an
 * absolute URI, with http assumed when no scheme is given. GetProxy throws unless Active is set
 * and an address is stored, and IsBypassed returns false for every host.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;

namespace Vallalia.Config
{
[Serializable]
[DebuggerDisplay("Active: {Active} {Address}")]
public class ProxySettings : IWebProxy
{
    private Uri uri;

    [RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue(false)]
    public bool Active { get; set; }

    [DefaultValue(true)]
    [Obsolete("Hilfseigenschaft für Datenbindung, bitte Active verwenden.", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool NotActive
    {
        get { return !Active; }
        set { Active = !value; }
    }

    public string Address
    {
        get
        {
            if (uri is null)
                return null;

            return uri.AbsoluteUri;
        }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                uri = null; return;
            }

            try
            {
                uri = value.Contains("://") ? new Uri(value) : new Uri("http://" + value);
            }
            catch (UriFormatException)
            {
                // If the http-prefixed value also fails to parse, the exception reaches the
                // setter's caller.
                uri = new Uri("http://" + value);
            }
        }
    }
    public string UserName { get; set; }
    public string Password { get; set; }
    public bool IsEmpty { get { return !Active && string.IsNullOrEmpty(Address) && string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(Password); } }

    public ProxySettings() { Reset(); }

    internal void Reset()
    {
        Active = false;
        // Passing null through the Address setter also clears the stored URI.
        Address = UserName = Password = null;
    }

    ICredentials IWebProxy.Credentials
    {
        get
        {
            // One non-empty value among UserName and Password is enough to build a credential.
            if (string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(Password))
                return null;
            else
                return new NetworkCredential(UserName, Password);
        }
        set { throw new NotSupportedException(); }
    }

    Uri IWebProxy.GetProxy(Uri destination)
    {
        if (uri is null || !Active)
            throw new InvalidOperationException("Die Proxy-Einstellungen sind unvollständig oder inaktiv.");

        return uri;
    }

    bool IWebProxy.IsBypassed(Uri host) { return false; }
}
}
