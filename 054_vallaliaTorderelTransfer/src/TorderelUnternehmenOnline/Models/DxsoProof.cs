/*
 * Immutable pair of a client id and a Dxso id, which only code in this assembly can create through
 * the internal constructor.
 */
namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    public class DxsoProof
    {
        internal DxsoProof(string clientId, string dxsoId)
        {
            ClientId = clientId;
            DxsoId = dxsoId;
        }

        public string ClientId { get; }
        public string DxsoId { get; }
    }
}
