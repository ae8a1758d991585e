using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online.WebDocument;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    // The other half of RechnungRepository (src/RechnungRepository.cs), which is not in the first commit: the
    // repository interface its members serve and the field of its lazily created document client.
    public partial class RechnungRepository : IRechnungRepository
    {
        private DocumentClient _documentClient;
    }
}
