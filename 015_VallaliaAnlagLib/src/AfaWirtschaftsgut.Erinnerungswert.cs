/*
 * Extends the asset class with overrides that keep the Hb and Sb variants of a setting in step,
 * such as depreciation months, predecessor costs, Erinnerungswert and manual residual book value.
 * Setters that touch a stored acquisition booking set berechnungHbChanged and/or
 * berechnungSbChanged. They then call SetAktuelleFibuBuchung, which reads those flags to build the
 * pending entry in aktuelleFibuBuchung, either a JVZ entry or a correction entry. Erinnerungswert
 * changes keep the previous value and compare the latest booking against the new setting to raise
 * ErinnerungsWertHbChanged or ErinnerungsWertSbChanged. Read-only getters resolve deviating
 * disposal accounts against the current period's chart of accounts and test whether the asset, or
 * every child of a pool, is fully gone before a date.
 */
using Vallalia.Rechnungswesen;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaWirtschaftsgut : Rechnungswesen.Wirtschaftsgut, INotifyPropertyChanged
    {
        /// <summary>
        /// For a pool parent whose current Hb AfA type has IsPoolGwg set, the months come from the
        /// BerechnungHGB of the validity record rather than from the stored value. Every other
        /// asset returns the base value unchanged.
        /// </summary>
        public override int AfaMonateHGB
        {
            get
            {
                if (IsParent && AktuelleAfaArtHb != null && AktuelleAfaArtHb.IsPoolGwg)
                {
                    // The validity record is fetched lazily and cached in gueltigkeitHb. The
                    // Anschaffungsdatum setter clears this cache, so the next read fetches the
                    // record again for the new date.
                    if (gueltigkeitHb == null)
                        gueltigkeitHb = GetGueltigkeitHB();

                    // If no validity record exists, the pool reports 0 months instead of failing.
                    if (gueltigkeitHb == null)
                        return 0;
                    else
                        return gueltigkeitHb.BerechnungHGB.Abschreibungsdauer;
                }
                else
                    return base.AfaMonateHGB;
            }
            // Runs only when the value really differs, so setting the same number twice neither
            // touches AfaMonate nor rebuilds the pending entry.
            set
            {
                if (base.AfaMonateHGB != value)
                {
                    base.AfaMonateHGB = value;
                    // Seeds the base AfaMonate only while it is still 0 and an AfaArt is set. For
                    // example, setting 60 when AfaMonate is 0 gives both 60; a later change to 72
                    // leaves AfaMonate at 60.
                    if (base.AfaMonate == 0 && AfaArt != null)
                        base.AfaMonate = value;

                    // A correction entry is prepared only for an acquisition booking that is
                    // already stored (Id > 0). An unsaved booking just keeps the new months.
                    if (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.Id > 0)
                    {
                        // The flag must be set before SetAktuelleFibuBuchung, which reads it to
                        // choose the Hb booking as the source of the correction entry.
                        berechnungHbChanged = true;
                        // For a booking that came from a JVZ entry, its AHK goes through the
                        // JvzAhk setter. Outside initialization and when the value differs, that
                        // setter rebuilds the JVZ entry and raises a notification.
                        if (AnschaffungsbuchungHb.Buchungsherkunft == Buchungsarten.JahresbuchungVorjahr)
                            JvzAhk = AnschaffungsbuchungHb.AHK;
                        SetAktuelleFibuBuchung();
                    }
                }
            }
        }

        /// <summary>
        /// The setter copies the Hb value to the Sb side only while the Sb value is still 0.
        /// Setting 1000 with Sb at 0 gives both 1000; a later Hb value of 1200 leaves Sb at 1000.
        /// </summary>
        public override decimal AhkVorbesitzerHb
        {
            get
            {
                return base.AhkVorbesitzerHb;
            }
            set
            {
                if (AhkVorbesitzerHb != value)
                {
                    base.AhkVorbesitzerHb = value;
                    if (base.AHkVorbesitzerSb == 0)
                        base.AHkVorbesitzerSb = value;
                }
            }
        }


        /// <summary>
        /// The setter copies the Sb value to the Hb side when Hb is still 0 and an AfaArtHGB is
        /// set. It also copies whenever the current period is not IsBilmog, in which case Hb always
        /// follows Sb.
        /// </summary>
        public override decimal AHkVorbesitzerSb
        {
            get
            {
                return base.AHkVorbesitzerSb;
            }
            set
            {
                if (AHkVorbesitzerSb != value)
                {
                    base.AHkVorbesitzerSb = value;
                    if ((base.AhkVorbesitzerHb == 0 && AfaArtHGB != null) ||
                        (StammMandant != null && !StammMandant.AktuellerAfaZeitraum.IsBilmog))
                        base.AhkVorbesitzerHb = value;

                    // Only flags are set here; no pending entry is rebuilt. In a non-IsBilmog
                    // period the Hb side is flagged as well, because its value was just
                    // overwritten above.
                    if (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.Id > 0)
                    {
                        berechnungSbChanged = true;

                        if (StammMandant != null && !StammMandant.AktuellerAfaZeitraum.IsBilmog)
                        {
                            berechnungHbChanged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The setter has two independent blocks. When the asset is initializing, unsaved (Id 0) or
        /// an UebernahmeAfaWirtschaftsgut, the first block stores the value directly. Because the
        /// value then already equals the base, the second block is skipped for an unsaved or
        /// taken-over asset.
        /// </summary>
        public override AfaErinnerungswert Erinnerungswert
        {
            get
            {
                return base.Erinnerungswert;
            }
            set
            {
                if (Initializing || this is UebernahmeAfaWirtschaftsgut || Id == 0)
                {
                    base.Erinnerungswert = value;

                    // Only an unsaved asset raises AfaErinnerungswert from the direct path; during
                    // initialization no notification is sent.
                    if (Id == 0)
                        OnPropertyChanged("AfaErinnerungswert");
                }

                // Reached for a stored, normal asset outside initialization whose value really
                // changes. It snapshots the old value, stores the new one, checks the last booking
                // and raises the notifications.
                if (!Initializing &&
                    base.Erinnerungswert != value)
                {
                    // The old value is taken before the overwrite and is readable through
                    // ErinnerungsWertAltBeforeChangingErinnerungsWertSb.
                    erinnerungsWertAltBeforeChangingErinnerungsWertSb = base.Erinnerungswert;
                    base.Erinnerungswert = value;
                    // Runs after the assignment, so the check compares the latest booking with the
                    // new Erinnerungswert.
                    CheckSetErinnerungswertChangedSb();
                    OnPropertyChanged("Erinnerungswert");
                    // AskErinnerungswert is true only while AfaErinnerungswert is raised. It is
                    // reset right after, so handlers of that notification can tell this path from
                    // others.
                    AskErinnerungswert = true;
                    OnPropertyChanged("AfaErinnerungswert");
                    AskErinnerungswert = false;
                }
            }
        }

        /// <summary>
        /// Returns 0 when no AbgangskontoGewinn is set or when the current period, its base
        /// financial year or its chart of accounts is missing.
        /// </summary>
        public ulong AbweichendesAbgangsKontoGewinnNummer
        {
            get
            {
                if (AbgangskontoGewinn == null)
                {
                    return 0;
                }
                else if (stammMand.AktuellerAfaZeitraum != null && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan != null)
                {
                    ulong nr;
                    // The account number is resolved for the current chart of accounts. If the
                    // text is not a valid unsigned number, TryParse leaves nr at 0, so the
                    // property yields 0 instead of throwing.
                    ulong.TryParse(AbgangskontoGewinn.GetKontonummer(stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan.Nummer), out nr);
                    return nr;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Works like the Gewinn variant, but for AbgangskontoVerlust: 0 without an account,
        /// without a chart of accounts, or when the number does not parse.
        /// </summary>
        public ulong AbweichendesAbgangsKontoVerlustNummer
        {
            get
            {
                if (AbgangskontoVerlust == null)
                {
                    return 0;
                }
                else if (stammMand.AktuellerAfaZeitraum != null && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan != null)
                {
                    ulong nr;
                    ulong.TryParse(AbgangskontoVerlust.GetKontonummer(stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan.Nummer), out nr);
                    return nr;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Priority order: the AbgangskontoGewinn object, then the account number in
        /// AbgangsKontoGewinnVb looked up in the client's Sachkonten, then an empty string. A
        /// negative AbgangsKontoGewinnVb with no account object falls through to the empty string
        /// at the end.
        /// </summary>
        public string AbweichendesAbgangsKontoGewinnDisplay
        {
            get
            {
                if (AbgangskontoGewinn == null && AbgangsKontoGewinnVb == 0)
                {
                    return string.Empty;
                }
                else if (AbgangskontoGewinn != null)
                {
                    if (stammMand.AktuellerAfaZeitraum != null && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan != null)
                    {
                        // With a chart of accounts available, number and name are resolved for
                        // that chart, for example "4855 Anlagenabgang".
                        return string.Format("{0} {1}", AbgangskontoGewinn.GetKontonummer(stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan.Nummer), 
                            AbgangskontoGewinn.GetKontoBezeichnungFibu(stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan.Nummer, false));
                    }
                    else
                    {
                        // Without a chart of accounts, the account's own Nummer and
                        // BezeichnungFibu are shown in parentheses, which marks this fallback
                        // form.
                        return string.Format("({0} {1})", AbgangskontoGewinn.Nummer, AbgangskontoGewinn.BezeichnungFibu);
                    }
                    
                }
                else if (AbgangsKontoGewinnVb > 0)
                {
                    // The cast to ulong happens only after the check for a positive value. If the
                    // number is unknown among the Sachkonten, the result is an empty string.
                    var konto = (this.stammMand.AfaAccessMandant).Sachkonten.GetKonto((ulong)AbgangsKontoGewinnVb);

                    if (konto == null)
                        return string.Empty;

                    return string.Format("{0} {1}", konto.Nummer, konto.BezeichnungFibu);
                }
                
                return string.Empty;
            }
        }

        /// <summary>
        /// Same priority order as the Gewinn display, applied to AbgangskontoVerlust and
        /// AbgangsKontoVerlustVb.
        /// </summary>
        public string AbweichendesAbgangsKontoVerlustDisplay
        {
            get
            {
                if (AbgangskontoVerlust == null && AbgangsKontoVerlustVb == 0)
                {
                    return string.Empty;
                }
                else if (AbgangskontoVerlust != null)
                {
                    if (stammMand.AktuellerAfaZeitraum != null && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan != null)
                    {
                        return string.Format("{0} {1}", AbgangskontoVerlust.GetKontonummer(stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan.Nummer), 
                            AbgangskontoVerlust.GetKontoBezeichnungFibu(stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Kontenplan.Nummer, false));
                    }
                    else
                    {
                        return string.Format("({0} {1})", AbgangskontoVerlust.Nummer, AbgangskontoVerlust.BezeichnungFibu);
                    }
                }
                else if (AbgangsKontoVerlustVb > 0)
                {
                    var konto = (this.stammMand.AfaAccessMandant).Sachkonten.GetKonto((ulong)AbgangsKontoVerlustVb);

                    if (konto == null)
                        return string.Empty;

                    return string.Format("{0} {1}", konto.Nummer, konto.BezeichnungFibu);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Looks only at the latest Sb booking, found with DateTime.MaxValue so any date qualifies.
        /// That booking must be a first acquisition or a takeover, and must not count as a disposal
        /// for Steuerbilanz at its date. The flag is only ever set to true here and never cleared.
        /// </summary>
        private void CheckSetErinnerungswertChangedSb()
        {
            var letzteBuchung = buchungenSbCol.FindLetzeBuchung(DateTime.MaxValue);
            if (letzteBuchung != null)
            {
                if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.AnschaffungErstmaligeAnschaffung
                    || letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.UebernahmeAfaWg)
                {
                    if (!IsAbgang(BeginnAbschreibung, letzteBuchung.Buchungsdatum, BetrachtungBilanz.Steuerbilanz))
                    {
                        // Each branch pairs the booking's current book value with the new setting.
                        // For example, a book value of 0 with Erinnerungswert now man1Eur sets the
                        // flag; a book value of 0 with man0Eur does not.
                        if (letzteBuchung.BuchwertAktuell == decimal.Zero && Erinnerungswert == AfaErinnerungswert.man1Eur)
                        {
                            ErinnerungsWertSbChanged = true;
                        }
                        else if (letzteBuchung.BuchwertAktuell == decimal.One && Erinnerungswert == AfaErinnerungswert.man0Eur)
                        {
                            ErinnerungsWertSbChanged = true;
                        }
                        else if (letzteBuchung.BuchwertAktuell == ManuellerRestbuchwertSB && Erinnerungswert == AfaErinnerungswert.Manuell)
                        {
                            ErinnerungsWertSbChanged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Erinnerungswert for the Hb side: direct storing while initializing, unsaved or
        /// taken over, and otherwise snapshot, check and the AfaErinnerungswertHGB notification
        /// with AskErinnerungswert raised.
        /// </summary>
        public override AfaErinnerungswert ErinnerungswertHGB
        {
            get
            {
                return base.ErinnerungswertHGB;
            }
            set
            {
                if (Initializing || this is UebernahmeAfaWirtschaftsgut || Id == 0)
                {
                    base.ErinnerungswertHGB = value;

                    if (Id == 0)
                        OnPropertyChanged("AfaErinnerungswertHGB");
                }

                if (!Initializing &&
                    base.ErinnerungswertHGB != value)
                {
                    // The old Hb value is kept for
                    // ErinnerungsWertAltBeforeChangingErinnerungsWertHb before the new one is
                    // stored.
                    erinnerungsWertAltBeforeChangingErinnerungsWertHb = base.ErinnerungswertHGB;
                    base.ErinnerungswertHGB = value;
                    CheckSetErinnerungsWertChangedHGB();
                    OnPropertyChanged("ErinnerungswertHGB");
                    AskErinnerungswert = true;
                    OnPropertyChanged("AfaErinnerungswertHGB");
                    AskErinnerungswert = false;
                }
            }
        }

        /// <summary>
        /// True only for the duration of an AfaErinnerungswert or AfaErinnerungswertHGB
        /// notification raised from a real change.
        /// </summary>
        public bool AskErinnerungswert { get; set; }

        /// <summary>
        /// Hb counterpart of CheckSetErinnerungswertChangedSb. It uses the latest Hb booking, the
        /// Handelsbilanz disposal test, ErinnerungswertHGB and ManuellerRestbuchwertHB, and it also
        /// only sets the flag to true.
        /// </summary>
        private void CheckSetErinnerungsWertChangedHGB()
        {
            var letzteBuchung = buchungenHbCol.FindLetzeBuchung(DateTime.MaxValue);
            if (letzteBuchung != null)
            {
                if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.AnschaffungErstmaligeAnschaffung
                    || letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.UebernahmeAfaWg)
                {
                    if (!IsAbgang(BeginnAbschreibung, letzteBuchung.Buchungsdatum, BetrachtungBilanz.Handelsbilanz))
                    {
                        if (letzteBuchung.BuchwertAktuell == decimal.Zero && ErinnerungswertHGB == AfaErinnerungswert.man1Eur)
                        {
                            ErinnerungsWertHbChanged = true;
                        }
                        else if (letzteBuchung.BuchwertAktuell == decimal.One && ErinnerungswertHGB == AfaErinnerungswert.man0Eur)
                        {
                            ErinnerungsWertHbChanged = true;
                        }
                        else if (letzteBuchung.BuchwertAktuell == ManuellerRestbuchwertHB && ErinnerungswertHGB == AfaErinnerungswert.Manuell)
                        {
                            ErinnerungsWertHbChanged = true;
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// For a stored asset outside initialization, the setter records the prior state before the
        /// new amount is stored. That state is the book value of the period's manual depreciation
        /// booking and the current ErinnerungswertHGB.
        /// </summary>
        public override decimal ManuellerRestbuchwertHB
        {
            get
            {
                return base.ManuellerRestbuchwertHB;
            }
            set
            {
                if (ManuellerRestbuchwertHB != value)
                {
                    if (!Initializing && Id > 0)
                    {
                        // Looks first for a manual annual depreciation booking at the end of the
                        // current period. Failing that, it looks for an intra-year one between the
                        // period's start and end.
                        var buchung = BuchungHbCollection.FindJahresAbschreibungsbuchung(stammMand.AktuellerAfaZeitraum.Ende, Buchungsarten.Manuell);

                        if (buchung == null)
                        {
                            buchung = UnterjaehreigeJahresAbschreibungHb(stammMand.AktuellerAfaZeitraum.Beginn, stammMand.AktuellerAfaZeitraum.Ende, Buchungsarten.Manuell);
                        }

                        // If neither booking exists, the absolute snapshot keeps whatever it held
                        // before.
                        if (buchung != null)
                        {
                            erinnerungsWertAbsolutAltBeforeChangingErinnerungsWertHb = buchung.BuchwertAktuell;
                        }

                        erinnerungsWertAltBeforeChangingErinnerungsWertHb = ErinnerungswertHGB;
                        // The check runs before the base value is replaced. For example, with an
                        // old residual of 50, a last booking with a book value of 50 and
                        // ErinnerungswertHGB Manuell, the flag is set before the amount changes to
                        // 70.
                        CheckSetErinnerungsWertChangedHGB();
                    }
                    base.ManuellerRestbuchwertHB = value;
                }
            }
        }

        /// <summary>
        /// Sb counterpart of ManuellerRestbuchwertHB. It uses the Sb booking collection, the Sb
        /// intra-year lookup and Erinnerungswert, and also checks before storing the new amount.
        /// </summary>
        public override decimal ManuellerRestbuchwertSB
        {
            get
            {
                return base.ManuellerRestbuchwertSB;
            }
            set
            {
                if (ManuellerRestbuchwertSB != value)
                {
                    if (!Initializing && Id > 0)
                    {
                        var buchung = BuchungSbCollection.FindJahresAbschreibungsbuchung(stammMand.AktuellerAfaZeitraum.Ende, Buchungsarten.Manuell);

                        if (buchung == null)
                        {
                            buchung = UnterjaehreigeJahresAbschreibungSb(stammMand.AktuellerAfaZeitraum.Beginn, stammMand.AktuellerAfaZeitraum.Ende, Buchungsarten.Manuell);
                        }

                        if (buchung != null)
                        {
                            erinnerungsWertAbsolutAltBeforeChangingErinnerungsWertSb = buchung.BuchwertAktuell;
                        }

                        erinnerungsWertAltBeforeChangingErinnerungsWertSb = Erinnerungswert;
                        CheckSetErinnerungswertChangedSb();
                    }
                    base.ManuellerRestbuchwertSB = value;
                }
            }
        }

        /// <summary>
        /// Set by the Hb check methods and by internal code; public callers can only read it.
        /// </summary>
        public bool ErinnerungsWertHbChanged
        {
            get
            {
                return erinnerungsWertHbChanged;
            }
            internal set
            {
                erinnerungsWertHbChanged = value;
            }
        }

        /// <summary>
        /// Snapshots taken by the Erinnerungswert and manual residual setters just before a change;
        /// they are read-only here.
        /// </summary>
        internal AfaErinnerungswert ErinnerungsWertAltBeforeChangingErinnerungsWertHb
        {
            get
            {
                return erinnerungsWertAltBeforeChangingErinnerungsWertHb;
            }
        }

        internal AfaErinnerungswert ErinnerungsWertAltBeforeChangingErinnerungsWertSb
        {
            get
            {
                return erinnerungsWertAltBeforeChangingErinnerungsWertSb;
            }
        }

        internal decimal ErinnerungsWertAbsolutAltBeforeChangingErinnerungsWertHb
        {
            get
            {
                return erinnerungsWertAbsolutAltBeforeChangingErinnerungsWertHb;
            }
        }

        internal decimal ErinnerungsWertAbsolutAltBeforeChangingErinnerungsWertSb
        {
            get
            {
                return erinnerungsWertAbsolutAltBeforeChangingErinnerungsWertSb;
            }
        }

        public bool ErinnerungsWertSbChanged
        {
            get
            {
                return erinnerungsWertSbChanged;
            }
            internal set
            {
                erinnerungsWertSbChanged = value;
            }
        }

        /// <summary>
        /// A changed EstBetrag marks only the Sb acquisition booking as changed; the Hb side is not
        /// touched.
        /// </summary>
        public override decimal EstBetrag
        {
            get
            {
                return base.EstBetrag;
            }
            set
            {
                if (value != base.EstBetrag)
                {
                    base.EstBetrag = value;

                    if (AnschaffungsbuchungSb != null)
                    {
                        AnschaffungsbuchungSb.Changed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Written by SetAlternativeAhk; true when that call cleared a differing Sb alternative
        /// basis to zero.
        /// </summary>
        public bool AlternativeAhkRemovedSb
        {
            get
            {
                return alternativeAhkRemovedSb;
            }
            set
            {
                this.alternativeAhkRemovedSb = value;
            }
        }

        /// <summary>
        /// Abweichende Anschaffungs- und Herstellungskosten (Sockelbetrag) HB
        /// </summary>
        public decimal AlternativeAhkSockelbetragHb
        {
            get
            {
                // The base amount is AHK minus AHKAlternativ. For example, AHK 10,000 and an
                // alternative basis of 8,000 give 2,000. Without a booking, or when
                // HasAlternativeAhkHb is false, it is 0.
                if (AnschaffungsbuchungHb != null && HasAlternativeAhkHb)
                {
                    return AnschaffungsbuchungHb.AHK - AnschaffungsbuchungHb.AHKAlternativ;
                }
                else
                {
                    return decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Abweichende Anschaffungs- und Herstellungskosten (Sockelbetrag) SB
        /// </summary>
        public decimal AlternativeAhkSockelbetraSb
        {
            get
            {
                // Same calculation on the Sb acquisition booking, gated by HasAlternativeAhkSb.
                if (AnschaffungsbuchungSb != null && HasAlternativeAhkSb)
                {
                    return AnschaffungsbuchungSb.AHK - AnschaffungsbuchungSb.AHKAlternativ;
                }
                else
                {
                    return decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Written by SetAlternativeAhk; true when that call cleared a differing Hb alternative
        /// basis to zero.
        /// </summary>
        public bool AlternativeAhkRemovedHb
        {
            get
            {
                return alternativeAhkRemovedHb;
            }
            set
            {
                this.alternativeAhkRemovedHb = value;
            }
        }

        /// <summary>
        /// Both change flags are overwritten, not combined, so a call for Handelsbilanz alone
        /// clears berechnungSbChanged. A side is flagged only when it is named by betrachtung and
        /// its current AHKAlternativ differs from betrag. The acquisition booking of each named
        /// side is read, so it is expected to exist.
        /// </summary>
        public void SetAlternativeAhk(BetrachtungBilanz betrachtung, decimal betrag)
        {
            berechnungHbChanged = (betrachtung == BetrachtungBilanz.Handelsbilanz || betrachtung == BetrachtungBilanz.HandelsSteueBilanz) && AnschaffungsbuchungHb.AHKAlternativ != betrag;
            berechnungSbChanged = (betrachtung == BetrachtungBilanz.Steuerbilanz || betrachtung == BetrachtungBilanz.HandelsSteueBilanz) && AnschaffungsbuchungSb.AHKAlternativ != betrag;

            // A removal is recorded only when that side really changed and the new amount is 0.
            // For example, Hb alternative 500 and betrag 0 give both flags true for Hb.
            alternativeAhkRemovedHb = berechnungHbChanged && betrag == decimal.Zero;
            alternativeAhkRemovedSb = berechnungSbChanged && betrag == decimal.Zero;

            if (berechnungHbChanged || alternativeAhkRemovedHb)
                AnschaffungsbuchungHb.AHKAlternativ = betrag;

            if (berechnungSbChanged || alternativeAhkRemovedSb)
                AnschaffungsbuchungSb.AHKAlternativ = betrag;


            // jvzAhk is written to the field directly, bypassing the JvzAhk setter and its
            // notification. The single rebuild happens in SetAktuelleFibuBuchung below.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz && AnschaffungsbuchungHb != null)
            {
                if (AnschaffungsbuchungHb.Buchungsherkunft == Buchungsarten.JahresbuchungVorjahr)
                    jvzAhk = AnschaffungsbuchungHb.AHK;
            }
            else
            {
                // Any betrachtung other than Handelsbilanz, or a missing Hb booking, takes the AHK
                // from the Sb booking.
                if (AnschaffungsbuchungSb.Buchungsherkunft == Buchungsarten.JahresbuchungVorjahr)
                    jvzAhk = AnschaffungsbuchungSb.AHK;
            }
            SetAktuelleFibuBuchung();
        }

        /// <summary>
        /// Affects only the Sb side. berechnungSbChanged is overwritten and the Hb flag is left as
        /// it was. A call for Handelsbilanz alone therefore clears the Sb flag and changes nothing
        /// on the booking.
        /// </summary>
        public void SetAbweichendeBmgSonderAfa(BetrachtungBilanz betrachtung, decimal betrag)
        {
            berechnungSbChanged = (betrachtung == BetrachtungBilanz.Steuerbilanz || betrachtung == BetrachtungBilanz.HandelsSteueBilanz) && AnschaffungsbuchungSb.SonderAfaBMG != betrag;

            abweichendeBmgSonderafaRemovedSb = berechnungSbChanged && betrag == decimal.Zero;

            if (berechnungSbChanged || abweichendeBmgSonderafaRemovedSb)
                AnschaffungsbuchungSb.SonderAfaBMG = betrag;


            // The remembered amount is stored for every betrachtung except Handelsbilanz, even if
            // the booking value itself was unchanged.
            if (betrachtung != BetrachtungBilanz.Handelsbilanz && AnschaffungsbuchungSb != null)
                abweichendeBmgSonderafaSb = betrag;


            // For an unsaved Sb booking with a pending entry, only that entry's field is updated.
            // Otherwise the pending entry is rebuilt from the current flags.
            if (AnschaffungsbuchungSb.Id == 0 && aktuelleFibuBuchung != null)
            {
                aktuelleFibuBuchung.AbweichendeBmgSonderafa = abweichendeBmgSonderafaSb;
            }
            else
            {
                SetAktuelleFibuBuchung();
            }

            // The asset as a whole is marked changed only when IsEinkommensteuer is true.
            if (IsEinkommensteuer)
                Changed = true;
        }

        /// <summary>
        /// Setzt den Buchungstext der JVZ-Buchung.
        /// </summary>
        public void SetJvzBuchungstext(string text)
        {
            // The text is applied only while the pending entry is a JVZ entry; otherwise it is
            // dropped.
            if (aktuelleFibuBuchung != null && aktuelleFibuBuchung.BuchungsArt == Buchungsarten.JahresbuchungVorjahr)
            {
                aktuelleFibuBuchung.ErfText = text;
            }
        }

        /// <summary>
        /// The setter ignores input while Initializing. Otherwise, on a real change, it rebuilds
        /// the JVZ entry before raising JvzAhk.
        /// </summary>
        public decimal JvzAhk
        {
            get
            {
                return jvzAhk;
            }
            set
            {
                if (!Initializing && jvzAhk != value)
                {
                    jvzAhk = value;

                    SetAktuelleJVZFibuBuchung();
                    OnPropertyChanged("JvzAhk");
                }
            }
        }


        /// <summary>
        /// Follows the same rules as JvzAhk: ignored while initializing, and on change it rebuilds
        /// the JVZ entry and notifies.
        /// </summary>
        public decimal JvzGesamtleistung
        {
            get
            {
                return jvzGesamtleistung;
            }
            set
            {
                if (!Initializing && jvzGesamtleistung != value)
                {
                    jvzGesamtleistung = value;

                    SetAktuelleJVZFibuBuchung();
                    OnPropertyChanged("JvzGesamtleistung");
                }
            }
        }


        void SetAktuelleJVZFibuBuchung()
        {
            SetAktuelleJVZFibuBuchung(false);
        }

        /// <summary>
        /// Always replaces the pending entry with a new JVZ entry for both sides, using jvzAhk,
        /// jvzGesamtleistung, the acquisition date and the current period number. The entry counts
        /// as a correction once the asset is stored (Id &gt; 0), and both acquisition bookings are
        /// marked changed.
        /// </summary>
        void SetAktuelleJVZFibuBuchung(bool anschaffungsdatumchanged)
        {
            aktuelleFibuBuchung = new AfaAccessFibuBuchung
            {
                AfaWgNr = this.Nummer,
                IsKorrektur = this.Id > 0,
                Betrag = jvzAhk,
                Gesamtleistung = jvzGesamtleistung,
                BuchungsArt = Buchungsarten.JahresbuchungVorjahr,
                Datum = this.Anschaffungsdatum,
                ZrNr = stammMand.AktuellerAfaZeitraum.Nummer
            };

            if (AnschaffungsbuchungHb != null)
                AnschaffungsbuchungHb.Changed = true;

            if (AnschaffungsbuchungSb != null)
                AnschaffungsbuchungSb.Changed = true;
            
            aktuelleFibuBuchung.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;

            // The alternative basis comes from the Hb booking when the Hb side changed, otherwise
            // from Sb when the Sb side changed. If neither changed, it stays at the default of the
            // new entry.
            if (berechnungHbChanged && AnschaffungsbuchungHb != null)
            {
                aktuelleFibuBuchung.AlternativeBemessungsgrundlage = AnschaffungsbuchungHb.AHKAlternativ;
            }
            else if (berechnungSbChanged && AnschaffungsbuchungSb != null)
            {
                aktuelleFibuBuchung.AlternativeBemessungsgrundlage = AnschaffungsbuchungSb.AHKAlternativ;
            }

            // Only the Anschaffungsdatum setter passes true. The entry then carries the
            // date-changed mark and references to both acquisition bookings.
            if (anschaffungsdatumchanged)
            {
                aktuelleFibuBuchung.JvzAnschaffungsdatumChanged = true;
                aktuelleFibuBuchung.BuchHb = AnschaffungsbuchungHb;
                aktuelleFibuBuchung.BuchSb = AnschaffungsbuchungSb;
            }
        }

        /// <summary>
        /// A pending JVZ entry stays a JVZ entry and is rebuilt as such. Any other state yields a
        /// new correction entry filled from the acquisition booking of the side or sides flagged as
        /// changed.
        /// </summary>
        void SetAktuelleFibuBuchung()
        {
            if (aktuelleFibuBuchung != null &&
                aktuelleFibuBuchung.BuchungsArt == Buchungsarten.JahresbuchungVorjahr)
            {
                SetAktuelleJVZFibuBuchung();
            }
            else
            {
                aktuelleFibuBuchung = new AfaAccessFibuBuchung
                {
                    AfaWgNr = this.Nummer,
                    IsKorrektur = true
                };

                // When both sides changed, the entry covers both balance views but takes every
                // value from the Hb booking, and both bookings are marked changed.
                if (berechnungHbChanged && berechnungSbChanged)
                {
                    aktuelleFibuBuchung.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;
                    AnschaffungsbuchungHb.Changed = true;
                    AnschaffungsbuchungSb.Changed = true;
                    aktuelleFibuBuchung.AfaWgBuchungsart = AnschaffungsbuchungHb.AfaBuchungsart;
                    aktuelleFibuBuchung.AnzahlKorrekturen = AnschaffungsbuchungHb.AnzahlKorrektur;
                    aktuelleFibuBuchung.KontoBetrag = AnschaffungsbuchungHb.AHKUrspruenglich;
                    aktuelleFibuBuchung.Datum = AnschaffungsbuchungHb.Buchungsdatum;
                    aktuelleFibuBuchung.Erfassungsnummer = AnschaffungsbuchungHb.Erfassungsnummer;
                    aktuelleFibuBuchung.ZrNr = (uint)AnschaffungsbuchungHb.ZeitraumNummer;
                    aktuelleFibuBuchung.AlternativeBemessungsgrundlage = AnschaffungsbuchungHb.AHKAlternativ;
                    aktuelleFibuBuchung.BuchungsArt = AnschaffungsbuchungHb.Buchungsherkunft;
                    aktuelleFibuBuchung.BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(AnschaffungsbuchungHb.BilanzBuchung);

                }
                else if (berechnungHbChanged && !berechnungSbChanged)
                {
                    // Hb only: the entry is limited to Handelsbilanz and only the Hb booking is
                    // marked changed; no special-depreciation basis is carried.
                    aktuelleFibuBuchung.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                    aktuelleFibuBuchung.AfaWgBuchungsart = AnschaffungsbuchungHb.AfaBuchungsart;
                    aktuelleFibuBuchung.AnzahlKorrekturen = AnschaffungsbuchungHb.AnzahlKorrektur;
                    aktuelleFibuBuchung.KontoBetrag = AnschaffungsbuchungHb.AHKUrspruenglich;
                    aktuelleFibuBuchung.Datum = AnschaffungsbuchungHb.Buchungsdatum;
                    aktuelleFibuBuchung.Erfassungsnummer = AnschaffungsbuchungHb.Erfassungsnummer;
                    aktuelleFibuBuchung.ZrNr = (uint)AnschaffungsbuchungHb.ZeitraumNummer;
                    aktuelleFibuBuchung.AlternativeBemessungsgrundlage = AnschaffungsbuchungHb.AHKAlternativ;
                    AnschaffungsbuchungHb.Changed = true;
                    aktuelleFibuBuchung.BuchungsArt = AnschaffungsbuchungHb.Buchungsherkunft;
                    aktuelleFibuBuchung.BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(AnschaffungsbuchungHb.BilanzBuchung);

                }
                else if (!berechnungHbChanged && berechnungSbChanged)
                {
                    // Sb only: the entry is limited to Steuerbilanz and also carries the Sb
                    // booking's SonderAfaBMG.
                    aktuelleFibuBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                    aktuelleFibuBuchung.AfaWgBuchungsart = AnschaffungsbuchungSb.AfaBuchungsart;
                    aktuelleFibuBuchung.AnzahlKorrekturen = AnschaffungsbuchungSb.AnzahlKorrektur;
                    aktuelleFibuBuchung.KontoBetrag = AnschaffungsbuchungSb.AHKUrspruenglich;
                    aktuelleFibuBuchung.Datum = AnschaffungsbuchungSb.Buchungsdatum;
                    aktuelleFibuBuchung.Erfassungsnummer = AnschaffungsbuchungSb.Erfassungsnummer;
                    aktuelleFibuBuchung.ZrNr = (uint)AnschaffungsbuchungSb.ZeitraumNummer;
                    aktuelleFibuBuchung.AlternativeBemessungsgrundlage = AnschaffungsbuchungSb.AHKAlternativ;
                    aktuelleFibuBuchung.AbweichendeBmgSonderafa = AnschaffungsbuchungSb.SonderAfaBMG;
                    aktuelleFibuBuchung.BilanzBuchung = AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(AnschaffungsbuchungSb.BilanzBuchung);
                    AnschaffungsbuchungSb.Changed = true;
                    aktuelleFibuBuchung.BuchungsArt = AnschaffungsbuchungSb.Buchungsherkunft;
                }

                // With neither flag set, the entry holds only the asset number and the correction
                // mark. The follow-up below then only acts on a side that is flagged.
                HandleManuelleAfAArtRmoved(aktuelleFibuBuchung, berechnungHbChanged, berechnungSbChanged);
            }
        }

        /// <summary>
        /// Acts only when the new entry is a manual AfA change. For each flagged side, it sets
        /// AfaLaufend of the acquisition booking to 0 when that side has no current AfA type. It
        /// also does so when AfaLaufend is positive, the type's GUID differs from the constant, and
        /// IsUnterjaehrigerAltbestandHb is false.
        /// </summary>
        private void HandleManuelleAfAArtRmoved(AfaAccessFibuBuchung buchung, bool hr, bool sr)
        {
            const string afaArtGuidUnterjahresBestand = "{d3c8c4b3-d3f7-43c8-a9b4-8d1d2829e8d1}";

            if (buchung.AfaWgBuchungsart == AfaWgBuchungsart.AnschaffungManuelleAfaAenderung)
            {
                if (hr)
                {
                    if (AktuelleAfaArtHb == null || (AktuelleAfaArtHb != null && AnschaffungsbuchungHb.AfaLaufend > 0 && !AktuelleAfaArtHb.AfaArtGuid.Equals(new Guid(afaArtGuidUnterjahresBestand)) && !IsUnterjaehrigerAltbestandHb))
                    {
                        AnschaffungsbuchungHb.AfaLaufend = 0m;
                    }
                }

                if (sr)
                {
                    if (AktuelleAfaArtSb == null || (AktuelleAfaArtSb != null && AnschaffungsbuchungSb.AfaLaufend > 0 && !AktuelleAfaArtSb.AfaArtGuid.Equals(new Guid(afaArtGuidUnterjahresBestand)) && !IsUnterjaehrigerAltbestandHb))
                    {
                        AnschaffungsbuchungSb.AfaLaufend = 0m;
                    }
                }
            }
        }

        public override DateTime Anschaffungsdatum
        {
            get
            {
                return base.Anschaffungsdatum;
            }
            // The new date is accepted only if no Hb or Sb booking exists in the range from
            // DateTime.MinValue to it. Otherwise the assignment is silently ignored.
            set
            {
                if (Anschaffungsdatum != value &&
                    !ExistBuchungInZeitraumHb(DateTime.MinValue, value) &&
                    !ExistBuchungInZeitraumSb(DateTime.MinValue, value))
                {
                    // The cached validity records depend on the date, so they are cleared and
                    // AfaMonateHGB fetches them again.
                    gueltigkeitHb = null;
                    gueltigkeitSb = null;
                    base.Anschaffungsdatum = value;
                  
                    if (IsJVZ)
                    {
                        // For a JVZ asset, the JVZ amount is reloaded from the Sb acquisition
                        // cost. The Hb cost is used when Sb gives 0 or is missing, and the entry
                        // is rebuilt with the date-changed mark.
                        jvzAhk = AnschaffungsbuchungSb != null ? AnschaffungsbuchungSb.AHK : 0;

                        if (jvzAhk == decimal.Zero && AnschaffungsbuchungHb != null)
                            jvzAhk = AnschaffungsbuchungHb.AHK;

                        SetAktuelleJVZFibuBuchung(true);
                    }

                    // The start of depreciation moves to the first of the acquisition month when
                    // unset or earlier than the new date. For example, an acquisition on the 17th
                    // gives a start on the 1st of that month; a later existing start date is kept.
                    if (BeginnAbschreibung == DateTime.MinValue || Anschaffungsdatum > BeginnAbschreibung)
                    {
                        BeginnAbschreibung = new DateTime(Anschaffungsdatum.Year, Anschaffungsdatum.Month, 1);
                    }
                }
            }
        }

        public bool Altbestand
        {
            get
            {
                return altbestand;
            }
            set
            {
                altbestand = value;
            }
        }

        public bool AltbestandsdatenVorhanden
        {
            get
            {
                return altbestandsdatenVorhanden;
            }
            set
            {
                altbestandsdatenVorhanden = value;
            }
        }

        /// <summary>
        /// Checks both balance views together, so a full disposal on either side counts.
        /// </summary>
        public bool CheckIsVollabgangVorDatum(DateTime dt)
        {
            return CheckIsVollabgangOderEntnahmeVorDatum(dt, BetrachtungBilanz.HandelsSteueBilanz);
        }

        [Obsolete("Bitte Überladung mit betrachtung verwenden")]
        public bool CheckIsVollabgangOderEntnahmeVorDatum(DateTime dt)
            {
            return CheckIsVollabgangOderEntnahmeVorDatum(dt, BetrachtungBilanz.HandelsSteueBilanz);
        }

        /// <summary>
        /// For a pool parent using Methode1, the children decide and the parent's own bookings are
        /// ignored; with no children the result stays false. For HandelsSteueBilanz, the Hb
        /// bookings are tested first and Sb only if Hb finds nothing.
        /// </summary>
        public bool CheckIsVollabgangOderEntnahmeVorDatum(DateTime dt, BetrachtungBilanz betrachtung)
        {
            bool isVollabgang = false;
            if (IsParent && GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
            {
                foreach (AfaWirtschaftsgut wg in wgChildCollection)
                {
                    if (betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
                    {
                        isVollabgang = IsVollabgangOderEntnahmeVorDatumHb(dt, wg.buchungenHbCol);
                        if (!isVollabgang)
                            isVollabgang = IsVollabgangOderEntnahmeVorDatumSb(dt, wg.buchungenSbCol);
                    }
                    else if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                    {
                        isVollabgang = IsVollabgangOderEntnahmeVorDatumHb(dt, wg.buchungenHbCol);
                    }
                    else
                    {
                        isVollabgang = IsVollabgangOderEntnahmeVorDatumSb(dt, wg.buchungenSbCol);
                    }

                    // The pool is fully gone only when every child is; a child still in stock ends
                    // the check.
                    if (!isVollabgang)
                        break;
                }
            }
            else
            {
                if (betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
                {
                    isVollabgang = IsVollabgangOderEntnahmeVorDatumHb(dt, buchungenHbCol);
                    if (!isVollabgang)
                        isVollabgang = IsVollabgangOderEntnahmeVorDatumSb(dt, buchungenSbCol);
                }
                else if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    isVollabgang = IsVollabgangOderEntnahmeVorDatumHb(dt, buchungenHbCol);
                }
                else
                {
                    isVollabgang = IsVollabgangOderEntnahmeVorDatumSb(dt, buchungenSbCol);
                }
            }

            return isVollabgang;
        }

        /// <summary>
        /// True on the first booking dated strictly before dt that is a full depreciation, a sale,
        /// or a credit note leaving a book value of 0. For the credit note, ExistBuchungNachDatumHb
        /// must also report no later booking.
        /// </summary>
        private bool IsVollabgangOderEntnahmeVorDatumHb(DateTime dt, AfaBuchungHbCollection buchungenCol)
        {
            foreach (Vallalia.Rechnungswesen.AfaBuchung a in buchungenCol)
            {
                if (a.Buchungsdatum < dt)
                {
                    if (a.AfaBuchungsart == AfaWgBuchungsart.VollabschreibungAbschreibung ||
                        a.AfaBuchungsart == AfaWgBuchungsart.Verkauf ||
                        (a.AfaBuchungsart == AfaWgBuchungsart.Gutschrift &&
                        a.BuchwertAktuell == decimal.Zero &&
                        !ExistBuchungNachDatumHb(a.Buchungsdatum)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sb counterpart: the same three booking kinds over the Sb bookings, with
        /// ExistBuchungNachDatumSb deciding whether a zero-value credit note is final.
        /// </summary>
        private bool IsVollabgangOderEntnahmeVorDatumSb(DateTime dt, AfaBuchungSbCollection buchungenCol)
        {
            foreach (Vallalia.Rechnungswesen.AfaBuchungEStG a in buchungenCol)
            {
                if (a.Buchungsdatum < dt)
                {
                    if (a.AfaBuchungsart == AfaWgBuchungsart.VollabschreibungAbschreibung ||
                        a.AfaBuchungsart == AfaWgBuchungsart.Verkauf ||
                        (a.AfaBuchungsart == AfaWgBuchungsart.Gutschrift &&
                        a.BuchwertAktuell == decimal.Zero &&
                        !ExistBuchungNachDatumSb(a.Buchungsdatum)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
