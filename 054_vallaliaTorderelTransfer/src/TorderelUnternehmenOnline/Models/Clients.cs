using System.Collections.Generic;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    /// <summary>
    /// The client list of the online service, read from its JSON array.
    /// </summary>
    public class Clients : List<Client>, IClients
    {
        public Client GetClient(string clientId)
        {
            return Find(c => c.Id == clientId);
        }

        public Client GetClient(int clientNumber, int consultantNumber)
        {
            return Find(c => c.Number == clientNumber && c.Consultant == consultantNumber);
        }

        /// <summary>
        /// Puts the client in place of the entry with the same id, or adds it.
        /// </summary>
        public void Replace(Client client)
        {
            int index = FindIndex(c => c.Id == client.Id);
            if (index < 0)
                Add(client);
            else
                this[index] = client;
        }
    }
}
