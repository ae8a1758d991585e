/*
 * Serializable message that carries a single Commands value over the virtual channel, fixed at
 * construction.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;


namespace Vallalia.DirectCopy.Messages
{
    [Serializable()]
    public class CommandMessage : VirtualChannelMessage
    {
        private Commands command;

        public CommandMessage(Commands cmd)
        {
            this.command = cmd;
        }

        public Commands Command
        {
            get { return command; }
        }
    }
}
