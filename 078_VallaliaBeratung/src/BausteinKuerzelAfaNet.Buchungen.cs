using System;
using System.Collections.Generic;
using Vallalia.Anlag.Lib;

namespace Vallalia.Beratung
{
    internal partial class BausteinKuerzelAfaNet : BausteinKuerzelBase
    {
        /// <summary>
        /// Returns the summarised booking of all assets of an account, cached per account and per
        /// key of period, balance view and linear monthly share, like the per-asset cache.
        /// </summary>
        private AfaBerichtsBuchung CheckLoadKtoAfaBerichtsBuchung(DateTime beginn, DateTime ende, AfaWgKonto konto, BetrachtungBilanz betrachtungBilanz, AuswertungMonatlichEnum typMonatlicheAuswertung)
        {
            Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung> col;
            AfaBerichtsBuchung buchung;

            if (!this.loadedKtoAfaBerichtsBuchungen.TryGetValue(konto, out col))
            {
                col = new Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung>();
                this.loadedKtoAfaBerichtsBuchungen.Add(konto, col);
            }

            AfaBerichtsBuchungKey key = new AfaBerichtsBuchungKey(beginn, ende, betrachtungBilanz, typMonatlicheAuswertung == AuswertungMonatlichEnum.MitMonatlicherAnteilLinear);
            if (!col.TryGetValue(key, out buchung))
            {
                buchung = konto.GetVerdichteteKontoBuchung(beginn, ende, betrachtungBilanz, typMonatlicheAuswertung);
                col.Add(key, buchung);
            }

            return buchung;
        }

        /// <summary>
        /// Returns the one summarised booking of a GWG or GWG pool position that stands for all its
        /// assets when the module condenses them, cached per position and key.
        /// </summary>
        private AfaBerichtsBuchung CheckLoadVerdichtetePosAfaBerichtsBuchung(DateTime beginn, DateTime ende, AfaWgPosition position, BetrachtungBilanz betrachtungBilanz, AuswertungMonatlichEnum typMonatlicheAuswertung)
        {
            Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung> col;
            AfaBerichtsBuchung buchung;

            if (!this.loadedPositionAfaBerichtsBuchungen.TryGetValue(position, out col))
            {
                col = new Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung>();
                this.loadedPositionAfaBerichtsBuchungen.Add(position, col);
            }

            AfaBerichtsBuchungKey key = new AfaBerichtsBuchungKey(beginn, ende, betrachtungBilanz, typMonatlicheAuswertung == AuswertungMonatlichEnum.MitMonatlicherAnteilLinear);
            if (!col.TryGetValue(key, out buchung))
            {
                buchung = position.GetVerdichteteGwgPositionBuchung(beginn, ende, betrachtungBilanz, typMonatlicheAuswertung);
                col.Add(key, buchung);
            }

            return buchung;
        }
    }
}
