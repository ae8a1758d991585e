/*
 * Copies tax identifiers and payment terms from an account's current data into a
 * PersonenDatenModel.
 */
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3online.Models
{
    public sealed class WfPersonenDaten : PersonenDatenModel
    {
        internal WfPersonenDaten(string ustId, string steuerId, Vallalia.Rechnungswesen.Personenkontodaten currentDaten)
        {
            UstId = ustId;
            SteuerId = steuerId;

            // With no current data, only the two tax identifiers are set and all payment terms
            // keep their defaults.
            if (currentDaten == null)
            {
                return;
            }

            SachkontoId = currentDaten.SachkontoId;
            // The day counts are narrowed to int by explicit casts, while the discount rates are
            // copied unchanged.
            NettoTage = (int) currentDaten.Nettotage;
            SkontoTage1 = (int) currentDaten.Skontotage1;
            SkontoSatz1 = currentDaten.Skontosatz1;
            SkontoTage2 = (int) currentDaten.Skontotage2;
            SkontoSatz2 = currentDaten.Skontosatz2;
            SkontoTage3 = (int) currentDaten.Skontotage3;
            SkontoSatz3 = currentDaten.Skontosatz3;
            SkontoTage4 = (int) currentDaten.Skontotage4;
            SkontoSatz4 = currentDaten.Skontosatz4;
            SkontoTage5 = (int) currentDaten.Skontotage5;
            SkontoSatz5 = currentDaten.Skontosatz5;
            Zahlungsart = currentDaten.Zahlungsart;
        }
    }
}
