namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Receives the whole terminal-server list of a TerminalServerList request in one call.
    /// </summary>
    public delegate void ServerListComplete(System.Collections.Generic.List<TerminalServer> terminalServerList);
}
