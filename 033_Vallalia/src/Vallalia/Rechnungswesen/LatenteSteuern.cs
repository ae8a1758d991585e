/*
 * Computes deferred tax balances for one Wirtschaftsjahr from tax rates, carried-forward losses
 * and interest, and a set of per-item differences. LatenteSteuern derives effective corporate and
 * trade tax rates. Each LatenteSteuernWert in Werte turns its temporary difference into either an
 * active or a passive amount, using one of those rates read through its LatenteSteuern reference.
 * The parent sums the items that are not deleted, adds the carry-forward and
 * Investitionsabzugsbetrag amounts, and nets active against passive. The Ausgleich and
 * Anfangsbestand setters check their inputs, and the Auswirkung values are set only inside the
 * assembly and announced through property change notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Framework;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    public class LatenteSteuern : LatenteSteuernBase
    {
        #region -- Fields --

        /// <summary>
        /// Items keyed by a long. Entries flagged Geloescht stay in the dictionary but are skipped
        /// by the active and passive sums.
        /// </summary>
        private readonly Dictionary<long, LatenteSteuernWert> werte;
        private decimal auswirkungAktiv;
        private decimal auswirkungPassiv;
        private decimal auswirkungAufwand;
        private decimal auswirkungErtrag;

        #endregion

        #region -- Constructors --

        [EditorBrowsable(EditorBrowsableState.Never)]
        public LatenteSteuern()
        {
            this.werte = new Dictionary<long, LatenteSteuernWert>();
        }

        /// <summary>
        /// Requires a Wirtschaftsjahr that is not null and already has a nonzero Id. Otherwise the
        /// constructor throws before the year is assigned.
        /// </summary>
        public LatenteSteuern(Wirtschaftsjahr wj)
            : this()
        {
            if (wj == null) throw new ArgumentNullException(nameof(wj));
            if (wj.Id == 0) throw new ArgumentException($"{nameof(Wirtschaftsjahr)} wurde noch nicht gespeichert.", nameof(wj));

            this.Wirtschaftsjahr = wj;
        }

        #endregion

        #region -- Properties --

        public Dictionary<long, LatenteSteuernWert> Werte
        {
            get { return this.werte; }
        }

        public override decimal VerlustvortragSolmerexAusgleich
        {
            get { return base.VerlustvortragSolmerexAusgleich; }
            // Assigning an unchanged value is ignored. Outside Initializing, a value above
            // VerlustvortragSolmerexStand throws InvalidOperationException. While Initializing is
            // true the check is skipped, so the Ausgleich can be assigned before its Stand.
            set
            {
                if (base.VerlustvortragSolmerexAusgleich != value)
                {
                    if (!this.Initializing && value > this.VerlustvortragSolmerexStand) throw new InvalidOperationException("Der Wert darf nicht größer sein als aktueller Stand.");

                    base.VerlustvortragSolmerexAusgleich = value;
                }
            }
        }

        public override decimal VerlustvortragGwstAusgleich
        {
            get { return base.VerlustvortragGwstAusgleich; }
            // Same rule as the Solmerex Ausgleich: outside Initializing the value may not exceed
            // VerlustvortragGwstStand.
            set
            {
                if (base.VerlustvortragGwstAusgleich != value)
                {
                    if (!this.Initializing && value > this.VerlustvortragGwstStand) throw new InvalidOperationException("Der Wert darf nicht größer sein als aktueller Stand.");

                    base.VerlustvortragGwstAusgleich = value;
                }
            }
        }

        public override decimal ZinsvortragAusgleich
        {
            get { return base.ZinsvortragAusgleich; }
            // Same rule again: outside Initializing the value may not exceed ZinsvortragStand.
            set
            {
                if (base.ZinsvortragAusgleich != value)
                {
                    if (!this.Initializing && value > this.ZinsvortragStand) throw new InvalidOperationException("Der Wert darf nicht größer sein als aktueller Stand.");

                    base.ZinsvortragAusgleich = value;
                }
            }
        }

        /// <summary>
        /// Rate in percent: the corporate rate raised by the Solidaritaetszuschlag, taken as a
        /// percentage of that rate. Example: Koerperschaftsteuersatz 15 and Solidaritaetszuschlag
        /// 5.5 give 15 * 5.5 / 100 + 15 = 15.825.
        /// </summary>
        public decimal EffKoerperschaftsteuersatz
        {
            get
            {
#pragma warning disable S2184 // Math operations should be performed using double or single precision
                return this.Koerperschaftsteuersatz * this.Solidaritaetszuschlag / 100 + this.Koerperschaftsteuersatz;
#pragma warning restore S2184 // Math operations should be performed using double or single precision
            }
        }

        /// <summary>
        /// Messzahl is divided by 100 before it is multiplied by Hebesatz. Example: Messzahl 3.5
        /// and Hebesatz 400 give 0.035 * 400 = 14 percent.
        /// </summary>
        public decimal EffGewerbesteuersatz
        {
            get { return this.Messzahl / 100 * this.Hebesatz; }
        }

        /// <summary>
        /// Sum of both effective rates, e.g. 15.825 + 14 = 29.825 percent. Items and amounts
        /// charged with both taxes use this rate.
        /// </summary>
        public decimal Gesamtsteuersatz
        {
            get { return EffKoerperschaftsteuersatz + EffGewerbesteuersatz; }
        }

        /// <summary>
        /// Each of the next four amounts applies a percent rate to a base amount. The Solmerex loss
        /// offset uses only the corporate rate and the Gwst loss offset only the trade tax rate.
        /// The Investitionsabzugsbetrag and the Zinsvortrag use the total rate. Example: an
        /// Ausgleich of 10,000 at 15.825 gives 1,582.5.
        /// </summary>
        public decimal LatenteSteuernVerlustvortragSolmerex
        {
            get { return this.VerlustvortragSolmerexAusgleich * EffKoerperschaftsteuersatz / 100; }
        }

        public decimal LatenteSteuernVerlustvortragGwst
        {
            get { return this.VerlustvortragGwstAusgleich * EffGewerbesteuersatz / 100; }
        }

        public decimal LatenteSteuernInvestitionsabzugsbetrag
        {
            get { return this.InvestitionsabzugsbetragStand * this.Gesamtsteuersatz / 100; }
        }

        public decimal LatenteSteuernZinsvortrag
        {
            get { return this.ZinsvortragAusgleich * this.Gesamtsteuersatz / 100; }
        }

        /// <summary>
        /// Adds the active amount of every item that is not deleted. An item yields an active value
        /// only when its scaled difference is positive, so items with negative differences add
        /// nothing here.
        /// </summary>
        public decimal AktiveLatenteSteuer
        {
            get
            {
                decimal sum = 0;

                foreach (LatenteSteuernWert w in this.Werte.Values)
                {
                    if (w.Geloescht) continue;

                    sum += w.AktiveLatenteSteuer;
                }

                return sum;
            }
        }

        /// <summary>
        /// Active side total: the item amounts plus both loss carry-forward offsets plus the
        /// interest carry-forward.
        /// </summary>
        public decimal SumAktiveLatenteSteuer
        {
            get { return this.AktiveLatenteSteuer + this.LatenteSteuernVerlustvortragSolmerex + this.LatenteSteuernVerlustvortragGwst + this.LatenteSteuernZinsvortrag; }
        }

        /// <summary>
        /// Mirrors AktiveLatenteSteuer with each item's passive amount, which is nonzero only for
        /// negative differences.
        /// </summary>
        public decimal PassiveLatenteSteuer
        {
            get
            {
                decimal sum = 0;

                foreach (LatenteSteuernWert w in this.Werte.Values)
                {
                    if (w.Geloescht) continue;

                    sum += w.PassiveLatenteSteuer;
                }

                return sum;
            }
        }

        /// <summary>
        /// The passive side adds the Investitionsabzugsbetrag amount to the item total.
        /// </summary>
        public decimal SumPassiveLatenteSteuer
        {
            get { return this.PassiveLatenteSteuer + this.LatenteSteuernInvestitionsabzugsbetrag; }
        }

        /// <summary>
        /// Net balance; at most one of NettoausweisAktiv and NettoausweisPassiv is nonzero.
        /// Example: active 300 and passive 500 give NettoausweisAktiv 0 and NettoausweisPassiv 200.
        /// Equal sums give 0 on both.
        /// </summary>
        public decimal NettoausweisAktiv
        {
            get
            {
                var net = this.SumAktiveLatenteSteuer - this.SumPassiveLatenteSteuer;

                return net > 0
                    ? net
                    : 0;
            }
        }

        public decimal NettoausweisPassiv
        {
            get
            {
                var net = this.SumPassiveLatenteSteuer - this.SumAktiveLatenteSteuer;

                return net > 0
                    ? net
                    : 0;
            }
        }

        /// <summary>
        /// Opening balance minus the current active total, so the result is negative when the total
        /// has grown. Example: Anfangsbestand 100 and a total of 250 give -150.
        /// </summary>
        public decimal BruttoZufuehrungAtiv
        {
            get
            {
                return this.AnfangsbestandAktiv - this.SumAktiveLatenteSteuer;
            }
        }

        /// <summary>
        /// Same calculation for the passive side.
        /// </summary>
        public decimal BruttoZufuehrungPassiv
        {
            get
            {
                return this.AnfangsbestandPassiv - this.SumPassiveLatenteSteuer;
            }
        }

        /// <summary>
        /// Uses the passive surplus, computed as in NettoausweisPassiv. Without a surplus the
        /// result is 0 whatever AnfangsbestandRueckstellung holds. Otherwise it is the opening
        /// provision minus the surplus, e.g. 400 - 200 = 200.
        /// </summary>
        public decimal BruttoRueckstellung
        {
            get
            {
                var ruc = this.SumPassiveLatenteSteuer - this.SumAktiveLatenteSteuer;

                if (ruc <= 0) return 0;

                return this.AnfangsbestandRueckstellung - ruc;
            }
        }

        public override decimal AnfangsbestandAktiv
        {
            get { return base.AnfangsbestandAktiv; }
            // A negative opening balance throws InvalidOperationException. Unlike the Ausgleich
            // setters, there is no equality check and no Initializing exception here.
            set
            {
                if (value < 0) throw new InvalidOperationException("Anfangsbestand darf nicht negativ sein.");

                base.AnfangsbestandAktiv = value;
            }
        }

        public override decimal AnfangsbestandPassiv
        {
            get { return base.AnfangsbestandPassiv; }
            // Same non-negative rule as AnfangsbestandAktiv.
            set
            {
                if(value < 0) throw new InvalidOperationException("Anfangsbestand darf nicht negativ sein.");

                base.AnfangsbestandPassiv = value;
            }
        }

        public override decimal AnfangsbestandRueckstellung
        {
            get { return base.AnfangsbestandRueckstellung; }
            set
            {
                if (value < 0) throw new InvalidOperationException("Anfangsbestand darf nicht negativ sein.");

                base.AnfangsbestandRueckstellung = value;
            }
        }

        public decimal AuswirkungSaldoAktiv
        {
            get { return this.auswirkungAktiv; }
            // Settable only within the assembly. Listeners are notified only when the value
            // actually changes, and the three Auswirkung properties below follow the same pattern.
            internal set
            {
                if (this.auswirkungAktiv != value)
                {
                    this.auswirkungAktiv = value;
                    OnPropertyChanged(nameof(AuswirkungSaldoAktiv));
                }
            }
        }

        public decimal AuswirkungSaldoPassiv
        {
            get { return this.auswirkungPassiv; }
            internal set
            {
                if (this.auswirkungPassiv != value)
                {
                    this.auswirkungPassiv = value;
                    OnPropertyChanged(nameof(AuswirkungSaldoPassiv));
                }
            }
        }

        public decimal AuswirkungSaldoAufwand
        {
            get { return this.auswirkungAufwand; }
            internal set
            {
                if (this.auswirkungAufwand != value)
                {
                    this.auswirkungAufwand = value;
                    OnPropertyChanged(nameof(AuswirkungSaldoAufwand));
                }
            }
        }

        public decimal AuswirkungSaldoErtrag
        {
            get { return this.auswirkungErtrag; }
            internal set
            {
                if (this.auswirkungErtrag != value)
                {
                    this.auswirkungErtrag = value;
                    OnPropertyChanged(nameof(AuswirkungSaldoErtrag));
                }
            }
        }

        /// <summary>
        /// Hides the base account property with a Sachkonto view. The as-cast yields null when the
        /// stored account is of another type, and the four Konto properties below work the same
        /// way.
        /// </summary>
        public new Sachkonto? KontoAktiv
        {
            get { return base.KontoAktiv as Sachkonto; }
            set { base.KontoAktiv = value; }
        }

        public new Sachkonto? KontoPassiv
        {
            get { return base.KontoPassiv as Sachkonto; }
            set { base.KontoPassiv = value; }
        }

        public new Sachkonto? KontoAufwand
        {
            get { return base.KontoAufwand as Sachkonto; }
            set { base.KontoAufwand = value; }
        }

        public new Sachkonto? KontoErtrag
        {
            get { return base.KontoErtrag as Sachkonto; }
            set { base.KontoErtrag = value; }
        }

        public new Sachkonto? KontoRueckstellung
        {
            get { return base.KontoRueckstellung as Sachkonto; }
            set { base.KontoRueckstellung = value; }
        }

        #endregion
    }

    /// <summary>
    /// One line of the deferred tax calculation. It holds a relevant difference and its permanent
    /// parts, and Steuersatz chooses which rate of the parent applies.
    /// </summary>
    public class LatenteSteuernWert : LatenteSteuernWerte
    {
        #region -- Constructors --

        [EditorBrowsable(EditorBrowsableState.Never)]
        public LatenteSteuernWert()
        {

        }

        /// <summary>
        /// Binds the item to its parent, whose rates the computed amounts read. A null parent
        /// throws.
        /// </summary>
        public LatenteSteuernWert(LatenteSteuern ls)
        {
            if (ls == null) throw new ArgumentNullException(nameof(ls));

            this.LatenteSteuern = ls;
        }

        #endregion

        #region -- Properties --

        /// <summary>
        /// Typed view of the base reference; it is null when the stored object is not a
        /// LatenteSteuern.
        /// </summary>
        public new LatenteSteuern? LatenteSteuern
        {
            get { return base.LatenteSteuern as LatenteSteuern; }
            internal set { base.LatenteSteuern = value; }
        }

        /// <summary>
        /// Relevant difference minus both permanent parts. Example: 1,000 - (200 + 50) = 750.
        /// </summary>
        public decimal TemporaereAbweichung
        {
            get
            {
                return this.RelevanteAbweichung - (this.PermanenteAbweichung + this.QPermanenteAbweichung);
            }
        }

        /// <summary>
        /// A zero difference returns 0 at once. Otherwise the difference is scaled by the rate that
        /// Steuersatz selects, and only a positive result counts. Example: 750 at Gesamtsteuersatz
        /// 29.825 gives 223.6875 active. A negative result gives 0 here and appears in
        /// PassiveLatenteSteuer instead.
        /// </summary>
        public decimal AktiveLatenteSteuer
        {
            get
            {
                var ausb = TemporaereAbweichung;

                if (ausb == 0) return 0;

                switch (Steuersatz)
                {
                    case LatenteSteuerSatz.Gesamt:
                        ausb = ausb * this.LatenteSteuern.Gesamtsteuersatz / 100;
                        break;
                    case LatenteSteuerSatz.Gewerbesteuer:
                        ausb = ausb * this.LatenteSteuern.EffGewerbesteuersatz / 100;
                        break;
                    case LatenteSteuerSatz.Koerperschaftsteuer:
                        ausb = ausb * this.LatenteSteuern.EffKoerperschaftsteuersatz / 100;
                        break;
                }

                return ausb > 0 ? ausb : 0;
            }
        }

        /// <summary>
        /// Same scaling as AktiveLatenteSteuer, but only a negative result counts, and it is
        /// returned as its absolute value. Example: -500 at 30 percent gives 150.
        /// </summary>
        public decimal PassiveLatenteSteuer
        {
            get
            {
                var ausb = TemporaereAbweichung;

                if (ausb == 0) return 0;

                switch (Steuersatz)
                {
                    case LatenteSteuerSatz.Gesamt:
                        ausb = ausb * this.LatenteSteuern.Gesamtsteuersatz / 100;
                        break;
                    case LatenteSteuerSatz.Gewerbesteuer:
                        ausb = ausb * this.LatenteSteuern.EffGewerbesteuersatz / 100;
                        break;
                    case LatenteSteuerSatz.Koerperschaftsteuer:
                        ausb = ausb * this.LatenteSteuern.EffKoerperschaftsteuersatz / 100;
                        break;
                }

                return ausb < 0 ? Math.Abs(ausb) : 0;
            }
        }

        #endregion
    }
}
