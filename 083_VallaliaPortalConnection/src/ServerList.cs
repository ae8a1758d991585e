/*
 * Declares the callback that hands over a completed list of TerminalServer entries.
 */
namespace Vallalia.Portal.Connection
{
    public delegate void ServerListComplete(System.Collections.Generic.List<TerminalServer> terminalServerList);
}
