/*
 * Read-only identity of a messaging client: its id, its host's URL, and process, session, user,
 * machine and drive details.
 */
using System;

namespace Vallalia.Messaging
{
    public interface IClientIdentity
    {
        Guid Id { get; }
        string HostUrl { get; }
        string Name { get; }
        string Laufwerk { get; }
        string MachineName { get; }
        string UserName { get; }
        int ProcessId { get; }
        int SessionId { get; }
    }
}
