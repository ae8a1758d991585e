/*
 * Holds seven optional decimal amounts of a capital account's development and derives the closing
 * balance, Endbestand, from them. Each amount lives in a plain decimal field paired with one bit
 * in a byte flag set. Reads go through GetFieldValue and writes through SetFieldValue, so an
 * amount whose bit is cleared reads as null. Each property setter calls CheckEditable, ignores an
 * unchanged value, records the change in UserChanges and announces both itself and Endbestand.
 * GetValue and SetValue map a KKEEntwicklungsarten member onto these properties, and Addition,
 * Subtraction and MathAddSub combine whole objects field by field through the same setters.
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
    public sealed class KKEWertEigenkapital : KKEWertKapitalBase
    {
        #region Felder für die Entwicklung der Kapitalkonten

        /// <summary>
        /// One bit per amount marks whether it currently has a value. Seven bits are in use (1 to
        /// 64), so the byte-sized enum leaves only bit 128 free for another field.
        /// </summary>
        [Flags]
        [Serializable]
        private enum KKEEigenBooleanProperties : byte { None = 0, IsDefinedAnfangsbestand = 1, IsDefinedEinlagen = 2, IsDefinedEntnahmen = 4, IsDefinedKapitalAenderungUebertragungPara6bEStGRuecklage = 8, IsDefinedErgebnisanteil = 16, IsDefinedUmbuchungenAufAndereKapitalkonten = 32, IsDefinedAndereKapitalkontenanpassungen = 64 };

        /// <summary>
        /// Starts as None, so right after construction every amount reads as null. [Serializable]
        /// serializes fields, so this byte travels with the decimal fields and keeps null apart
        /// from 0 after a round trip.
        /// </summary>
        private KKEEigenBooleanProperties booleanProperty = 0;

        /// <summary>
        /// Backing field for Anfangsbestand. Its content only counts while IsDefinedAnfangsbestand
        /// is set in booleanProperty, and after a reset to null it holds 0. The same pairing holds
        /// for the six fields below with their own bits.
        /// </summary>
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal anfangsbestand = 0;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal einlagen = 0;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal entnahmen = 0;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal kapitalAenderungUebertragungPara6bEStGRuecklage = 0;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal ergebnisanteil = 0;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal umbuchungenAufAndereKapitalkonten = 0;

        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        private Decimal andereKapitalkontenanpassungen = 0;

        #endregion Felder für die Entwicklung der Kapitalkonten

        /// <summary>
        /// Only hands container and account type to the base. No amount is set, so HasValues is
        /// false and Endbestand is null until a setter runs.
        /// </summary>
        internal KKEWertEigenkapital(KKEWertContainer container, KKEKontenarten kontenart)
            : base(container, kontenart)
        {
        }


        /// <summary>
        /// Gibt den Endbestand als Ergebnis aus allen Kapitalentwicklungen des KKE aus
        /// </summary>
        public override Decimal? Endbestand
        {
            // Sums every defined amount, subtracting Entnahmen and adding the other six; undefined
            // amounts are skipped rather than counted as 0. Example: Anfangsbestand 1000, Einlagen
            // 200, Entnahmen 50 and the rest null give 1000 + 200 - 50 = 1150.
            get
            {
                // Stays null until the first defined amount is found, so an object without amounts
                // reports null instead of 0. GetValueOrDefault turns this initial null into 0 for
                // the first addition.
                Decimal? result = null;

                //Anfangsbestand
                if (this.Anfangsbestand.HasValue)
                    result = (result.GetValueOrDefault() + this.Anfangsbestand.Value);

                //Einlagen
                if (this.Einlagen.HasValue)
                    result = (result.GetValueOrDefault() + this.Einlagen.Value);

                //Entnahmen
                if (this.Entnahmen.HasValue)
                    result = (result.GetValueOrDefault() - this.Entnahmen.Value);

                //KapitalAenderungUebertragungPara6bEStGRuecklage
                if (this.KapitalAenderungUebertragungPara6bEStGRuecklage.HasValue)
                    result = (result.GetValueOrDefault() + this.KapitalAenderungUebertragungPara6bEStGRuecklage.Value);

                //Ergebnisanteil
                if (this.Ergebnisanteil.HasValue)
                    result = (result.GetValueOrDefault() + this.Ergebnisanteil.Value);
                
                //UmbuchungenAufAndereKapitalkonten
                if (this.UmbuchungenAufAndereKapitalkonten.HasValue)
                    result = (result.GetValueOrDefault() + this.UmbuchungenAufAndereKapitalkonten.Value);

                //AndereKapitalkontenanpassungen
                if (this.AndereKapitalkontenanpassungen.HasValue)
                    result = (result.GetValueOrDefault() + this.AndereKapitalkontenanpassungen.Value);                

                return result;
            }
        }

        /// <summary>
        /// Gibt den Anfangsbestand zurück oder legt diesen fest (Entwicklung 10)
        /// </summary>
        public Decimal? Anfangsbestand
        {
            get { return this.GetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedAnfangsbestand, this.anfangsbestand); }
            set
            {
                // Runs before the comparison, so the base class's editability check applies even
                // when the new value equals the old one.
                this.CheckEditable();
                // Nullable comparison. Null against null, or 5 against 5, counts as unchanged, so
                // nothing is stored, UserChanges is not touched and no notification is raised.
                // Null against 0 counts as a change.
                if (this.Anfangsbestand != value)
                {
                    // Sets or clears IsDefinedAnfangsbestand and writes the field through ref, so
                    // flag and value change together.
                    this.SetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedAnfangsbestand, ref this.anfangsbestand, value);
                    // ORs the Anfangsbestand bit into UserChanges. Nothing in this class clears it
                    // again, so it stays set even if the old value is later restored.
                    this.UserChanges |= KKEEntwicklungsarten.Anfangsbestand;
                    this.OnPropertyChanged("Anfangsbestand");
                    // Endbestand has no backing field and is computed from the amounts, so it has
                    // to be announced with every change of one of them.
                    this.OnPropertyChanged("Endbestand");
                }
            }
        }

        /// <summary>
        /// Gibt die Einlagen zurück oder legt diese fest (Entwicklung 20)
        /// </summary>
        public Decimal? Einlagen
        {
            get { return this.GetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedEinlagen, this.einlagen); }
            set
            {
                this.CheckEditable();
                if (this.Einlagen != value)
                {
                    this.SetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedEinlagen, ref this.einlagen, value);
                    // Einlagen record their change under EinlagenErhoehung, the same member the
                    // Fremdkapital class uses for its Erhoehung.
                    this.UserChanges |= KKEEntwicklungsarten.EinlagenErhoehung;
                    this.OnPropertyChanged("Einlagen");
                    this.OnPropertyChanged("Endbestand");
                }
            }
        }

        /// <summary>
        /// Gibt die Entnahmen zurück oder legt diese fest (Weiche 30)
        /// </summary>
        public Decimal? Entnahmen
        {
            get { return this.GetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedEntnahmen, this.entnahmen); }
            set
            {
                this.CheckEditable();
                if (this.Entnahmen != value)
                {
                    this.SetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedEntnahmen, ref this.entnahmen, value);
                    // Recorded under EntnahmenVerminderung. Entnahmen is the only amount that
                    // Endbestand subtracts.
                    this.UserChanges |= KKEEntwicklungsarten.EntnahmenVerminderung;
                    this.OnPropertyChanged("Entnahmen");
                    this.OnPropertyChanged("Endbestand");
                }
            }
        }

        /// <summary>
        /// Gibt die KapitalAenderungUebertragungPara6bEStGRuecklage zurück oder legt diese fest (Weiche 40)
        /// </summary>
        public Decimal? KapitalAenderungUebertragungPara6bEStGRuecklage
        {
            get { return this.GetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedKapitalAenderungUebertragungPara6bEStGRuecklage, this.kapitalAenderungUebertragungPara6bEStGRuecklage); }
            set
            {
                this.CheckEditable();
                if (this.KapitalAenderungUebertragungPara6bEStGRuecklage != value)
                {
                    this.SetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedKapitalAenderungUebertragungPara6bEStGRuecklage, ref this.kapitalAenderungUebertragungPara6bEStGRuecklage, value);
                    this.UserChanges |= KKEEntwicklungsarten.KapitalAenderungUebertragungPara6bEStGRuecklage;
                    this.OnPropertyChanged("KapitalAenderungUebertragungPara6bEStGRuecklage");
                    this.OnPropertyChanged("Endbestand");
                }
            }
        }

        /// <summary>
        /// Gibt den Ergebnisanteil zurück oder legt diesen fest (Weiche 91)
        /// </summary>
        public Decimal? Ergebnisanteil
        {
            get { return this.GetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedErgebnisanteil, this.ergebnisanteil); }
            set
            {
                this.CheckEditable();
                if (this.Ergebnisanteil != value)
                {
                    this.SetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedErgebnisanteil, ref this.ergebnisanteil, value);
                    this.UserChanges |= KKEEntwicklungsarten.Ergebnisanteil;
                    this.OnPropertyChanged("Ergebnisanteil");
                    this.OnPropertyChanged("Endbestand");
                }
            }
        }

        /// <summary>
        /// Gibt die UmbuchungenAufAndereKapitalkonten zurück oder legt diese fest (Entwicklung 92)
        /// </summary>
        public Decimal? UmbuchungenAufAndereKapitalkonten
        {
            get { return this.GetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedUmbuchungenAufAndereKapitalkonten, this.umbuchungenAufAndereKapitalkonten); }
            set
            {
                this.CheckEditable();
                if (this.UmbuchungenAufAndereKapitalkonten != value)
                {
                    this.SetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedUmbuchungenAufAndereKapitalkonten, ref this.umbuchungenAufAndereKapitalkonten, value);
                    this.UserChanges |= KKEEntwicklungsarten.UmbuchungenAufAndereKapitalkonten;
                    this.OnPropertyChanged("UmbuchungenAufAndereKapitalkonten");
                    this.OnPropertyChanged("Endbestand");
                }
            }
        }

        /// <summary>
        /// Gibt die AndereKapitalkontenanpassungen zurück oder legt diese fest (Entwicklung 90)
        /// </summary>
        public Decimal? AndereKapitalkontenanpassungen
        {
            get { return this.GetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedAndereKapitalkontenanpassungen, this.andereKapitalkontenanpassungen); }
            set
            {
                this.CheckEditable();
                if (this.AndereKapitalkontenanpassungen != value)
                {
                    this.SetFieldValue(KKEWertEigenkapital.KKEEigenBooleanProperties.IsDefinedAndereKapitalkontenanpassungen, ref this.andereKapitalkontenanpassungen, value);
                    this.UserChanges |= KKEEntwicklungsarten.AndereKapitalkontenanpassungen;
                    this.OnPropertyChanged("AndereKapitalkontenanpassungen");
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
            // Maps each of the seven development kinds to its property. The result is true for
            // every known kind even when the out value is null, so callers must check HasValue
            // separately from the return value.
            switch (art)
            {
                case KKEEntwicklungsarten.Anfangsbestand:
                    value = this.Anfangsbestand;
                    return true;

                case KKEEntwicklungsarten.EinlagenErhoehung:
                    value = this.Einlagen;
                    return true;

                case KKEEntwicklungsarten.EntnahmenVerminderung:
                    value = this.Entnahmen;
                    return true;

                case KKEEntwicklungsarten.KapitalAenderungUebertragungPara6bEStGRuecklage:
                    value = this.KapitalAenderungUebertragungPara6bEStGRuecklage;
                    return true;

                case KKEEntwicklungsarten.Ergebnisanteil:
                    value = this.Ergebnisanteil;
                    return true;

                case KKEEntwicklungsarten.UmbuchungenAufAndereKapitalkonten:
                    value = this.UmbuchungenAufAndereKapitalkonten;
                    return true;

                case KKEEntwicklungsarten.AndereKapitalkontenanpassungen:
                    value = this.AndereKapitalkontenanpassungen;
                    return true;

                // A kind not kept by this class yields null, and false tells the caller the kind
                // is unknown here.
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
            // Assigns through the public properties, so each case runs CheckEditable, the
            // unchanged-value test, the UserChanges update and the notifications exactly as a
            // direct assignment would.
            switch (art)
            {
                case KKEEntwicklungsarten.Anfangsbestand:
                    this.Anfangsbestand = value;
                    return true;

                case KKEEntwicklungsarten.EinlagenErhoehung:
                    this.Einlagen = value;
                    return true;

                case KKEEntwicklungsarten.EntnahmenVerminderung:
                    this.Entnahmen = value;
                    return true;

                case KKEEntwicklungsarten.KapitalAenderungUebertragungPara6bEStGRuecklage:
                    this.KapitalAenderungUebertragungPara6bEStGRuecklage = value;
                    return true;

                case KKEEntwicklungsarten.Ergebnisanteil:
                    this.Ergebnisanteil = value;
                    return true;

                case KKEEntwicklungsarten.UmbuchungenAufAndereKapitalkonten:
                    this.UmbuchungenAufAndereKapitalkonten = value;
                    return true;

                case KKEEntwicklungsarten.AndereKapitalkontenanpassungen:
                    this.AndereKapitalkontenanpassungen = value;
                    return true;

                // Kinds without a property here change nothing and are reported with false.
                default:
                    return false;
            }
        }

        /// <summary>
        /// wird auf wahr gesetzt, falls irgendein Wert belegt ist
        /// </summary>
        public Boolean HasValues()
        {
            // Walks every member of KKEEntwicklungsarten and relies on GetValue to drop those it
            // does not know. The first defined amount ends the loop with true.
            foreach (KKEEntwicklungsarten entwArt in Enum.GetValues(typeof(KKEEntwicklungsarten)))
            {
                Decimal? wert;
                // A false result means the member has no property in this class and is skipped.
                if (this.GetValue(entwArt, out wert))
                {
                    if (wert.HasValue)
                        return true;
                }
            }
            // Reached only when none of the seven amounts is defined. An amount equal to 0 still
            // counts as a value.
            return false;
        }

        /// <summary>
        /// Addition mehrerer Werte auf das vorhandene Objekt, vorhandene Eigenschaftswerte werden ggf. überschrieben
        /// </summary>
        internal void Addition(IEnumerable<KKEWertEigenkapital> values)
        {
            // Checked before anything is reset, so a null list leaves the object untouched.
            if (values == null)
                throw new ArgumentNullException("values");
            //vorhandene Werte löschen
            Boolean tempRaisePropertyChangedEvent = this.RaisePropertyChangedEvent;
            // The flag is cleared for the whole batch of resets and accumulations and put back to
            // its saved value afterwards. The one notification at the end is raised only if the
            // saved value was true.
            this.RaisePropertyChangedEvent = false;
            // Clears all seven amounts first, so the result is the sum of the inputs alone, not
            // old values plus inputs. Example: existing Einlagen 500 and inputs with Einlagen 100
            // and 50 give 150, not 650. Each reset goes through its setter, so CheckEditable runs
            // and every amount that had a value is marked in UserChanges.
            this.Anfangsbestand = null;
            this.Einlagen = null;
            this.Entnahmen = null;
            this.Ergebnisanteil = null;
            this.KapitalAenderungUebertragungPara6bEStGRuecklage = null;
            this.UmbuchungenAufAndereKapitalkonten = null;
            this.AndereKapitalkontenanpassungen = null;
            //neue Werte kumulieren
            this.MathAddSub(values, false);
            // MathAddSub saved and restored the flag while it was false, so it raised no
            // notification of its own. The single empty-name notification here is the usual way to
            // say that all properties may have changed, and it covers the whole operation.
            this.RaisePropertyChangedEvent = tempRaisePropertyChangedEvent;
            if (this.RaisePropertyChangedEvent)
                this.OnPropertyChanged(String.Empty);
        }

        /// <summary>
        /// Subtraktion eines Wertes vom vorhandenen Objekt
        /// </summary>
        internal void Subtraction(KKEWertEigenkapital value)
        {
            // Unlike Addition, nothing is reset: the amounts of value are taken off the current
            // ones. The new array is never null, so the null check in MathAddSub does not cover
            // value itself.
            this.MathAddSub(new KKEWertEigenkapital[] { value }, true);
        }

        /// <summary>
        /// Addition mehrerer Werte auf das vorhandene Objekt oder Subtraktion
        /// </summary>
        private void MathAddSub(IEnumerable<KKEWertEigenkapital> values, Boolean subtraction)
        {
            // Guards callers other than Addition, which has already checked the list.
            if (values == null)
                throw new ArgumentNullException("values");

            // Saves the caller's setting. A call nested in Addition, where the flag is already
            // false, therefore stays silent, while a call from Subtraction ends with one
            // notification if the flag was true.
            Boolean tempRaisePropertyChangedEvent = this.RaisePropertyChangedEvent;
            this.RaisePropertyChangedEvent = false;

            // Inputs are folded in order. An input whose amount is null leaves that amount
            // unchanged, so an amount stays null only if it is null here and in every input.
            foreach (KKEWertEigenkapital wert in values)
            {
                // The sign factor is 1 for addition and -1 for subtraction, and a null current
                // amount counts as 0. Example: current Entnahmen 20 minus an input with Entnahmen
                // 30 gives 20 + 30 × -1 = -10. With current Entnahmen null it gives -30.
                if (wert.Anfangsbestand.HasValue)
                    this.Anfangsbestand = (this.Anfangsbestand.GetValueOrDefault() + wert.Anfangsbestand.Value * (Decimal)(subtraction ? -1 : 1));

                if (wert.Einlagen.HasValue)
                    this.Einlagen = (this.Einlagen.GetValueOrDefault() + wert.Einlagen.Value * (Decimal)(subtraction ? -1 : 1));

                if (wert.Entnahmen.HasValue)
                    this.Entnahmen = (this.Entnahmen.GetValueOrDefault() + wert.Entnahmen.Value * (Decimal)(subtraction ? -1 : 1));

                if (wert.Ergebnisanteil.HasValue)
                    this.Ergebnisanteil = (this.Ergebnisanteil.GetValueOrDefault() + wert.Ergebnisanteil.Value * (Decimal)(subtraction ? -1 : 1));

                if (wert.KapitalAenderungUebertragungPara6bEStGRuecklage.HasValue)
                    this.KapitalAenderungUebertragungPara6bEStGRuecklage = (this.KapitalAenderungUebertragungPara6bEStGRuecklage.GetValueOrDefault() + wert.KapitalAenderungUebertragungPara6bEStGRuecklage.Value * (Decimal)(subtraction ? -1 : 1));

                if (wert.UmbuchungenAufAndereKapitalkonten.HasValue)
                    this.UmbuchungenAufAndereKapitalkonten = (this.UmbuchungenAufAndereKapitalkonten.GetValueOrDefault() + wert.UmbuchungenAufAndereKapitalkonten.Value * (Decimal)(subtraction ? -1 : 1));

                if (wert.AndereKapitalkontenanpassungen.HasValue)
                    this.AndereKapitalkontenanpassungen = (this.AndereKapitalkontenanpassungen.GetValueOrDefault() + wert.AndereKapitalkontenanpassungen.Value * (Decimal)(subtraction ? -1 : 1));

            }

            // Restored only on normal exit. An OverflowException from the decimal arithmetic above
            // leaves the amounts updated so far in place and the flag false.
            this.RaisePropertyChangedEvent = tempRaisePropertyChangedEvent;
            if (this.RaisePropertyChangedEvent)
                this.OnPropertyChanged(String.Empty);
        }

        /// <summary>
        /// Gibt den Wert für eine Eigenschaft zurück
        /// </summary>
        private Decimal? GetFieldValue(KKEEigenBooleanProperties fieldFlag, Decimal fieldValue)
        {
            // Every caller passes a single-bit flag, so this tests exactly one amount. An amount
            // with its bit cleared reads as null, which is how an amount that was never entered
            // differs from an entered 0.
            if ((this.booleanProperty & fieldFlag) != 0)
            {
                return fieldValue;
            }
            else return null;
        }

        /// <summary>
        /// Legt den Wert für eine Eigenschaft fest
        /// </summary>
        private void SetFieldValue(KKEEigenBooleanProperties fieldFlag, ref Decimal fieldValue, Decimal? value)
        {
            // Example: setting Einlagen to 0 sets bit 2 and stores 0, so it reads 0. Setting it to
            // null clears bit 2 and also stores 0, so it reads null.
            if (value.HasValue)
            {
                this.booleanProperty |= fieldFlag;
            }
            else
            {
                this.booleanProperty &= ~fieldFlag;
            }
            // The field is written in both branches, so a cleared amount never keeps its old
            // number in the field.
            fieldValue = value.GetValueOrDefault();
        }
    }
}
