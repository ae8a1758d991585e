/*
 * Holds three optional decimal amounts, Anfangsbestand, Erhoehung and Verminderung, and derives
 * Endbestand as opening plus increase minus decrease. It uses the same scheme as
 * KKEWertEigenkapital: a byte flag set marks which fields are defined, and GetFieldValue and
 * SetFieldValue keep flag and field in step. Each setter calls CheckEditable, skips unchanged
 * values, marks UserChanges and announces itself and Endbestand. GetValue and SetValue translate
 * KKEEntwicklungsarten members, reusing EinlagenErhoehung and EntnahmenVerminderung for Erhoehung
 * and Verminderung. Addition, Subtraction and MathAddSub combine objects field by field through
 * the setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.KKE
{
    /// <summary>
    /// Repräsentiert einen KKE,bezogen auf einen Geschäftspartner
    /// </summary>
    [Serializable]
    public sealed class KKEWertFremdkapital : KKEWertKapitalBase
    {
        #region Felder für die Entwicklung der Kapitalkonten

        /// <summary>
        /// Three bits (1, 2, 4) are in use. A cleared bit makes the matching property read null
        /// whatever its field holds.
        /// </summary>
        [Flags]
        [Serializable]
        private enum KKEFremdBooleanProperties : byte { None = 0, IsDefinedAnfangsbestand = 1, IsDefinedErhoehung = 2, IsDefinedVerminderung = 4 };

        /// <summary>
        /// None at start, so all three amounts read null after construction. As a serialized field,
        /// it keeps null apart from 0 across a round trip.
        /// </summary>
        private KKEFremdBooleanProperties booleanProperty = 0;

        /// <summary>
        /// Meaningful only while IsDefinedAnfangsbestand is set. The same holds for erhoehung and
        /// verminderung with their own bits.
        /// </summary>
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal anfangsbestand = 0;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal erhoehung = 0;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal verminderung = 0;

        #endregion Felder für die Entwicklung der Kapitalkonten

        /// <summary>
        /// Passes container and account type to the base only. The object starts with no amounts
        /// and a null Endbestand.
        /// </summary>
        internal KKEWertFremdkapital(KKEWertContainer container, KKEKontenarten kontenart)
            : base(container, kontenart)
        {
        }

        /// <summary>
        /// Gibt den Endbestand als Ergebnis aus allen Kapitalentwicklungen des KKE aus
        /// </summary>
        public override Decimal? Endbestand
        {
            // Undefined amounts are skipped, and the result stays null until one is defined.
            // Example: Anfangsbestand 10000, Erhoehung 2000 and Verminderung 3000 give 9000. With
            // only Verminderung 500 defined, the result is -500.
            get
            {
                Decimal? result = null;

                //Anfangsbestand
                if (this.Anfangsbestand.HasValue)
                    result = (result.GetValueOrDefault() + this.Anfangsbestand.Value);

                //Erhoehung
                if (this.Erhoehung.HasValue)
                    result = (result.GetValueOrDefault() + this.Erhoehung.Value);

                //Verminderung
                if (this.Verminderung.HasValue)
                    result = (result.GetValueOrDefault() - this.Verminderung.Value);                

                return result;
            }
        }

        /// <summary>
        /// Gibt den Anfangsbestand zurück oder legt diesen fest (Entwicklung 10)
        /// </summary>
        public Decimal? Anfangsbestand
        {
            get { return this.GetFieldValue( KKEWertFremdkapital.KKEFremdBooleanProperties.IsDefinedAnfangsbestand, this.anfangsbestand); }
            set
            {
                // Called first, so even an assignment of the current value goes through the base
                // class's editability check.
                this.CheckEditable();
                // Equal nullable values, including null to null, end the setter without storing,
                // flagging or notifying.
                if (this.Anfangsbestand != value)
                {
                    this.SetFieldValue(KKEWertFremdkapital.KKEFremdBooleanProperties.IsDefinedAnfangsbestand, ref this.anfangsbestand, value);
                    // Nothing in this class clears UserChanges, so the Anfangsbestand bit stays
                    // set once any change happened.
                    this.UserChanges |= KKEEntwicklungsarten.Anfangsbestand;
                    this.OnPropertyChanged("Anfangsbestand");
                    this.OnPropertyChanged("Endbestand");
                }
            }
        }

        /// <summary>
        /// Gibt die Erhoehung zurück oder legt diese fest (Weiche 30)
        /// </summary>
        public Decimal? Erhoehung
        {
            get { return this.GetFieldValue(KKEWertFremdkapital.KKEFremdBooleanProperties.IsDefinedErhoehung, this.erhoehung); }
            set
            {
                this.CheckEditable();
                if (this.Erhoehung != value)
                {
                    this.SetFieldValue(KKEWertFremdkapital.KKEFremdBooleanProperties.IsDefinedErhoehung, ref this.erhoehung, value);
                    // Erhoehung shares the EinlagenErhoehung member with Einlagen of the equity
                    // class, so generic code can address both through one kind.
                    this.UserChanges |= KKEEntwicklungsarten.EinlagenErhoehung;
                    this.OnPropertyChanged("Erhoehung");
                    this.OnPropertyChanged("Endbestand");
                }
            }
        }

        /// <summary>
        /// Gibt die Verminderung zurück oder legt diese fest (Weiche 40)
        /// </summary>
        public Decimal? Verminderung
        {
            get { return this.GetFieldValue(KKEWertFremdkapital.KKEFremdBooleanProperties.IsDefinedVerminderung, this.verminderung); }
            set
            {
                this.CheckEditable();
                if (this.Verminderung != value)
                {
                    this.SetFieldValue(KKEWertFremdkapital.KKEFremdBooleanProperties.IsDefinedVerminderung, ref this.verminderung, value);
                    // Recorded under EntnahmenVerminderung. Verminderung is the only amount that
                    // Endbestand subtracts.
                    this.UserChanges |= KKEEntwicklungsarten.EntnahmenVerminderung;
                    this.OnPropertyChanged("Verminderung");
                    this.OnPropertyChanged("Endbestand");
                }
            }
        }        

        /// <summary>
        /// Gibt einen Wert zu einer Kapitalentwicklung zurück
        /// </summary>
        /// <param name="art">Art der Kapitalentwicklung</param>
        /// <param name="value">Wert oder null wenn wert nicht vorhanden</param>
        /// <returns>True wenn die Art der Kapitalentwicklung bekannt ist</returns>
        public override Boolean GetValue(KKEEntwicklungsarten art, out Decimal? value)
        {
            // Only three kinds are known here. True is returned for them even when the out value
            // is null.
            switch (art)
            {
                case KKEEntwicklungsarten.Anfangsbestand:
                    value = this.Anfangsbestand;
                    return true;

                case KKEEntwicklungsarten.EinlagenErhoehung:
                    value = this.Erhoehung;
                    return true;

                case KKEEntwicklungsarten.EntnahmenVerminderung:
                    value = this.Verminderung;
                    return true;
                                
                // Every other kind, including the four extra kinds the equity class keeps, yields
                // null and false.
                default:
                    value = null;
                    return false;
            }
        }

        /// <summary>
        /// Legt einen Wert zu einer Kapitalentwicklung fest
        /// </summary>
        /// <param name="art">Art der Kapitalentwicklung</param>
        /// <param name="value">Wert</param>
        /// <returns>True wenn der Wert festgelegt werden konnte</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Boolean SetValue(KKEEntwicklungsarten art, Decimal? value)
        {
            // Goes through the properties, so the editability check, UserChanges and notifications
            // apply as for a direct assignment.
            switch (art)
            {
                case KKEEntwicklungsarten.Anfangsbestand:
                    this.Anfangsbestand = value;
                    return true;

                case KKEEntwicklungsarten.EinlagenErhoehung:
                    this.Erhoehung = value;
                    return true;

                case KKEEntwicklungsarten.EntnahmenVerminderung:
                    this.Verminderung = value;
                    return true;
                
                // Unknown kinds change nothing and return false.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Addition mehrerer Werte auf das vorhandene Objekt, vorhandene Eigenschaftswerte werden ggf. überschrieben
        /// </summary>
        internal void Addition(IEnumerable<KKEWertFremdkapital> values)
        {
            // A null list is rejected before any amount is reset.
            if (values == null)
                throw new ArgumentNullException("values");
            //vorhandene Werte löschen
            Boolean tempRaisePropertyChangedEvent = this.RaisePropertyChangedEvent;
            this.RaisePropertyChangedEvent = false;
            // Clears the three amounts through their setters, so the result holds only the sum of
            // the inputs, and amounts that had values are marked in UserChanges. Example: existing
            // Erhoehung 800 and inputs with Erhoehung 300 and 200 give 500.
            this.Anfangsbestand = null;
            this.Erhoehung = null;
            this.Verminderung = null;            
            //neue Werte kumulieren
            this.MathAddSub(values, false);
            // Restores the saved flag. The empty-name notification is raised once, and only if the
            // flag was true before, since MathAddSub ran while it was false.
            this.RaisePropertyChangedEvent = tempRaisePropertyChangedEvent;
            if (this.RaisePropertyChangedEvent)
                this.OnPropertyChanged(String.Empty);
        }

        /// <summary>
        /// Subtraktion eines Wertes vom vorhandenen Objekt
        /// </summary>
        internal void Subtraction(KKEWertFremdkapital value)
        {
            // Subtracts one object's amounts without a reset. The one-element array is never null,
            // so value itself is not null-checked.
            this.MathAddSub(new KKEWertFremdkapital[] { value }, true);
        }

        /// <summary>
        /// Addition mehrerer Werte auf das vorhandene Objekt oder Subtraktion
        /// </summary>
        private void MathAddSub(IEnumerable<KKEWertFremdkapital> values, Boolean subtraction)
        {
            if (values == null)
                throw new ArgumentNullException("values");

            Boolean tempRaisePropertyChangedEvent = this.RaisePropertyChangedEvent;
            this.RaisePropertyChangedEvent = false;

            // A null input amount leaves the current one unchanged, and a null current amount
            // counts as 0.
            foreach (KKEWertFremdkapital wert in values)
            {
                // The sign factor is -1 for subtraction and 1 otherwise. Example: current
                // Verminderung 400 minus an input with Verminderung 150 gives 400 + 150 × -1 =
                // 250.
                if (wert.Anfangsbestand.HasValue)
                    this.Anfangsbestand = (this.Anfangsbestand.GetValueOrDefault() + wert.Anfangsbestand.Value * (Decimal)(subtraction ? -1 : 1));

                if (wert.Erhoehung.HasValue)
                    this.Erhoehung = (this.Erhoehung.GetValueOrDefault() + wert.Erhoehung.Value * (Decimal)(subtraction ? -1 : 1));

                if (wert.Verminderung.HasValue)
                    this.Verminderung = (this.Verminderung.GetValueOrDefault() + wert.Verminderung.Value * (Decimal)(subtraction ? -1 : 1));
            }

            // Restored only on normal exit. An OverflowException from the decimal arithmetic
            // leaves the earlier amounts updated and the flag false.
            this.RaisePropertyChangedEvent = tempRaisePropertyChangedEvent;
            if (this.RaisePropertyChangedEvent)
                this.OnPropertyChanged(String.Empty);
        }

        /// <summary>
        /// Gibt den Wert für eine Eigenschaft zurück
        /// </summary>
        private Decimal? GetFieldValue(KKEFremdBooleanProperties fieldFlag, Decimal fieldValue)
        {
            // Callers pass single-bit flags, so this tests one amount. A cleared bit reads as null
            // although the field then holds 0.
            if ((this.booleanProperty & fieldFlag) != 0)
            {
                return fieldValue;
            }
            else return null;
        }

        /// <summary>
        /// Legt den Wert für eine Eigenschaft fest
        /// </summary>
        private void SetFieldValue(KKEFremdBooleanProperties fieldFlag, ref Decimal fieldValue, Decimal? value)
        {
            // Example: Verminderung = 0 sets bit 4 and reads 0. Verminderung = null clears bit 4,
            // stores 0 and reads null.
            if (value.HasValue)
            {
                this.booleanProperty |= fieldFlag;
            }
            else
            {
                this.booleanProperty &= ~fieldFlag;
            }
            // Written in both branches, so a cleared field always holds 0.
            fieldValue = value.GetValueOrDefault();
        }
    }
}
