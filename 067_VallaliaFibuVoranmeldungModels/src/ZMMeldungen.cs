using Vallalia.Rechnungswesen;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    /// <summary>
    /// Vorhält alle Zusammenfassenden Meldungen (Haupt- und Nebenmeldungen 
    /// für den Mandanten im Meldezeitraum mit der Abgabeart
    /// </summary>
    public class ZMMeldungen
    {
        /// <summary>
        /// Holds the main statement and the subsidiary statements for one client, period and
        /// submission type.
        /// </summary>
        public ZMMeldungen(VaMandant vaMandant, VaMeldezeitraum meldezeitraum, ZMZeilen zmZeilen, UStVAAbgabeart uStVAAbgabeart)
        {
            VaMandant = vaMandant;
            Meldezeitraum = meldezeitraum;
            UStVAAbgabeart = uStVAAbgabeart;
            _meldungen = new List<ZMMeldung>();
            ZMZeilen = zmZeilen;
        }

        readonly List<ZMMeldung> _meldungen;

        /// <summary>
        /// Der Mandant auf den sich diese Meldung bezieht
        /// </summary>
        public VaMandant VaMandant { get; }
        /// <summary>
        /// Der Meldezeitraum der Abgegeben wird
        /// </summary>
        public VaMeldezeitraum Meldezeitraum { get; }
        /// <summary>
        /// Die Abgabeart
        /// </summary>
        public UStVAAbgabeart UStVAAbgabeart { get; }
        /// <summary>
        /// Alle beteiligten Mandanten. Die erste
        /// Meldung ist stets die Hauptmeldung beim Konso.
        /// </summary>
        public List<ZMMeldung> Meldungen { get { return _meldungen; } }
        /// <summary>
        /// Zusätzlichen Description
        /// </summary>
        public ZMZeilen ZMZeilen { get; }

        /// <summary>
        /// Generiert alle Meldungen die es fürs Speichern braucht 
        /// und speichert die im lokalen Property. Der Meldezeitraum ist hier nicht Relevant.
        /// </summary>
        public void GenerateMeldungen()
        {
            // The main statement is always built first, so its Meldung exists before subsidiaries
            // reference it as their HauptMeldung.
            var h = new ZMMeldung(VaMandant.Mandant.Id, Meldezeitraum, VaMandant.KzZMZeilen, ZMZeilen, UStVAAbgabeart);

            h.GenerateMeldung(VaMandant, null);
            _meldungen.Add(h);
            if (VaMandant.Stammdaten.IsUStVaKonsoHauptmandant)
            {
                foreach (var nMand in VaMandant.Stammdaten.Nebenmandanten.Values)
                {
                    // Only subsidiaries that belong to the group in this period for ZM get their
                    // own statement.
                    if (nMand.Stammdaten.IsNebenmandantImMeldezeitraum(Meldezeitraum, UStVAFormularArt.ZM))
                    {
                        var n = new ZMMeldung(nMand.Mandant.Id, Meldezeitraum, nMand.KzZMZeilen, ZMZeilen, UStVAAbgabeart);

                        n.GenerateMeldung(nMand, h.Meldung);
                        _meldungen.Add(n);
                    }
                }
            }
        }

        public ZMMeldung Hauptmeldung
        {
            // Finds the statement built with a null main statement. This is null before
            // GenerateMeldungen runs.
            get => _meldungen.FirstOrDefault(x => x.Meldung.HauptMeldung == null);
        }
    }
}
