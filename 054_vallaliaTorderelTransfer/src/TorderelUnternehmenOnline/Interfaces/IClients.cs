using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces
{
    /// <summary>
    /// The clients the signed-in user may reach.
    /// </summary>
    public interface IClients
    {
        Client GetClient(string clientId);
        Client GetClient(int clientNumber, int consultantNumber);
        void Replace(Client client);
    }
}
