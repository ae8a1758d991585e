/*
 * Exception carrying an error text from the portal; Message is overridden to return that text,
 * since the base constructor receives no message.
 */
using System;
using Vallalia.Portal.Connection;
using Vallalia.Portal.Proxy;

namespace Vallalia.Portal.Connection
{
    public class PortalException : Exception
    {
        public PortalException(string portalExceptionMessage)
        {
            PortalExceptionMessage = portalExceptionMessage;
        }

        public string PortalExceptionMessage { get; }

        public override string Message => PortalExceptionMessage;
    }
} // namespace Vallalia.Portal.Connection
