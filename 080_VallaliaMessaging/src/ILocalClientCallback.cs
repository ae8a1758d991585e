namespace Vallalia.Messaging
{
    // Callback-Interface, muss im aufgerufenen Client/Host implementiert werden und von dort
    // instanziiert werden.

    internal interface ILocalClientCallback
    {
        void ReceiveMessage(IMessageSender sender, byte[] messageData);
        void HostsChanged();
        void SetHostUrl(string url);
    }
}
