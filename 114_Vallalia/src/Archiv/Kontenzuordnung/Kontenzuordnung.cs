/*
 * Holds one account assignment: a list of accounts plus settings for balance kind, percentage
 * share, rounding mode and decimal places, which GetValue turns into one rounded amount. GetValue
 * sums each account's value for the chosen balance kind, scales the sum by the share, rounds it,
 * and can clamp negative results to zero. The notifying setters raise KontenzuordnungChanged only
 * when the value really changes, and change events from the account list are passed on through the
 * same event. Clone builds an independent copy, and Equals and GetHashCode rest on the account
 * list and the four calculation settings.
 */
using System;
using System.Linq;
using Vallalia.Utils;
using Vallalia.Stamm;
using System.Diagnostics;


namespace Vallalia.Archiv.Kontenzuordnung
{
    #region Serializable Kontenzuordnung
    /// <summary>
    /// Kontenzuordnung
    /// </summary>
    [Serializable]
    public sealed class Kontenzuordnung : ICloneable, IEquatable<Kontenzuordnung>
    {
        /// <summary>
        /// KontenzuordnungChangedEventHandler occurs when properties are changed.
        /// </summary>
        [field: NonSerialized]
        public event KontenzuordnungChangedEventHandler KontenzuordnungChanged;
    
        /// <summary>
        /// KontenzuordnungCollection
        /// </summary>
        public Kontenzuordnung()
        {
            // The defaults are a full 100 percent share and two decimal places. Verwendung stays 0
            // and IgnoreEbWert stays false, so GetValue does not clamp and passes false for the
            // ignore flag until these are set.
            _runden = RundenArtEnum.kerrechnen;
            _nachkomma = 2;
            _saldo = KontenzuordnungSaldoEnum.SollSaldo;
            _anteil = 100;
            _restrict = KontenzuordnungRestrictionEnum.Keine;
            _einzigartig = KontenzuordnungUniqueEnum.Nein;
        }

        /// <summary>
        /// Gibt die Liste der Konten zurück.
        /// </summary>
        public KontenzuordnungKonten KontenListe
        {
            get
            {
                // The list is created on first read, so this getter never returns null, and the
                // forwarding subscription is attached exactly once here. Whatever sender the list
                // reports is passed on unchanged; it is not replaced by this object.
                if (_ktnList == null)
                {
                    _ktnList = new KontenzuordnungKonten();
                    _ktnList.KontoChanged += new KontenzuordnungChangedEventHandler(ktnList_Changed);
                }

                return _ktnList;
            }
        }
        /// <summary>Gibt die Kommastellen</summary>
        public short Precision
        {
            get
            {
                return _nachkomma;
            }
            set
            {
                // The comparison runs before the assignment so that writing the same value again
                // raises no event. Runden, Negativ, Verwendung and IgnoreEbWert follow the same
                // rule.
                bool changed = _nachkomma != value;
                _nachkomma = value;
                if (changed)
                {
                    OnKontenzuordnungChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>Gibt die Rundungsart</summary>
        public RundenArtEnum Runden
        {
            get
            {
                return _runden;
            }
            set
            {
                bool changed = _runden != value;
                _runden = value;
                if (changed)
                {
                    OnKontenzuordnungChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>Gibt die Art der Saldierung</summary>
        public KontenzuordnungSaldoEnum Negativ
        {
            get
            {
                return _saldo;
            }
            set
            {
                bool changed = _saldo != value;
                _saldo = value;
                if (changed)
                {
                    OnKontenzuordnungChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>Gibt den Anteil in Prozent an dem die Konten und Saldierung einfließen.</summary>
        public decimal Anteil
        {
            get
            {
                return _anteil;
            }
            set
            {
                // Zero counts as not set and is stored as 100. For example, writing 0 while the
                // share is already 100 stores 100 and raises no event, and writing 50 makes
                // GetValue halve the sum.
                decimal anteilNew = (value == decimal.Zero) ? 100 : value;
                bool changed = _anteil != anteilNew;
                _anteil = anteilNew;
                if (changed)
                {
                    OnKontenzuordnungChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Beschraenkung and Einzigartig are plain stored values. Their setters raise no change
        /// event, and GetValue, Equals and GetHashCode do not read them.
        /// </summary>
        public KontenzuordnungRestrictionEnum  Beschraenkung 
        {
            get
            {
                return _restrict;
            }
            set
            {
                _restrict = value;
            }
        }

        public KontenzuordnungUniqueEnum Einzigartig {
            get
            {
                return _einzigartig;
            }
            set
            {
                _einzigartig = value;
            }
        }

        /// <summary>
        /// A Verwendung of 1 makes GetValue clamp negative results to zero; any other value leaves
        /// the sign as it is.
        /// </summary>
        public short Verwendung 
        {
            get
            {
                return _verwendung;
            }
            set
            {
                bool changed = _verwendung != value;
                _verwendung = value;
                if (changed)
                {
                    OnKontenzuordnungChanged(System.EventArgs.Empty);
                }
            }
        }

        public bool IgnoreEbWert
        {
            get
            {
                return _ignoreEbWert;
            }
            set
            {
                if (_ignoreEbWert == value) return;
                _ignoreEbWert = value;
                OnKontenzuordnungChanged(EventArgs.Empty);
                
            }
        }

        public bool Recalc
        {
            // Returns true as soon as one account is flagged, and an empty list yields false.
            // Reading KontenListe here creates the list if it does not exist yet.
            get
            {
                foreach (KontenzuordnungKonto x in this.KontenListe)
                {
                    if (x.Recalc) return true;
                }
                return false;

            }
            set
            {
                // Writes the flag to every account. With no accounts this does nothing, so the
                // getter still returns false afterwards.
                foreach (KontenzuordnungKonto x in this.KontenListe)
                {
                    x.Recalc = value;
                }
            }
        }

        /// <summary>
        /// Gibt die berechnete Zahl zurück, Werte &lt; 0 (Negativ Zahlen) werden bei Verwendung 1 auf 0 gesetzt
        /// </summary>
        /// <returns>die berechnete Zahl</returns>
        public decimal GetValue()
        {
            // Each account adds its own value for the current balance kind and the IgnoreEbWert
            // flag. An empty list sums to zero.
            decimal result = KontenListe.Sum(x => x.GetValue(_saldo, this.IgnoreEbWert));

            Trace.WriteLine(string.Format("Saldo aller Konten {0}", result));

            // Scaling happens before rounding. For example, a sum of 1234.567 with a share of 50
            // gives 617.2835, which is then rounded to Precision places with the Runden mode.
            if (_anteil != 100) result = result * (_anteil / 100);

            result = Vallalia.Utils.Runden.Runde(result, this._runden, this.Precision);
            // Clamping happens after rounding, so with Verwendung 1 a result of -12.50 becomes 0
            // while 12.50 stays 12.50.
            if (_verwendung == 1) result = Math.Max(result, decimal.Zero);

            Trace.WriteLine(string.Format("Wert der Kontenzuordnung {0:N2}, Verwendung {1}", result, _verwendung));
            return result;
        }

        #region EventHandler

        private void OnKontenzuordnungChanged(EventArgs e)
        {
            OnKontenzuordnungChanged(this, e);
        }
        /// <summary>
        /// Events from this object's own setters and events forwarded from the account list both
        /// end here; the caller decides which sender is reported.
        /// </summary>
        private void OnKontenzuordnungChanged(object sender, EventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of 
            // a race condition if the last subscriber unsubscribes 
            // immediately after the null check and before the event is raised.
            KontenzuordnungChangedEventHandler handler = KontenzuordnungChanged;

            // Event will be null if there are no subscribers 
            if (handler != null)
            {
                // Call to raise the event.
                handler(sender, e);
            } 
 
        }
        private void ktnList_Changed(object sender, EventArgs e)
        {
            OnKontenzuordnungChanged(sender, e);
        }

        #endregion

        #region Methoden
        /// <summary>
        /// Accounts are cloned one by one, so the clone shares no account objects with the
        /// original; event subscribers are not copied.
        /// </summary>
        public object Clone()
        {
            // The new instance first gets the constructor defaults, and every setting field is
            // then overwritten with this instance's value.
            Kontenzuordnung clone = new Kontenzuordnung();
            clone._anteil = this._anteil;
            clone._nachkomma = this._nachkomma;
            clone._runden = this._runden;
            clone._saldo = this._saldo;
            clone._restrict = this._restrict;
            clone._einzigartig = this._einzigartig;
            clone._verwendung = this._verwendung;
            clone._ignoreEbWert = this._ignoreEbWert;

            foreach (KontenzuordnungKonto konto in KontenListe)
            {
                // The accounts go into the clone's own lazily created list, so any change event
                // raised while adding fires on the clone and not on this instance.
                clone.KontenListe.Add(konto.Clone() as KontenzuordnungKonto);
            }

            return clone;
        }

        public bool Equals(Kontenzuordnung other)
        {
            if (other == null) return false;
            // Null compares unequal. Only the account list, share, precision, rounding mode and
            // balance kind are compared; Beschraenkung, Einzigartig, Verwendung and IgnoreEbWert
            // are not.
            if (!KontenListe.Equals(other.KontenListe)) return false;
            if (_anteil != other._anteil) return false;
            if (_nachkomma != other._nachkomma) return false;
            if (_runden != other._runden) return false;
            if (_saldo != other._saldo) return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            // An argument of another type becomes null through the as-cast and therefore compares
            // unequal.
            return this.Equals(obj as Kontenzuordnung);
        }

        /// <summary>
        /// The hash code is built from the compared settings, so equal instances have equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // The account list is not hashed, so instances with the same settings but
                // different accounts share a hash code. This is still consistent with Equals.
                hash = hash * 31 + _anteil.GetHashCode();
                hash = hash * 31 + _nachkomma.GetHashCode();
                hash = hash * 31 + _runden.GetHashCode();
                hash = hash * 31 + _saldo.GetHashCode();
                return hash;
            }
        }
        #endregion

        #region Datendefinition

        private RundenArtEnum _runden;
        private Int16 _nachkomma;
        private KontenzuordnungSaldoEnum _saldo;
        private decimal _anteil;
        private KontenzuordnungRestrictionEnum _restrict;
        private KontenzuordnungUniqueEnum _einzigartig;
        private Int16 _verwendung;
        private bool _ignoreEbWert;

        /// <summary>
        /// Stays null until KontenListe is read for the first time.
        /// </summary>
        private KontenzuordnungKonten _ktnList;
        
        #endregion
    }

    #endregion
}
