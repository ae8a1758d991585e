/*
 * Keeps an asset's commercial-balance (Hb) and tax-balance (Sb) depreciation bookings current and
 * answers queries about them. The refresh methods replace or hand out Hb bookings: a parent asset
 * gives each booking to the child whose Id matches, and any other asset takes the whole list. The
 * Sb lookups for annual depreciation, cumulative amounts and last bookings all pass straight to
 * buchungenSbCol. The GetVerdichteteBuchung overloads fill in defaults and end in the
 * eight-argument version. That version copies the exclusion lists, returns null for temporary
 * assets, and picks Hb or Sb condensing from the asset's parent/child role and its GWG pool
 * method.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using System.Collections;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaWirtschaftsgut : Wirtschaftsgut, INotifyPropertyChanged
    {
        #region Methods
        /// <summary>
        /// For a parent, each child's Hb collection is cleared first only under Keine or Methode1.
        /// Under any other method, the matching bookings are appended to what the child already
        /// holds.
        /// </summary>
        public void RefreshAfaBuchungenHb(IEnumerable<AfaBuchung> buchungenHb)
        {
            if (IsParent)
            {
                foreach (var childWg in Wirtschaftsgueter)
                {
                    if (GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Keine || GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                        childWg.buchungenHbCol.Clear();

                    // The incoming sequence is enumerated again for every child, so a lazily built
                    // sequence is re-evaluated once per child.
                    foreach (var buchung in buchungenHb)
                    {
                        if (buchung.WirtschaftsgutId == childWg.Id)
                        {
                            childWg.buchungenHbCol.Add(buchung);
                        }
                    }
                }
            }
            else
            {
                // A non-parent asset discards its previous Hb bookings and takes the whole
                // sequence, whatever WirtschaftsgutId the bookings carry.
                buchungenHbCol.Clear();
                buchungenHbCol.AddRange(buchungenHb);
            }
        }

        /// <summary>
        /// Under any method other than Methode2 this does nothing. It fills BuchungHbCollection
        /// rather than buchungenHbCol, the collection that RefreshAfaBuchungenHb uses.
        /// </summary>
        public void RefreshParentWgAfaBuchungenHb(IEnumerable<AfaBuchung> buchungenHb)
        {
            // gilt auch für Parent-WG, welche unter die Gwg2-Regelung fallen
            if (GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
            {
                BuchungHbCollection.Clear();
                foreach (var buchung in buchungenHb)
                {
                    BuchungHbCollection.Add(buchung);
                }
            }
        }

        public void RemoveAfaBuchungenSb()
        {
            // Bookings are only flagged Geloescht and stay in the collection. The foreach casts
            // each element to AfaBuchungEStG, so an element of another type throws
            // InvalidCastException.
            foreach (AfaBuchungEStG buchung in buchungenSbCol)
                buchung.Geloescht = true;
        }

        public void RemoveAfaBuchungenHb()
        {
            // As with the Sb variant, entries are flagged rather than removed from buchungenHbCol.
            foreach (AfaBuchung buchung in buchungenHbCol)
                buchung.Geloescht = true;
        }

        /// <summary>
        /// Ermittelt die Abschreibung für einen Bilanzstichtag, z.B. den 31.12.2015 (=Datum+Bilanzart --> Bilanzstichtag
        /// liegt am 31.12.2015 vor)
        /// </summary>
        public AfaBuchungEStG AbschreibungSb(AfaZeitraum fibuZr)
        {
            // A null period is rejected before the collection lookup runs.
            if (fibuZr == null)
                throw new ArgumentNullException("fibuZr");

            return buchungenSbCol.FindJahresAbschreibung(fibuZr);
        }

        public AfaBuchungEStG AbschreibungSb(DateTime endeDatumWirtschaftsjahr)
        {
            // Finds the annual depreciation by fiscal-year end date alone, with no filter on the
            // booking origin.
            return buchungenSbCol.FindJahresAbschreibung(endeDatumWirtschaftsjahr);
        }

        public AfaBuchungEStG AbschreibungSb(DateTime endeDatumWirtschaftsjahr, Buchungsarten herkunft)
        {
            return buchungenSbCol.FindJahresAbschreibungsbuchung(endeDatumWirtschaftsjahr, herkunft);
        }

        /// <summary>
        /// Ermittelt eine Jahresabschreibung, wenn sie unterjährig lag und nur in einem ein
        /// Bruchteil in einem Wirtschaftsjahr zu betrachten ist
        /// </summary>
        public AfaBuchungEStG UnterjaehreigeJahresAbschreibungSb(DateTime startWirtschaftsjahr, DateTime endeDatumWirtschaftsjahr, Buchungsarten herkunft)
        {
            // Passes the asset itself along, so the collection can use the asset's own data when
            // it works out the part of the year.
            return buchungenSbCol.FindUnterJaehrigeJahresAbschreibungsbuchung(startWirtschaftsjahr, endeDatumWirtschaftsjahr, herkunft, this);
        }

        /// <summary>
        /// Ermittelt eine Kalk. Jahresabschreibung
        /// </summary>
        public AfaBuchungEStG AbschreibungKalkSb(DateTime endeDatumWirtschaftsjahr, Buchungsarten herkunft)
        {
            return buchungenSbCol.FindKalkJahresAbschreibung(endeDatumWirtschaftsjahr, herkunft);
        }

        /// <summary>
        /// Liefert die kumulierte Abschreibung bis zu einem bestimmten Zeitpunkt
        /// </summary>
        public decimal AbschreibungsBetragSb(DateTime zeitpunkt)
        {
            // DateTime cannot be null, so MinValue is treated as the missing value and reported as
            // ArgumentNullException.
            if (zeitpunkt == DateTime.MinValue)
                throw new ArgumentNullException("zeitpunkt");

            return buchungenSbCol.GetAbschreibungBetrag(zeitpunkt);
        }

        public decimal AbschreibungsBetragSb(DateTime von, DateTime bis)
        {
            // Unlike the single-date overload, this one has no MinValue check.
            return buchungenSbCol.GetJahresAbschreibungBetrag(von, bis);
        }


        public AfaBuchungEStG LetzteBuchungSb(DateTime datum)
        {
            return buchungenSbCol.FindLetzeBuchung(datum);
        }

        /// <summary>
        /// Liefert die letzte Buchung die vor einem bestimmten Zeitpunkt liegt, aber nicht afaWgBuchungsart entspricht
        /// </summary>
        public AfaBuchungEStG LetzteBuchungSbOhneBa(DateTime datum, AfaWgBuchungsart afaWgBuchungsart)
        {
            // Excludes a single booking type; the internal plural variant below excludes a set of
            // them.
            return buchungenSbCol.FindLetzeBuchungOneBa(datum, afaWgBuchungsart);
        }

        internal AfaBuchungEStG LetzteBuchungSbOhneBas(DateTime datum, IEnumerable<AfaWgBuchungsart> afaWgBuchungsarten)
        {
            return buchungenSbCol.FindLetzeBuchungOneBas(datum, afaWgBuchungsarten);
        }


        public AfaBuchungEStG LetzteBuchungSb()
        {
            return buchungenSbCol.FindLetzeBuchung();
        }

        /// <summary>
        /// Shortest form: prognosis on, bookings reloaded, no monthly breakdown.
        /// </summary>
        public AfaBerichtsBuchung GetVerdichteteBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba)
        {
            return this.GetVerdichteteBuchung(start, ende, ba, true, AuswertungMonatlichEnum.NichtMonatlich);
        }

        public AfaBerichtsBuchung GetVerdichteteBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba, bool prognose, AuswertungMonatlichEnum typMonatlicheAuswertung)
        {
            // Always reloads bookings; use the six-argument overload to turn reloading off.
            return this.GetVerdichteteBuchung(start, ende, ba, prognose, true, typMonatlicheAuswertung);
        }

        /// <summary>
        /// Obsolete with error set to true, so any call fails to compile. The body finds the period
        /// that contains start and falls back to the current period. If the months of start or ende
        /// differ from that period's bounds, it uses NachBewegungsArt. Example: with a
        /// January–December period and start on 1 April, 4 ≠ 1, so NachBewegungsArt is chosen.
        /// </summary>
        [Obsolete("Überladung mit start,ende,ba,prognose,typMonatlicheAuswertung verwenden", true)]
        public AfaBerichtsBuchung GetVerdichteteBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba, bool prognose)
        {
            var aktZr = this.stammMand.ZeitraumCollection.GetZeitraumByDate(start);
            if (aktZr == null)
                aktZr =  this.stammMand.AktuellerAfaZeitraum;

            bool typMonatlicheAuswertung = false;
            if (start.Month != aktZr.Beginn.Month || ende.Month != aktZr.Ende.Month)
            {
                typMonatlicheAuswertung = true;
            }
            return this.GetVerdichteteBuchung(start, ende, ba, prognose, true, typMonatlicheAuswertung ? AuswertungMonatlichEnum.NachBewegungsArt : AuswertungMonatlichEnum.NichtMonatlich);
        }


        /// <summary>
        /// Obsolete as a warning only. Here monatlich maps to Monatlich, while the overload below
        /// maps the same flag to NachBewegungsArt.
        /// </summary>
        [Obsolete("Überladung mit start,ende,ba,prognose,typMonatlicheAuswertung verwenden", false)]  // anfangs im Anlausplan verwendet
        public AfaBerichtsBuchung GetVerdichteteBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba, bool prognose, bool monatlich)
        {
            return this.GetVerdichteteBuchung(start, ende, ba, prognose, true, monatlich ? AuswertungMonatlichEnum.Monatlich : AuswertungMonatlichEnum.NichtMonatlich);
        }


        public AfaBerichtsBuchung GetVerdichteteBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba, bool prognose, bool monatlich, bool reloadBuchungen)
        {
            return this.GetVerdichteteBuchung(start, ende, ba, prognose, reloadBuchungen, monatlich ? AuswertungMonatlichEnum.NachBewegungsArt : AuswertungMonatlichEnum.NichtMonatlich);
        }

        public AfaBerichtsBuchung GetVerdichteteBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba, bool prognose, bool reloadBuchungen, AuswertungMonatlichEnum typMonatlicheAuswertung)
        {
            return this.GetVerdichteteBuchung(start, ende, ba, prognose, reloadBuchungen
               , typMonatlicheAuswertung, null, null);
        }

        public AfaBerichtsBuchung GetVerdichteteBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba, bool prognose, bool reloadBuchungen, AuswertungMonatlichEnum typMonatlicheAuswertung,
            IEnumerable<AfaBuchung> excludingbuchungenHb, IEnumerable<AfaBuchungEStG> excludingbuchungenSb)
        {
            // The exclusion sequences are copied into lists. A null argument stays null and is
            // passed on that way to the condensing methods.
            List<AfaBuchung> excluding = null;
            List<AfaBuchungEStG> excludingSb = null;
            if (excludingbuchungenHb != null)
            {
                excluding = new List<AfaBuchung>();
                foreach (var b in excludingbuchungenHb)
                {
                    excluding.Add(b);
                }
            }

            if (excludingbuchungenSb != null)
            {
                excludingSb = new List<AfaBuchungEStG>();
                foreach (var b in excludingbuchungenSb)
                {
                    excludingSb.Add(b);
                }
            }

            // Temporary assets give no result, after the copies above have already been made.
            if (this.IsTemporaeresWg)
                return null;

            AfaBerichtsBuchung erg = null;
            // Any BetrachtungBilanz other than Handelsbilanz or Steuerbilanz leaves erg null.
            if (ba == BetrachtungBilanz.Handelsbilanz)
            {
                // A Methode1 parent condenses through its parent routine; erg is still null when
                // passed in. A child asset (HasParent) falls through both branches and gets null,
                // so children must be queried through GetVerdichteteBuchungChildWg.
                if (this.IsParent && GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                    erg = GetVerdichtungParentHb(start, ende, erg, typMonatlicheAuswertung, reloadBuchungen);
                else if (!HasParent)
                    erg = GetVerdichungHb(start, ende, prognose, typMonatlicheAuswertung, excluding);
            }
            else if (ba == BetrachtungBilanz.Steuerbilanz)
            {
                // Same role dispatch as Hb. The Hb exclusion list is not used here, only
                // excludingSb.
                if (this.IsParent && GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                    erg = GetVerdichtungParentSb(start, ende, erg, typMonatlicheAuswertung, reloadBuchungen);
                else if (!HasParent)
                    erg = GetVerdichungSb(start, ende, prognose, typMonatlicheAuswertung, false, excludingSb);
            }
            return erg;
        }

        public AfaBerichtsBuchung GetVerdichteteBuchungChildWg(DateTime start, DateTime ende, BetrachtungBilanz ba, bool prognose, AuswertungMonatlichEnum typMonatlicheAuswertung)
        {
            return this.GetVerdichteteBuchungChildWg(start, ende, ba, prognose, typMonatlicheAuswertung, false);
        }

        /// <summary>
        /// Skips the parent/child dispatch and condenses this asset directly. No exclusion lists
        /// are passed.
        /// </summary>
        public AfaBerichtsBuchung GetVerdichteteBuchungChildWg(DateTime start, DateTime ende, BetrachtungBilanz ba, bool prognose, AuswertungMonatlichEnum typMonatlicheAuswertung,bool showAllGwg2Buchungen)
        {
            if (this.IsTemporaeresWg)
                return null;

            AfaBerichtsBuchung erg = null;
            if (ba == BetrachtungBilanz.Handelsbilanz)
            {
                erg = GetVerdichungHb(start, ende, prognose, typMonatlicheAuswertung, null);
            }
            else if (ba == BetrachtungBilanz.Steuerbilanz)
            {
                // After condensing, the Changed flags on the acquisition booking and the last Sb
                // booking are reset, so a later ForceSave sees no change from this call.
                erg = GetVerdichungSb(start, ende, prognose, typMonatlicheAuswertung, showAllGwg2Buchungen, null);
                // changed-Flags (switches, wenn die Wg mit Fixer Abschreibung versehen ist) um im ForceSave zu verhindern, 
                // dass dieser evtl. bei ungeänderten WgNamen Änderungen generiert 
                this.AnschaffungsbuchungSb.Changed = false;
                // LetzteBuchungSb is called twice; each call repeats the collection lookup.
                if (LetzteBuchungSb() != null)
                    this.LetzteBuchungSb().Changed = false;
            }
            return erg;
        }


        #endregion
    }
}
