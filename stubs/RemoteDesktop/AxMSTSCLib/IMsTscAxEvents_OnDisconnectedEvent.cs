// Part of the remote-desktop client control stand-in (see AxMsRdpClient2.cs): the arguments and handler of its
// OnDisconnected event.
namespace AxMSTSCLib
{
    public delegate void IMsTscAxEvents_OnDisconnectedEventHandler(object sender, IMsTscAxEvents_OnDisconnectedEvent e);

    public class IMsTscAxEvents_OnDisconnectedEvent
    {
        public int discReason;

        public IMsTscAxEvents_OnDisconnectedEvent(int discReason)
        {
            this.discReason = discReason;
        }
    }
}
