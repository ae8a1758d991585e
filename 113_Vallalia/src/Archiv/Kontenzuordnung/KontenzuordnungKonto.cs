/*
 * Represents one account in a mapping: its number, a percentage share (100 by default), a list of
 * postings and cached opening, debit and credit amounts. The internal SetValue overloads fill the
 * cache and clear the Recalc flag. Any change to the posting list sets Recalc again and is
 * forwarded as KontenzuordnungKontoChanged. GetValue combines the cached amounts according to the
 * balance type, scales them by the share, rounds and sets the sign.
 */
using System;

namespace Vallalia.Archiv.Kontenzuordnung
{
    [Serializable]
    public class KontenzuordnungKonto : ICloneable, IEquatable<KontenzuordnungKonto>
    {
        public const string BUCHUNG_ALLE = "ALLE";

        private UInt64 ktNummer;
        private decimal anteil;
        private KontenzuordnungBuchungen list;

        private decimal valSoll;
        private decimal valHaben;
        private decimal valEb;

        /// <summary>
        /// Starts true, because no amounts are cached yet. SetValue clears it and every
        /// posting-list change sets it again. A share change leaves it alone, since GetValue
        /// applies the share each time it is read.
        /// </summary>
        private bool bRecalc;

        [field: NonSerialized]
        internal event KontenzuordnungChangedEventHandler KontenzuordnungKontoChanged;

        [CLSCompliant(false)]
        public KontenzuordnungKonto(UInt64 kontoNummer)
            : this(kontoNummer, 100)
        {
        }

        [CLSCompliant(false)]
        public KontenzuordnungKonto(UInt64 kontoNummer, decimal anteil)
        {
            this.ktNummer = kontoNummer;
            this.anteil = anteil;
            this.bRecalc = true;

            // The list is created here and subscribed to at once. The subscription is not part of
            // the serialized state, because the list's event field is marked NonSerialized.
            this.list = new KontenzuordnungBuchungen();
            this.list.KontenzuordnungBuchungChanged += new KontenzuordnungChangedEventHandler(list_KontenzuordnungBuchungChanged);
        }

        [CLSCompliant(false)]
        public UInt64 Kontonummer
        {
            get
            {
                return (ktNummer);
            }
        }

        public decimal Anteil
        {
            get
            {
                return (anteil);
            }
            set
            {
                // Raises the event only when the share really changes while a debit or credit
                // amount is non-zero. For example, going from 100 to 50 with both amounts zero
                // raises nothing.
                bool bChanged = ((this.anteil != value) && ((this.valSoll != 0) || (this.valHaben != 0)));
                this.anteil = value;

                if (bChanged)
                {
                    this.OnKontenzuordnungBuchungChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Reads true while the posting list is empty. Assigning any value clears the list, which
        /// raises the list's event and so sets Recalc.
        /// </summary>
        public bool AlleBuchungen
        {
            get
            {
                return (list.Count == 0);
            }
            set
            {
                list.Clear();
            }
        }

        /// <summary>
        /// Liste der Buchungsvorgänge, die nicht für diesem Konto ermittelt werden sollen.
        /// </summary>
        public KontenzuordnungBuchungen Buchungen
        {
            get
            {
                return (list);
            }
        }

        public bool Recalc
        {
            get
            {
                return (bRecalc);
            }
            set
            {
                bRecalc = value;
            }
        }

        /// <summary>
        /// This overload leaves any opening value stored earlier untouched.
        /// </summary>
        internal void SetValue(decimal betragSoll, decimal betragHaben)
        {
            this.valSoll = betragSoll;
            this.valHaben = betragHaben;
            this.bRecalc = false;
        }

        internal void SetValue(decimal ebWert, decimal betragSoll, decimal betragHaben)
        {
            this.valEb = ebWert;
            SetValue(betragSoll, betragHaben);
        }

        public decimal GetValue(KontenzuordnungSaldoEnum saldoTyp)
        {
            // Passes true, so this overload never counts the opening value.
            return GetValue(saldoTyp, true);
        }

        /// <summary>
        /// Like GetValue(saldoTyp); unless ignoreEbWert is set, the opening value counts in the
        /// full balances (SollSaldo, HabenSaldo).
        /// </summary>
        public decimal GetValue(KontenzuordnungSaldoEnum saldoTyp, bool ignoreEbWert)
        {
            // Example with opening 10, debit 200, credit -50, share 50, type HabenSaldo and
            // ignoreEbWert false: 10 + 200 - 50 = 160, times 0.5 = 80, rounded 80.00, negated to
            // -80.
            decimal val;

            val = 0;
            if (!ignoreEbWert && (saldoTyp == KontenzuordnungSaldoEnum.SollSaldo || saldoTyp == KontenzuordnungSaldoEnum.HabenSaldo))
            {
                val += this.valEb;
            }
            if (saldoTyp != KontenzuordnungSaldoEnum.NurHabenSaldo)
            {
                val += this.valSoll;
            }
            if (saldoTyp != KontenzuordnungSaldoEnum.NurSollSaldo)
            {
                val += this.valHaben;
            }

            // Rounding happens only for shares other than 100, to two places with commercial
            // rounding. For example, 10.05 at share 33 gives 3.3165, rounded to 3.32; at share 100
            // the raw sum is returned.
            if (anteil != 100)
            {
                val *= this.Anteil / 100;
                val = Vallalia.Utils.Runden.Runde(val, Vallalia.Utils.RundenArtEnum.Kaufmaennisch, 2);
            }

            // Negation comes after rounding, so both credit types return the rounded amount with
            // the opposite sign.
            if ((saldoTyp == KontenzuordnungSaldoEnum.HabenSaldo) || (saldoTyp == KontenzuordnungSaldoEnum.NurHabenSaldo))
            {
                val *= -1;
            }

            return (val);
        }

        #region events
        protected void OnKontenzuordnungBuchungChanged(EventArgs e)
        {
            this.OnKontenzuordnungBuchungChanged(this, e);
        }

        private void OnKontenzuordnungBuchungChanged(object sender, EventArgs e)
        {
            if (KontenzuordnungKontoChanged != null)
            {
                KontenzuordnungKontoChanged(sender, e);
            }
        }

        /// <summary>
        /// Marks the cache stale and forwards the event with the list as sender, so
        /// KontenzuordnungKonten listeners see the posting list as sender for posting changes and
        /// the account as sender for share changes.
        /// </summary>
        private void list_KontenzuordnungBuchungChanged(object sender, EventArgs e)
        {
            this.bRecalc = true;

            this.OnKontenzuordnungBuchungChanged(sender, e);
        }
        #endregion

        public override bool Equals(object obj)
        {
            return (Equals(obj as KontenzuordnungKonto));
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode());
        }

        #region Interface IEquatable<KontenzuordnungKonto>
        /// <summary>
        /// Compares the posting list, number and share only; cached amounts and Recalc are not
        /// compared.
        /// </summary>
        public bool Equals(KontenzuordnungKonto other)
        {
            if (other == null)
            {
                return (false);
            }

            if (!list.Equals(other.list))
            {
                return (false);
            }

            if (this.ktNummer != other.ktNummer)
            {
                return (false);
            }

            if (this.anteil != other.anteil)
            {
                return (false);
            }

            return (true);
        }
        #endregion

        #region interface IClonable
        /// <summary>
        /// Klont das Konto inkl. der Liste mit Ausnahme-Buchungen.
        /// </summary>
        /// <returns>Geklontes Konto.</returns>
        public object Clone()
        {
            // The clone gets a fresh list filled with cloned postings, but no cached amounts, so
            // it starts with zero values and Recalc true. It also starts with no event
            // subscribers.
            KontenzuordnungKonto result = new KontenzuordnungKonto(this.ktNummer, this.anteil);

            foreach (KontenzuordnungBuchung buchung in this.Buchungen)
            {
                result.Buchungen.Add((KontenzuordnungBuchung)buchung.Clone());
            }

            return (result);
        }
        #endregion
    }
}
