// Part of the remote-desktop client control stand-in (see AxMsRdpClient2.cs): the advanced settings the callers
// set, kept as given.
namespace AxMSTSCLib
{
    public class MsRdpClientAdvancedSettings
    {
        public int RDPPort { get; set; }
        public int ContainerHandledFullScreen { get; set; }
        public bool DisplayConnectionBar { get; set; }
        public bool ConnectToServerConsole { get; set; }
        public string PluginDlls { get; set; }
        public bool RedirectDrives { get; set; }
        public bool RedirectPrinters { get; set; }
        public bool RedirectPorts { get; set; }
        public bool RedirectSmartCards { get; set; }
    }
}
