/*
 * Generates the filings for one client and period. There is always one for the client itself and,
 * when it is the consolidation main client, one more for each sub-client active in that period.
 * The main filing is created first because its header is passed to every sub-client filing as
 * their main filing.
 */
using System.Collections.Generic;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    public class UStVaMeldungen
    {
        private readonly List<UStVaMeldung> _meldungen;
        public UStVaMeldungen(VaMandant vaMandant, VaMeldezeitraum meldezeitraum, UStVAAbgabeart uStVAAbgabeart)
        {
            VaMandant = vaMandant;
            Meldezeitraum = meldezeitraum;
            UStVAAbgabeart = uStVAAbgabeart;
            _meldungen = new List<UStVaMeldung>();
        }

        public VaMandant VaMandant { get; }

        public VaMeldezeitraum Meldezeitraum { get; }

        public UStVAAbgabeart UStVAAbgabeart { get; }

        public void GenerateMeldungen()
        {
            var uStVaMeldung = new UStVaMeldung(VaMandant.Mandant.Id, Meldezeitraum, VaMandant.Zuordnungszeilen, UStVAAbgabeart);
            uStVaMeldung.GenerateMeldung(VaMandant, null);
            // The main filing stays first in Meldungen; sub-client filings follow in the order of
            // Nebenmandanten.Values.
            _meldungen.Add(uStVaMeldung);

            // Consolidierung
            if (VaMandant.Stammdaten.IsUStVaKonsoHauptmandant)
            {
                foreach (var nebenmandant in VaMandant.Stammdaten.Nebenmandanten.Values)
                {
                    // A sub-client that is not active for this period and form type gets no
                    // filing.
                    if (nebenmandant.Stammdaten.IsNebenmandantImMeldezeitraum(Meldezeitraum, UStVAFormularArt.SecondMeldung))
                    {
                        var uStVaMeldung2 = new UStVaMeldung(nebenmandant.Mandant.Id, Meldezeitraum, nebenmandant.Zuordnungszeilen, UStVAAbgabeart);
                        uStVaMeldung2.GenerateMeldung(nebenmandant, uStVaMeldung.Meldung);
                        _meldungen.Add(uStVaMeldung2);
                    }
                }
            }
        }

        public List<UStVaMeldung> Meldungen => _meldungen;
    }
}
