/*
 * Builds an SVZ report object from a stored SVZ record and a reporting period. The constructor
 * checks its inputs, loads the SVZ rows for the period's year, creates the UStVASecondMeldung
 * header marked as SVZ, and then copies five values from the record into those rows. After
 * construction, every member is exposed read-only.
 */
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Voranmeldung.Models.SVZ
{
    [Serializable]
    public class SVZMeldung
    {
        private UStVASecondMeldung _meldung;
        readonly List<SVZKennziffer> _kennziffernWerte;

        public SVZMeldung(UStVASecondSVZ uStVASecondSVZ, VaMeldezeitraum meldezeitraum, UStVAAbgabeart uStVAAbgabeart)
        {
            // Both reference arguments are checked before any member reads from them; the enum
            // argument needs no check.
            if (uStVASecondSVZ == null)
            {
                throw new ArgumentNullException(nameof(uStVASecondSVZ));
            }
            if (meldezeitraum == null)
            {
                throw new ArgumentNullException(nameof(meldezeitraum));
            }
            _kennziffernWerte = new List<SVZKennziffer>();
            UStVASecondSVZ = uStVASecondSVZ;
            Meldezeitraum = meldezeitraum;
            UStVAAbgabeart = uStVAAbgabeart;
            MandantId = UStVASecondSVZ.MandantId;
            // Rows are fetched for the period's year and must exist before the copy step at the
            // end of the constructor writes into them.
            SVZZeilen = SVZZeilen.GetSVZZeilen(Meldezeitraum.Jahr);
            _meldung = new UStVASecondMeldung()
            {
                MandantId = MandantId,
                Meldeart = UStVAFormularArt.SVZ,
                Abgabeart = UStVAAbgabeart,
                VAZeitraum = (short)Meldezeitraum.Zeitraum,
                VAJahr = (short)Meldezeitraum.Jahr,
                VAKlardatum = Meldezeitraum.Ende,
                VARhythmus = Meldezeitraum.Rhythmus
            };
            // Runs last because it writes into SVZZeilen and reads UStVASecondSVZ, and both are
            // assigned above.
            GenerateSVZSecondMeldungToSave();
        }

        public long MandantId { get; }

        public VaMeldezeitraum Meldezeitraum { get; }

        public UStVAAbgabeart UStVAAbgabeart { get; }

        public UStVASecondMeldung Meldung
        {
            get { return _meldung; }
        }

        public UStVASecondSVZ UStVASecondSVZ { get; }

        public SVZZeilen SVZZeilen { get; }

        private void GenerateSVZSecondMeldungToSave()
        {
            SVZZeilen.KzBerichtigteAnmeldung.Value = UStVASecondSVZ.Berichtigung;
            SVZZeilen.KzElftel.Value = UStVASecondSVZ.BetragElftelGemeldet;
            SVZZeilen.KzErgaenzendeAngaben.Value = UStVASecondSVZ.ErgaenzendeAngaben;
            SVZZeilen.KzSepa.Value = UStVASecondSVZ.Einzugsermaechtigung;
            SVZZeilen.KzVerrechnung.Value = UStVASecondSVZ.Verrechnung;
        }
    }
}
