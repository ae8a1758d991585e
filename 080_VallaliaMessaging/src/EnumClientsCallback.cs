using System;

// ReSharper disable once CheckNamespace
namespace Vallalia.Messaging
{
    public delegate void EnumClientsCallback(HostFile host, int sbNummer, IClientIdentity client, Exception error);
}
