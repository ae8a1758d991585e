/*
 * Loads data for one mandant by its id: a match score model, the building blocks for a given usage
 * as a string, and the DbtKrdKndNr pattern as a string.
 */
using Vallalia.Rechnungswesen.BusinessObjects.DatenModelle;
using Vallalia.Rechnungswesen.BusinessObjects.Sepa;
using Vallalia.Rechnungswesen.BusinessObjects.Stammdaten;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public interface IMiniDatamodel
    {
        MatchScoreModel LoadMatchScore(long mandantId);

        string LoadBausteine(long mandantId, string verwendung);

        string LoadDbtKrdKndNrPattern(long mandantId);
    }
}
