/*
 * Answers questions about an asset's two booking lists, buchungenHbCol and buchungenSbCol, and
 * keeps them filled. Many queries come as an Hb/Sb pair that runs the same logic on the matching
 * list and settings. When the asset IsParent, several members read the children (Wirtschaftsgueter
 * or wgChildCollection) instead of the parent's own lists, and GwgBerechnungsMethode decides
 * which. Under Methode1 the children are aggregated; under Methode2 the parent keeps its own Sb
 * list, which RefreshParentWgAfaBuchungenSb replaces. The add and refresh methods write the lists
 * that the enumerators, acquisition lookups and date checks later read, and the BeginnAbschreibung
 * setter raises change flags that BerechnungsrelevanteStammdatenChanged and
 * BeginnAbschreibungAfaChanged report.
 */
using System;
using System.Collections.Generic;
using Vallalia.Connector.Backend;
using C1.C1Preview;
using Vallalia.Connector;
using Vallalia.Rechnungswesen;
using System.Xml.Serialization;
using Vallalia.Messaging;
using Vallalia.Rechnungswesen.Buchen;
using VallaliaBasis;
using VallaliaBasis.IoC;
using static Vallalia.Anlag.Lib.AfaWirtschaftsgut;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Klasse AfaWirtschaftsgut abgeleitet von Wirtschaftsgut des Backend mit zusätzlichen Steuerrecht(ESTG) spezifischen Properties
    /// </summary>
    public partial class AfaWirtschaftsgut : Vallalia.Rechnungswesen.Wirtschaftsgut, System.ComponentModel.INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Shorthand that checks both lists by passing BetrachtungBilanz.HandelsSteueBilanz.
        /// </summary>
        public bool CheckHasBuchung(DateTime beginn, DateTime ende, AfaWgBuchungsart buchungsart)
        {
            return this.CheckHasBuchung(beginn, ende, buchungsart, BetrachtungBilanz.HandelsSteueBilanz);
        }
        /// <summary>
        /// Reports whether any booking of the given kind lies within beginn..ende. Both bounds are
        /// inclusive and cut to their date part, while Buchungsdatum is compared as stored.
        /// Handelsbilanz reads only Hb lists, Steuerbilanz only Sb lists, and HandelsSteueBilanz
        /// reads Hb first and Sb only if Hb found nothing. Any other view value leaves the result
        /// false.
        /// </summary>
        public bool CheckHasBuchung(DateTime beginn, DateTime ende, AfaWgBuchungsart buchungsart, BetrachtungBilanz betrachtung)
        {
            // Starts false, so empty lists, a Methode1 parent without children or no matching
            // booking all give false.
            bool hasBuchungen = false;
            if (this.IsParent)
            {
                // Parents read their children's lists under Methode1 for every kind, and under
                // Methode2 only for Zubuchung and SonderAfa. Example: a Methode2 pool asked about
                // SonderAfa scans its children, but asked about any other kind it scans only its
                // own bookings.
                if (GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1 || (GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2 && (buchungsart == AfaWgBuchungsart.Zubuchung || buchungsart == AfaWgBuchungsart.SonderAfa)))
                {
                    // hasBuchungen is never reset, so once one child matches, later children are
                    // still visited but the result stays true; break only leaves the inner booking
                    // loop.
                    foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
                    {
                        if (betrachtung == BetrachtungBilanz.Handelsbilanz || betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
                        {
                            foreach (var buchung in wg.buchungenHbCol)
                            {
                                if (buchung.Buchungsdatum >= beginn.Date && buchung.Buchungsdatum <= ende.Date && buchung.AfaBuchungsart == buchungsart)
                                {
                                    hasBuchungen = true;
                                    break;
                                }
                            }
                        }
                        if (betrachtung == BetrachtungBilanz.Steuerbilanz || betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
                        {
                            // Skips the Sb scan when the Hb scan of this child, or an earlier
                            // child, already matched.
                            if (hasBuchungen == false)
                            {
                                foreach (var buchung in wg.buchungenSbCol)
                                {
                                    if (buchung.Buchungsdatum >= beginn.Date && buchung.Buchungsdatum <= ende.Date && buchung.AfaBuchungsart == buchungsart)
                                    {
                                        hasBuchungen = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Parents under any method other than Methode1, or under Methode2 with kinds
                    // other than Zubuchung and SonderAfa, scan their own lists exactly as a
                    // non-parent would.
                    if (betrachtung == BetrachtungBilanz.Handelsbilanz || betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
                    {
                        foreach (var buchung in this.buchungenHbCol)
                        {
                            if (buchung.Buchungsdatum >= beginn.Date && buchung.Buchungsdatum <= ende.Date && buchung.AfaBuchungsart == buchungsart)
                            {
                                hasBuchungen = true;
                                break;
                            }
                        }
                    }
                    if (betrachtung == BetrachtungBilanz.Steuerbilanz || betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
                    {
                        if (hasBuchungen == false)
                        {
                            foreach (var buchung in this.buchungenSbCol)
                            {
                                if (buchung.Buchungsdatum >= beginn.Date && buchung.Buchungsdatum <= ende.Date && buchung.AfaBuchungsart == buchungsart)
                                {
                                    hasBuchungen = true;
                                    break;
                                }
                            }
                        }
                    }
                }


            }
            else
            {
                // Non-parent: scan the own Hb list, then the own Sb list only if still needed.
                if (betrachtung == BetrachtungBilanz.Handelsbilanz || betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    foreach (var buchung in this.buchungenHbCol)
                    {
                        if (buchung.Buchungsdatum >= beginn.Date && buchung.Buchungsdatum <= ende.Date && buchung.AfaBuchungsart == buchungsart)
                        {
                            hasBuchungen = true;
                            break;
                        }
                    }
                }
                if (betrachtung == BetrachtungBilanz.Steuerbilanz || betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    if (hasBuchungen == false)
                    {
                        foreach (var buchung in this.buchungenSbCol)
                        {
                            if (buchung.Buchungsdatum >= beginn.Date && buchung.Buchungsdatum <= ende.Date && buchung.AfaBuchungsart == buchungsart)
                            {
                                hasBuchungen = true;
                                break;
                            }
                        }
                    }
                }

            }
            return hasBuchungen;
        }
        /// <summary>
        /// Decides whether the depreciation start should count instead of the acquisition date on
        /// the Hb side. It returns false at once when the acquisition booking is an Anschaffung or
        /// Uebernahme dated on or after BeginnAbschreibung. AnschaffungsbuchungHb rebuilds its
        /// result on each of its several reads here.
        /// </summary>
        public bool UseBeginnAbschreibungHb
        {
            get
            {
                if (AnschaffungsbuchungHb != null)
                {
                    if ((AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme))
                    {
                        if (this.BeginnAbschreibung <= AnschaffungsbuchungHb.Buchungsdatum)
                            return false;
                    }
                }
                // Month distance, days ignored. Acquisition in November of one year and
                // BeginnAbschreibung in January of the next gives 12*1 + 1 - 11 = 2, so true. The
                // same month gives 0, so false, and a start before the acquisition month gives a
                // negative value, also false.
                bool useBeginnAbschreibung = (12 * (this.BeginnAbschreibung.Year - this.Anschaffungsdatum.Year) + this.BeginnAbschreibung.Month - this.Anschaffungsdatum.Month > 0);
                if (useBeginnAbschreibung == false)
                {
                    // When the first acquisition-type booking is neither Anschaffung nor
                    // Uebernahme, for example a Zubuchung, the start counts whenever it lies in a
                    // different month from that booking's date. Because this uses != 0 rather than
                    // > 0, an earlier month counts as well as a later one.
                    if (this.buchungenHbCol.Count > 0 && AnschaffungsbuchungHb != null && (AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.Anschaffung && AnschaffungsbuchungHb.AfaBuchungsart != AfaWgBuchungsart.Uebernahme))
                    {
                        useBeginnAbschreibung = (12 * (this.BeginnAbschreibung.Year - this.AnschaffungsbuchungHb.Buchungsdatum.Year) + this.BeginnAbschreibung.Month - this.AnschaffungsbuchungHb.Buchungsdatum.Month != 0);
                    }

                }

                return useBeginnAbschreibung;
            }
        }
        /// <summary>
        /// Reads pass through to the base. While base.Initializing is set, the value is stored
        /// without marking anything changed, so loading data triggers no recalculation.
        /// </summary>
        public override DateTime BeginnAbschreibung
        {
            get
            {
                return base.BeginnAbschreibung;
            }
            set
            {
                if (base.Initializing)
                {
                    base.BeginnAbschreibung = value;
                }
                // Outside initialization an equal value is ignored, and a real change marks both
                // the Hb and Sb calculation as changed. beginnAbschreibungChanged is set only when
                // Id is greater than zero, so an asset with Id 0 raises just the two calculation
                // flags. None of these flags is cleared here.
                if (false == base.Initializing && base.BeginnAbschreibung != value)
                {
                    base.BeginnAbschreibung = value;
                    this.berechnungHbChanged = true;
                    if (this.Id > 0)
                    {
                        this.beginnAbschreibungChanged = true;
                    }
                    this.berechnungSbChanged = true;
                }
            }
        }
        /// <summary>
        /// Same rule as UseBeginnAbschreibungHb, applied to AnschaffungsbuchungSb and
        /// buchungenSbCol. BeginnAbschreibung and Anschaffungsdatum are shared by both sides.
        /// </summary>
        public bool UseBeginnAbschreibungSb
        {
            get
            {
                if (AnschaffungsbuchungSb != null)
                {
                    if ((AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme))
                    {
                        if (this.BeginnAbschreibung <= AnschaffungsbuchungSb.Buchungsdatum)
                            return false;
                    }
                }
                // Same month arithmetic as the Hb side, e.g. a start two months after the
                // acquisition month gives 2 and therefore true.
                bool useBeginnAbschreibung = (12 * (this.BeginnAbschreibung.Year - this.Anschaffungsdatum.Year) + this.BeginnAbschreibung.Month - this.Anschaffungsdatum.Month > 0);
                if (useBeginnAbschreibung == false)
                {
                    if (this.buchungenSbCol.Count > 0 && AnschaffungsbuchungSb != null && (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.Anschaffung && AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.Uebernahme))
                    {
                        useBeginnAbschreibung = (12 * (this.BeginnAbschreibung.Year - this.AnschaffungsbuchungSb.Buchungsdatum.Year) + this.BeginnAbschreibung.Month - this.AnschaffungsbuchungSb.Buchungsdatum.Month != 0);
                    }

                }

                return useBeginnAbschreibung;
            }
        }
        /// <summary>
        /// True when the Hb list holds any Indexierung, NeueGrenze415EStG or EstUebernahme booking
        /// at any date. A RestbuchwertAbschreibung or AfaAenderung also counts, but only when it is
        /// dated on or after von and its AfaLaufend differs from AfaGebucht. An empty list gives
        /// false.
        /// </summary>
        public bool NeedsFibuKorrekturHb(DateTime von)
        {
            foreach (AfaBuchung buchung in this.BuchungHbCollection)
            {
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.Indexierung)
                    return true;
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.NeueGrenze415EStG)
                    return true;
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.EstUebernahme)
                    return true;
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.RestbuchwertAbschreibung || buchung.AfaBuchungsart == AfaWgBuchungsart.AfaAenderung)
                {
                    // Example: an AfaAenderung dated on or after von with AfaLaufend 120 and
                    // AfaGebucht 100 gives true. Equal amounts, or the same booking dated before
                    // von, give false.
                    if (buchung.Buchungsdatum.Date >= von.Date && buchung.AfaLaufend != buchung.AfaGebucht)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same test over the Sb list, whose items are read as AfaBuchungEStG.
        /// </summary>
        public bool NeedsFibuKorrekturSb(DateTime von)
        {
            foreach (AfaBuchungEStG buchung in this.BuchungSbCollection)
            {
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.Indexierung)
                    return true;
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.NeueGrenze415EStG)
                    return true;
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.EstUebernahme)
                    return true;
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.RestbuchwertAbschreibung || buchung.AfaBuchungsart == AfaWgBuchungsart.AfaAenderung)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date && buchung.AfaLaufend != buchung.AfaGebucht)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when all of these hold: stammMand is set and has WgsHrWieSr, the Hb
        /// acquisition booking is Uebernahme or Anschaffung, and AktuelleAfaArtSonder is not null.
        /// </summary>
        public bool HrWieSr
        {
            get
            {
                if (this.stammMand != null && stammMand.WgsHrWieSr)
                {
                    if (AnschaffungsbuchungHb != null && (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung))
                    {
                        if (AktuelleAfaArtSonder != null)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True when any of the Hb, Sb or Erinnerungswert change flags is set; a changed
        /// BeginnAbschreibung sets both calculation flags.
        /// </summary>
        public bool BerechnungsrelevanteStammdatenChanged
        {
            get
            {
                return (berechnungHbChanged || berechnungSbChanged || erinnerungsWertHbChanged || erinnerungsWertSbChanged);
            }
        }
        /// <summary>
        /// Reports the flag that the BeginnAbschreibung setter raises only for assets with Id above
        /// zero.
        /// </summary>
        public bool BeginnAbschreibungAfaChanged
        {
            get
            {
                return this.beginnAbschreibungChanged;
            }
        }

        #region Parent-Child Referenzen
        /// <summary>
        /// The setter stores the parent both locally and in base.ParentWg, so code reading either
        /// property sees the same parent.
        /// </summary>
        public AfaWirtschaftsgut AfaParentWg
        {
            get
            {
                return this.parentWg;
            }
            set
            {
                parentWg = value;
                base.ParentWg = parentWg;
            }
        }
        /// <summary>
        /// Tells whether the Hb depreciation ended at the Erinnerungswert inside a locked period.
        /// The end is taken as a RestbuchwertAbschreibung with zero remaining months whose
        /// BuchwertAktuell equals the target value. Requires stammMand to be set, since its
        /// ZeitraumCollection is read.
        /// </summary>
        public bool IsFertigAbgeschriebenInGesperrtemZeitraumHb()
        {
            DateTime buchungsdatum = DateTime.MinValue;
            decimal buchwertErinnerung = new decimal();
            Buchungsarten herkunft = Buchungsarten.Fibu;
            // Target value is 1 for EuroWert and ManuellerRestbuchwertHB for Manuell; any other
            // setting leaves the default of the new decimal, 0.
            switch (this.ErinnerungswertHGB)
            {
                case AfaErinnerungswert.EuroWert:
                    buchwertErinnerung = 1;
                    break;
                case AfaErinnerungswert.Manuell:
                    buchwertErinnerung = this.ManuellerRestbuchwertHB;
                    break;
            }
            // There is no break, so among several matches the last one in list order wins, and its
            // date and origin decide the lock.
            foreach (AfaBuchung buchung in this.buchungenHbCol)
            {
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.RestbuchwertAbschreibung && buchung.MonateRestnutzung == 0 && buchung.BuchwertAktuell == buchwertErinnerung)
                {
                    buchungsdatum = buchung.Buchungsdatum;
                    herkunft = buchung.Buchungsherkunft;
                }
            }
            // DateTime.MinValue stands for no match found.
            if (buchungsdatum == DateTime.MinValue)
                return false;
            // A Vb period containing the date takes precedence. Only when none exists is the
            // ordinary period looked up, and no period at all means not locked.
            AfaZeitraum zr = this.stammMand.ZeitraumCollection.GetVbZeitraumByDate(buchungsdatum);
            if (zr != null)
            {
                // Fibu origin checks SperrKzFibu, AfaBuchung and SteuerlicheBuchung check
                // SperrKzBilanz, and any other origin counts as not locked.
                switch (herkunft)
                {
                    case Buchungsarten.Fibu:
                        return zr.SperrKzFibu;
                    case Buchungsarten.AfaBuchung:
                    case Buchungsarten.SteuerlicheBuchung:
                        return zr.SperrKzBilanz;
                }
                return false;
            }
            else
            {
                // Fallback lookup; a booking date outside every period in the collection yields
                // false.
                zr = this.stammMand.ZeitraumCollection.GetZeitraumByDate(buchungsdatum);
                if (zr == null)
                    return false;
                switch (herkunft)
                {
                    case Buchungsarten.Fibu:
                        return zr.SperrKzFibu;
                    case Buchungsarten.AfaBuchung:
                    case Buchungsarten.SteuerlicheBuchung:
                        return zr.SperrKzBilanz;
                }
                return false;
            }
        }
        /// <summary>
        /// Sb counterpart: takes the target from Erinnerungswert and ManuellerRestbuchwertSB and
        /// scans buchungenSbCol. The period lookup and lock mapping are the same as on the Hb side.
        /// </summary>
        public bool IsFertigAbgeschriebenInGesperrtemZeitraumSb()
        {
            DateTime buchungsdatum = DateTime.MinValue;
            decimal buchwertErinnerung = new decimal();
            Buchungsarten herkunft = Buchungsarten.Fibu;
            switch (this.Erinnerungswert)
            {
                case AfaErinnerungswert.EuroWert:
                    buchwertErinnerung = 1;
                    break;
                case AfaErinnerungswert.Manuell:
                    buchwertErinnerung = this.ManuellerRestbuchwertSB;
                    break;
            }
            foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
            {
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.RestbuchwertAbschreibung && buchung.MonateRestnutzung == 0 && buchung.BuchwertAktuell == buchwertErinnerung)
                {
                    buchungsdatum = buchung.Buchungsdatum;
                    herkunft = buchung.Buchungsherkunft;
                }
            }
            if (buchungsdatum == DateTime.MinValue)
                return false;
            AfaZeitraum zr = this.stammMand.ZeitraumCollection.GetVbZeitraumByDate(buchungsdatum);
            if (zr != null)
            {
                switch (herkunft)
                {
                    case Buchungsarten.Fibu:
                        return zr.SperrKzFibu;
                    case Buchungsarten.AfaBuchung:
                    case Buchungsarten.SteuerlicheBuchung:
                        return zr.SperrKzBilanz;
                }
                return false;
            }
            else
            {
                zr = this.stammMand.ZeitraumCollection.GetZeitraumByDate(buchungsdatum);
                if (zr == null)
                    return false;
                switch (herkunft)
                {
                    case Buchungsarten.Fibu:
                        return zr.SperrKzFibu;
                    case Buchungsarten.AfaBuchung:
                    case Buchungsarten.SteuerlicheBuchung:
                        return zr.SperrKzBilanz;
                }
                return false;
            }
        }
        /// <summary>
        /// Compares buchwert with the Erinnerungswert chosen by the booking origin. AfaBuchung uses
        /// ErinnerungswertHGB and ManuellerRestbuchwertHB, and SteuerlicheBuchung uses
        /// Erinnerungswert and ManuellerRestbuchwertSB. Any other origin, Fibu included, gives
        /// false.
        /// </summary>
        internal bool IsBuchwertErinnerungswert(Buchungsarten buchungherkunft, decimal buchwert)
        {
            decimal buchwertErinnerung = new decimal();
            switch (buchungherkunft)
            {
                case Buchungsarten.AfaBuchung:
                    switch (this.ErinnerungswertHGB)
                    {
                        case AfaErinnerungswert.EuroWert:
                            buchwertErinnerung = 1;
                            break;
                        case AfaErinnerungswert.Manuell:
                            buchwertErinnerung = this.ManuellerRestbuchwertHB;
                            break;
                    }
                    break;
                case Buchungsarten.SteuerlicheBuchung:
                    switch (this.Erinnerungswert)
                    {
                        case AfaErinnerungswert.EuroWert:
                            buchwertErinnerung = 1;
                            break;
                        case AfaErinnerungswert.Manuell:
                            buchwertErinnerung = this.ManuellerRestbuchwertSB;
                            break;
                    }
                    break;
                default:
                    return false;
            }
            // Example: EuroWert with a buchwert of 1.00 gives true. A setting other than EuroWert
            // or Manuell compares against 0.
            return buchwertErinnerung == buchwert;
        }
        /// <summary>
        /// Returns the Buchungsdatum of the last row in the order given; it neither sorts nor
        /// searches for the maximum, so callers wanting the latest date must pass rows in date
        /// order. Null or empty input gives DateTime.MinValue. The sequence is copied into a list
        /// once, so a lazy sequence is enumerated only once.
        /// </summary>
        public DateTime DatumLetzteGeplanteAbschreibungHb(IEnumerable<AfaAbschreibungsZeile> zeilen)
        {
            if (zeilen == null)
                return DateTime.MinValue;
            List<AfaAbschreibungsZeile> listeZeilen = new List<AfaAbschreibungsZeile>(zeilen);
            if (listeZeilen.Count == 0)
                return DateTime.MinValue;
            return listeZeilen[listeZeilen.Count - 1].Buchungsdatum;
        }
        /// <summary>
        /// Same as the Hb variant for AfaAbschreibungsZeileEStG rows.
        /// </summary>
        public DateTime DatumLetzteGeplanteAbschreibungSb(IEnumerable<AfaAbschreibungsZeileEStG> zeilen)
        {
            if (zeilen == null)
                return DateTime.MinValue;
            List<AfaAbschreibungsZeileEStG> listeZeilen = new List<AfaAbschreibungsZeileEStG>(zeilen);
            if (listeZeilen.Count == 0)
                return DateTime.MinValue;
            return listeZeilen[listeZeilen.Count - 1].Buchungsdatum;
        }
        #endregion
        #region IsVerdichtetGwg
        /// <summary>
        /// Plain stored flag; setting it raises no change notification and marks no recalculation.
        /// </summary>
        public bool IsVerdichtetGwg
        {
            get
            {
                return this.isVerdichtedGwg;
            }
            set
            {
                isVerdichtedGwg = value;
            }
        }
        #endregion

        #region IsFrmenuebergabeQuellWirtschaftsgut
        public bool IsFrmenuebergabeQuellWirtschaftsgut
        {
            get
            {
                return this.isFrmenuebergabeQuellWirtschaftsgut;
            }
            set
            {
                isFrmenuebergabeQuellWirtschaftsgut = value;
            }
        }
        #endregion
        /// <summary>
        /// True when the Hb acquisition booking is an Uebernahme whose Buchungsdatum differs from
        /// Anschaffungszeitraum.Beginn and IsFirmenUebergabeWgTransfer is false. The dates are
        /// compared as full DateTime values. Example: an Uebernahme dated exactly at the period's
        /// Beginn gives false, as does any other booking kind or a null Anschaffungszeitraum.
        /// </summary>
        public bool IsUnterjaehrigerAltbestandHb
        {
            get
            {
                if (this.AnschaffungsbuchungHb == null)
                    return false;
                if (Anschaffungszeitraum == null)
                    return false;
                if (this.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme && AnschaffungsbuchungHb.Buchungsdatum != Anschaffungszeitraum.Beginn && IsFirmenUebergabeWgTransfer == false)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Same check on the Sb acquisition booking against the shared Anschaffungszeitraum.
        /// </summary>
        public bool IsUnterjaehrigerAltbestandSb
        {
            get
            {
                if (this.AnschaffungsbuchungSb == null)
                    return false;
                if (Anschaffungszeitraum == null)
                    return false;
                if (this.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Uebernahme && AnschaffungsbuchungSb.Buchungsdatum != Anschaffungszeitraum.Beginn && IsFirmenUebergabeWgTransfer == false)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// An asset that is neither pool nor single GWG in the given view stays editable. For a
        /// GWG, Handelsbilanz reads ErinnerungswertHGB, while every other view, HandelsSteueBilanz
        /// included, reads Erinnerungswert. It is editable unless that setting is Restbuchwert or
        /// Unbekannt.
        /// </summary>
        public bool IsGwgErinnerungsWertEditable(BetrachtungBilanz betrachtung)
        {
            if (this.CheckIsPoolGwg(betrachtung) == false && CheckIsGwg(betrachtung) == false)
                return true;
            // Id 0 returns before the settings are read, so a GWG with Id 0 is never editable,
            // whatever its setting.
            if (Id == 0)
                return false;
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                return (this.ErinnerungswertHGB != AfaErinnerungswert.Restbuchwert && ErinnerungswertHGB != AfaErinnerungswert.Unbekannt);

            return (this.Erinnerungswert != AfaErinnerungswert.Restbuchwert && Erinnerungswert != AfaErinnerungswert.Unbekannt);
        }
        #endregion privat Properties

        #region Buchungsstapel Liste
        /// <summary>
        /// Plain report booking slots, one per side, with no logic attached.
        /// </summary>
        public AfaBerichtsBuchung BerichtsBuchungHb
        {
            get;
            set;
        }
        public AfaBerichtsBuchung BerichtsBuchungSb
        {
            get;
            set;
        }

        /// <summary>
        /// Lazy iterator over buchungenHbCol: nothing runs until the caller enumerates, and each
        /// enumeration sees the list as it is at that moment. It hands out items without handing
        /// out the collection.
        /// </summary>
        public IEnumerable<AfaBuchung> BuchungenHb
        {
            get
            {
                foreach (AfaBuchung buchung in this.buchungenHbCol)
                {
                    yield return buchung;
                }
            }
        }
        /// <summary>
        /// Lazy iterator over buchungenSbCol with the same behaviour as BuchungenHb.
        /// </summary>
        public IEnumerable<AfaBuchungEStG> BuchungenSb
        {
            get
            {
                foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                {
                    yield return buchung;
                }
            }
        }


        /// <summary>
        /// Counts only the asset's own Sb list; for a parent, its children's bookings are not
        /// included.
        /// </summary>
        public int BuchungenSbCount
        {
            get
            {
                return buchungenSbCol.Count;
            }
        }
        /// <summary>
        /// Counts only the asset's own Hb list.
        /// </summary>
        public int BuchungenHbCount
        {
            get
            {
                return this.buchungenHbCol.Count;
            }
        }

        /// <summary>
        /// Builds a new dictionary keyed by booking Id on every read, so changes to it do not reach
        /// the list. Dictionary.Add throws ArgumentException if two Sb bookings share an Id.
        /// </summary>
        public Dictionary<long, AfaBuchungEStG> BuchungenSbDict
        {
            get
            {
                Dictionary<long, AfaBuchungEStG> buchungDict = new Dictionary<long, AfaBuchungEStG>();
                foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                {
                    buchungDict.Add(buchung.Id, buchung);
                }
                return buchungDict;
            }
        }
        #endregion Buchungsstapel Liste

        #region Anschaffung
        /// <summary>
        /// Finds the Hb acquisition booking and never returns null. A Methode1 parent gets a newly
        /// created AfaBuchung whose AHK collects the AHK of every acquisition-type booking of all
        /// children; its other fields stay as constructed. Otherwise the first acquisition-type
        /// booking of the own list is returned, or a blank new AfaBuchung when none exists. Each
        /// read builds its result again.
        /// </summary>
        public AfaBuchung AnschaffungsbuchungHb
        {
            get
            {
                AfaBuchung ahkAnschaffung = new AfaBuchung();
                if (this.IsParent && GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    foreach (AfaWirtschaftsgut wg in this.wgChildCollection)
                    {
                        foreach (AfaBuchung buchung in wg.BuchungenHb)
                        {
                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.AnschaffungOhneAfa
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Zubuchung
                                                     || buchung.AfaBuchungsart == AfaWgBuchungsart.FirmenuebergabeAnschaffung
                                    )
                            {
                                // Example: children with Anschaffung bookings of AHK 300 and 500
                                // and a Zubuchung of 200 add 1000 onto the AHK the new booking
                                // starts with.
                                ahkAnschaffung.AHK = ahkAnschaffung.AHK + buchung.AHK;
                            }
                        }
                    }
                }
                else
                {
                    // First match in list order wins, so the list order decides which booking
                    // counts when several acquisition kinds exist.
                    foreach (AfaBuchung buchung in this.BuchungenHb)
                    {
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.AnschaffungOhneAfa
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Zubuchung
                                                     || buchung.AfaBuchungsart == AfaWgBuchungsart.FirmenuebergabeAnschaffung
                                    )
                        {
                            ahkAnschaffung = buchung;
                            break;
                        }
                    }
                }
                return ahkAnschaffung;
            }
        }
        /// <summary>
        /// Sb version using AfaBuchungEStG, with the same summing for Methode1 parents and the same
        /// first-match rule otherwise.
        /// </summary>
        public AfaBuchungEStG AnschaffungsbuchungSb
        {
            get
            {
                AfaBuchungEStG ahkAnschaffung = new AfaBuchungEStG();
                if (this.IsParent && GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    foreach (AfaWirtschaftsgut wg in this.wgChildCollection)
                    {
                        foreach (AfaBuchungEStG buchung in wg.BuchungenSb)
                        {
                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.AnschaffungOhneAfa
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Zubuchung
                                                     || buchung.AfaBuchungsart == AfaWgBuchungsart.FirmenuebergabeAnschaffung
                                    )
                            {
                                ahkAnschaffung.AHK = ahkAnschaffung.AHK + buchung.AHK;
                            }
                        }
                    }
                }
                else
                {
                    foreach (AfaBuchungEStG buchung in this.BuchungenSb)
                    {
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.AnschaffungOhneAfa
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme
                                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Zubuchung
                                                     || buchung.AfaBuchungsart == AfaWgBuchungsart.FirmenuebergabeAnschaffung
                                    )
                        {
                            ahkAnschaffung = buchung;
                            break;
                        }
                    }
                }
                return ahkAnschaffung;
            }
        }
        /// <summary>
        /// Lazily yields the Sb bookings this property selects: every SonderAfa, plus Anschaffung
        /// or Uebernahme bookings with a positive AHKAbzugsbetrag. A parent yields its children's
        /// bookings regardless of GwgBerechnungsMethode, and never its own.
        /// </summary>
        public IEnumerable<AfaBuchungEStG> AHKMinderungenIAB
        {
            get
            {
                if (this.IsParent)
                {
                    foreach (AfaWirtschaftsgut wg in this.wgChildCollection)
                    {
                        foreach (AfaBuchungEStG buchung in wg.BuchungenSb)
                        {
                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.SonderAfa ||
                                                    (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung && buchung.AHKAbzugsbetrag > 0) ||
                                                     (buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme && buchung.AHKAbzugsbetrag > 0))
                            {
                                yield return buchung;
                            }
                        }
                    }
                }
                else
                {
                    foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                    {
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.SonderAfa ||
                                                (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung && buchung.AHKAbzugsbetrag > 0) ||
                                                 (buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme && buchung.AHKAbzugsbetrag > 0))
                        {
                            yield return buchung;
                        }
                    }


                }
                yield break;
            }
        }
        /// <summary>
        /// Hb selection: the same kinds as AHKMinderungenIAB plus every GrundAbbuchung and
        /// GrundAbzugskosten booking. A parent again reads only its children.
        /// </summary>
        public IEnumerable<AfaBuchung> AHKMinderungenHb
        {
            get
            {
                if (this.IsParent)
                {
                    foreach (AfaWirtschaftsgut wg in this.wgChildCollection)
                    {
                        foreach (AfaBuchung buchung in wg.BuchungenHb)
                        {
                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.SonderAfa ||
                                                    buchung.AfaBuchungsart == AfaWgBuchungsart.GrundAbbuchung ||
                                                    buchung.AfaBuchungsart == AfaWgBuchungsart.GrundAbzugskosten ||
                                                    (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung && buchung.AHKAbzugsbetrag > 0) ||
                                                     (buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme && buchung.AHKAbzugsbetrag > 0))
                            {
                                yield return buchung;
                            }
                        }
                    }
                }
                else
                {
                    foreach (AfaBuchung buchung in this.buchungenHbCol)
                    {
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.SonderAfa ||
                                                buchung.AfaBuchungsart == AfaWgBuchungsart.GrundAbbuchung ||
                                                buchung.AfaBuchungsart == AfaWgBuchungsart.GrundAbzugskosten ||
                                                (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung && buchung.AHKAbzugsbetrag > 0) ||
                                                 (buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme && buchung.AHKAbzugsbetrag > 0))
                        {
                            yield return buchung;
                        }
                    }


                }
                yield break;
            }
        }
        /// <summary>
        /// Sb selection matching AHKMinderungenHb, plus EstUebernahme bookings whose
        /// AHKAbzugsbetrag is negative. Example: an EstUebernahme with -50 is yielded, while one
        /// with 50 or 0 is skipped.
        /// </summary>
        public IEnumerable<AfaBuchungEStG> AHKMinderungen
        {
            get
            {
                if (this.IsParent)
                {
                    foreach (AfaWirtschaftsgut wg in this.wgChildCollection)
                    {
                        foreach (AfaBuchungEStG buchung in wg.BuchungenSb)
                        {
                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.SonderAfa ||
                                                    buchung.AfaBuchungsart == AfaWgBuchungsart.GrundAbbuchung ||
                                                    buchung.AfaBuchungsart == AfaWgBuchungsart.GrundAbzugskosten ||
                                                    (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung && buchung.AHKAbzugsbetrag > 0) ||
                                                     (buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme && buchung.AHKAbzugsbetrag > 0) ||
                                                     (buchung.AfaBuchungsart == AfaWgBuchungsart.EstUebernahme &&  buchung.AHKAbzugsbetrag < 0))
                            {
                                yield return buchung;
                            }
                        }
                    }
                }
                else
                {
                    foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                    {
                        if (buchung.AfaBuchungsart == AfaWgBuchungsart.SonderAfa ||
                                                buchung.AfaBuchungsart == AfaWgBuchungsart.GrundAbbuchung ||
                                                buchung.AfaBuchungsart == AfaWgBuchungsart.GrundAbzugskosten ||
                                                (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung && buchung.AHKAbzugsbetrag > 0) ||
                                                 (buchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme && buchung.AHKAbzugsbetrag > 0) ||
                                                 (buchung.AfaBuchungsart == AfaWgBuchungsart.EstUebernahme && buchung.AHKAbzugsbetrag < 0))
                        {
                            yield return buchung;
                        }
                    }


                }
                yield break;
            }
        }
        #endregion
        #region Buchungen aus Fibu
        /// <summary>
        /// True when every booking in both own lists is one of the five acquisition kinds that
        /// AnschaffungsbuchungHb looks for; empty lists count as true. The Sb list is checked only
        /// when the Hb list passed, and children are not considered.
        /// </summary>
        private bool OnlyAnschaffungsBuchung
        {
            get
            {
                bool onlyAnschaffungsBuchung = true;
                foreach (AfaBuchung buchung in this.buchungenHbCol)
                {
                    if (buchung.AfaBuchungsart != AfaWgBuchungsart.AnschaffungOhneAfa
                        && buchung.AfaBuchungsart != AfaWgBuchungsart.Uebernahme
                        && buchung.AfaBuchungsart != AfaWgBuchungsart.Anschaffung
                        && buchung.AfaBuchungsart != AfaWgBuchungsart.Zubuchung
                        && buchung.AfaBuchungsart != AfaWgBuchungsart.FirmenuebergabeAnschaffung
                                     )
                    {
                        onlyAnschaffungsBuchung = false;
                        break;
                    }
                }
                if (onlyAnschaffungsBuchung)
                {
                    foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                    {
                        if (buchung.AfaBuchungsart != AfaWgBuchungsart.AnschaffungOhneAfa
                            && buchung.AfaBuchungsart != AfaWgBuchungsart.Uebernahme
                            && buchung.AfaBuchungsart != AfaWgBuchungsart.Anschaffung
                            && buchung.AfaBuchungsart != AfaWgBuchungsart.Zubuchung
                            && buchung.AfaBuchungsart != AfaWgBuchungsart.FirmenuebergabeAnschaffung
                                         )
                        {
                            onlyAnschaffungsBuchung = false;
                            break;
                        }
                    }
                }
                return onlyAnschaffungsBuchung;
            }
        }
        /// <summary>
        /// Stores the Fibu booking given for takeover on the Hb side; plain storage without checks.
        /// </summary>
        public AfaAccessFibuBuchung UebernahmeBuchungHb
        {
            get
            {
                return this.uebernahmeBuchungHB;
            }
            set
            {
                this.uebernahmeBuchungHB = value;
            }
        }

        /// <summary>
        /// Stores the Fibu booking given for takeover on the Sb side; plain storage without checks.
        /// </summary>
        public AfaAccessFibuBuchung UebernahmeBuchungSb
        {
            get
            {
                return this.uebernahmeBuchungSB;
            }
            set
            {
                this.uebernahmeBuchungSB = value;
            }
        }
        #endregion Buchungen aus Fibu
        public bool ExistsBuchungenToDelete
        {
            get
            {
                return existsBuchungenToDelete;
            }
        }
        /// <summary>
        /// Plain storage for a temporary base booking per side, with no validation.
        /// </summary>
        public AfaBuchung TemporaereBasisbuchungHb
        {
            get
            {
                return temporaereBasisbuchungHb;
            }
            set
            {
                temporaereBasisbuchungHb = value;
            }
        }

        public AfaBuchungEStG TemporaereBasisbuchungSb
        {
            get
            {
                return temporaereBasisbuchungSb;
            }
            set
            {
                temporaereBasisbuchungSb = value;
            }
        }

        /// <summary>
        /// Returns the live collection itself, not a copy, so callers that add or clear through it
        /// change this asset's bookings directly; RefreshParentWgAfaBuchungenSb works through it.
        /// </summary>
        public AfaBuchungSbCollection BuchungSbCollection
        {
            get
            {
                return buchungenSbCol;
            }
        }
        public AfaBuchungHbCollection BuchungHbCollection
        {
            get
            {
                return buchungenHbCol;
            }
        }
        /// <summary>
        /// Exposes the collection of extra AHK reductions; the two Exists properties below only
        /// pass on its ExistsHb and ExistsSb.
        /// </summary>
        public AfaAfaBuchungAkhMinderungCollection ZusaetzlicheAhkMinderungen
        {
            get
            {
                return zusaetzlicheAhkMinderungen;
            }
        }
        public bool ExistsZusaetzlicheAhkMinderungenHb
        {
            get
            {
                return zusaetzlicheAhkMinderungen.ExistsHb;
            }
        }
        public bool ExistsZusaetzlicheAhkMinderungenSb
        {
            get
            {
                return zusaetzlicheAhkMinderungen.ExistsSb;
            }
        }

        /// <summary>
        /// Gives read access to the cached calculation rows; reading them triggers no
        /// recalculation.
        /// </summary>
        public AfaAbschreibungsZeileCollection BerechnungHbCache
        {
            get
            {
                return this.berechnungHbCache;
            }
        }
        public AfaAbschreibungsZeileEStGCollection BerechnungSbCache
        {
            get
            {
                return this.berechnungSbCache;
            }
        }
        /// <summary>
        /// True when the booking returned by AnschaffungsbuchungHb has a nonzero AHKAlternativ;
        /// negative values count as well.
        /// </summary>
        public bool HasAlternativeAhkHb
        {
            get
            {
                if (AnschaffungsbuchungHb == null)
                    return false;
                if (AnschaffungsbuchungHb.AHKAlternativ != 0)
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// True when the Sb acquisition booking carries a nonzero SonderAfaBMG, positive or
        /// negative.
        /// </summary>
        public bool HasAbweichendeSAfABmgSb
        {
            get
            {
                if (AnschaffungsbuchungSb == null)
                    return false;
                if (AnschaffungsbuchungSb.SonderAfaBMG != 0)
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// True only when AktuelleAfaArtSonder is set and its AfaArtGuid equals the single fixed
        /// identifier in the code; any other type, or none, gives false.
        /// </summary>
        public bool NeedAbweichendeSAfaBmgSb
        {
            get
            {
                if (AktuelleAfaArtSonder != null)
                {
                    if (AktuelleAfaArtSonder.AfaArtGuid.Equals(new Guid("a073b973-4826-4216-b144-a3f51b4a770f")))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                return false;
            }
        }
        /// <summary>
        /// Sb counterpart of HasAlternativeAhkHb, reading AHKAlternativ from AnschaffungsbuchungSb.
        /// </summary>
        public bool HasAlternativeAhkSb
        {
            get
            {
                if (AnschaffungsbuchungSb == null)
                    return false;
                if (AnschaffungsbuchungSb.AHKAlternativ != 0)
                {
                    return true;
                }

                return false;
            }
        }

        #region AfA - Referenzen
        /// <summary>
        /// Delegates to GeteListToReorga of the Hb collection, passing this asset as a further
        /// argument; the returned list comes from that collection.
        /// </summary>
        public List<AfaBuchung> BuchungenHbReorga(AfaZeitraum fibuZr, AfaBuchung buchung, AfaAccessFibuBuchung fibubuchung)
        {
            return this.buchungenHbCol.GeteListToReorga(fibuZr, buchung, this, fibubuchung);


        }
        /// <summary>
        /// Sb counterpart, delegating to the Sb collection in the same way.
        /// </summary>
        public List<AfaBuchungEStG> BuchungenSbReorga(AfaZeitraum fibuZr, AfaBuchungEStG buchung, AfaAccessFibuBuchung fibubuchung)
        {
            return this.buchungenSbCol.GeteListToReorga(fibuZr, buchung, this, fibubuchung);
        }
        /// <summary>
        /// Throws ArgumentNullException for a null sequence before appending anything. Items inside
        /// the sequence are not checked here, and no calculation flag is set.
        /// </summary>
        public void AddRangeAfaBuchungHb(IEnumerable<AfaBuchung> buchungenHb)
        {
            if (buchungenHb == null)
            {
                throw new ArgumentNullException("buchungenHb");
            }
            this.buchungenHbCol.AddRange(buchungenHb);
        }
        /// <summary>
        /// Appends to the asset's own Hb list after a null check; for a parent this does not touch
        /// the children.
        /// </summary>
        public void AddAfaBuchungHb(AfaBuchung buchungHb)
        {
            if (buchungHb == null)
            {
                throw new ArgumentNullException("buchungHb");
            }
            this.buchungenHbCol.Add(buchungHb);
        }
        /// <summary>
        /// Sb counterparts with the same null guard and the same lack of flag changes.
        /// </summary>
        public void AddRangeAfaBuchungSb(IEnumerable<AfaBuchungEStG> buchungenSb)
        {
            if (buchungenSb == null)
            {
                throw new ArgumentNullException("buchungenSb");
            }
            this.buchungenSbCol.AddRange(buchungenSb);
        }
        public void AddAfaBuchungSb(AfaBuchungEStG buchungSb)
        {
            if (buchungSb == null)
            {
                throw new ArgumentNullException("buchungSb");
            }
            this.buchungenSbCol.Add(buchungSb);
        }
        /// <summary>
        /// Reloads Sb bookings. A non-parent replaces its own list wholesale. A parent hands each
        /// booking to the child whose Id matches its WirtschaftsgutId, and its own list stays
        /// untouched. buchungenSb is enumerated once per child, so it must be re-enumerable; a
        /// one-shot sequence would fill only the first child.
        /// </summary>
        public void RefreshAfaBuchungenSb(IEnumerable<AfaBuchungEStG> buchungenSb)
        {
            if (this.IsParent)
            {
                foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
                {
                    // Children are cleared first only under Methode0 and Methode1. Under other
                    // methods a child's existing bookings stay and matching ones are appended
                    // after them.
                    if (this.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode0 || this.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                    {
                        wg.buchungenSbCol.Clear();
                    }
                    foreach (AfaBuchungEStG buchung in buchungenSb)
                    {
                        // Bookings whose WirtschaftsgutId matches no child in Wirtschaftsgueter
                        // are not stored anywhere.
                        if (buchung.WirtschaftsgutId == wg.Id)
                        {
                            wg.buchungenSbCol.Add(buchung);
                        }
                    }
                }
            }
            else
            {
                this.buchungenSbCol.Clear();
                this.buchungenSbCol.AddRange(buchungenSb);
            }
        }
        /// <summary>
        /// Under Methode2 only, replaces the parent's own Sb list with the given bookings,
        /// unfiltered; other methods leave it unchanged. CheckHasBuchung reads this own list for
        /// Methode2 parents, except for Zubuchung and SonderAfa.
        /// </summary>
        public void RefreshParentWgAfaBuchungenSb(IEnumerable<AfaBuchungEStG> buchungenSb)
        {
            if (this.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
            {
                this.BuchungSbCollection.Clear();
                foreach (AfaBuchungEStG buchung in buchungenSb)
                {
                    this.BuchungSbCollection.Add(buchung);
                }
            }
        }
		#endregion
	}
}
