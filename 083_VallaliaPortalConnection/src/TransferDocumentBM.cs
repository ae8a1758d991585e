/*
 * Pairs a transfer document with a FibuBelegTypEnum value fixed at construction, while size and
 * name come from the base class.
 */
namespace Vallalia.Portal.Connection
{
    public class TransferDocumentBM : TransferDocumentBase
    {
        private FibuBelegTypEnum _typ;

        public TransferDocumentBM(string Filename, FibuBelegTypEnum Typ) : base(Filename)
        {
            _typ = Typ;
        }

        public FibuBelegTypEnum Typ
        {
            get
            {
                return _typ;
            }
        }
    }


}
