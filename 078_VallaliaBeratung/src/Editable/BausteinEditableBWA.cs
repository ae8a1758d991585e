/*
 * Exposes the BWA parameters of a text block to a property grid. It assigns categories, display
 * names and display order, and marks every property to refresh the grid after a change. Most
 * overrides pass straight through to the base class and only add grid attributes. The client
 * fields clear each other: setting ParaMandant to a non-zero value empties ParaMandantenbereich,
 * and setting a non-empty ParaMandantenbereich resets ParaMandant to zero. The account-finding key
 * is hidden from the grid and pinned to the BWA text-id detection value.
 */
using System;
using System.Linq;
using VallaliaKorrespondenz.Bausteine;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.Beratung.Design;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung.Editable
{
    /// <summary>
    /// Noetze BWA, BetriebsvergleichBWA
    /// </summary>
    [TypeConverter(typeof(BausteinEditableConverter))]
    internal class BausteinEditableBWA : BausteinEditableBase
    {
        /// <summary>
        /// Passes the block text and vallaliaLw unchanged to the base class; this class adds no
        /// state of its own.
        /// </summary>
        public BausteinEditableBWA(Bausteintext kuerzel, string vallaliaLw)
            : base(kuerzel, vallaliaLw)
        { }

        #region Zeitraum
        /// <summary>
        /// The period overrides exist only to put year, month and fixed month under "Zeitraum".
        /// RefreshProperties.All makes the grid re-query all properties after an edit.
        /// </summary>
        [Category("Zeitraum")]
        [RefreshProperties(RefreshProperties.All)]
        public override decimal ParaJahr
        {
            get { return base.ParaJahr; }
            set { base.ParaJahr = value; }
        }

        [Category("Zeitraum")]
        [RefreshProperties(RefreshProperties.All)]
        public override decimal ParaMonat
        {
            get { return base.ParaMonat; }
            set { base.ParaMonat = value; }
        }

        [Category("Zeitraum")]
        [RefreshProperties(RefreshProperties.All)]
        public override decimal ParaMonatFest
        {
            get { return base.ParaMonatFest; }
            set { base.ParaMonatFest = value; }
        }
        #endregion Zeitraum

        /// <summary>
        /// PropertyOrder 11 to 14 puts sign reversal, format, selection and the standard-BWA flag
        /// in that sequence; the extern client fields follow at 20 and 21.
        /// </summary>
        [PropertyOrder(11)]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaVorzeichendrehen
        {
            get { return base.ParaVorzeichendrehen; }
            set { base.ParaVorzeichendrehen = value; }
        }

        #region Fromatierung

        /// <summary>
        /// The format string is edited through FormatEditor in its decimal mode, so the editor
        /// offers number formats.
        /// </summary>
        [PropertyOrder(12)]
        [Editor(typeof(FormatEditor), typeof(UITypeEditor))]
        [FormatEditor.FormatAttribute(FormatEditor.FormatTyp.Decimal)]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaFormat
        {
            get { return base.ParaFormat; }
            set { base.ParaFormat = value; }
        }
        #endregion Fromatierung

        #region Auswahl
        [Category("Auswahl")]
        [DisplayName("Auswahl")]
        [PropertyOrder(13)]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaKontenDefinition
        {
            get { return base.ParaKontenDefinition; }
            set { base.ParaKontenDefinition = value; }
        }
        #endregion Auswahl

        /// <summary>
        /// The "use standard client BWA" switch is kept in the generic ParaBoolean1 slot of the
        /// base class.
        /// </summary>
        [Category("Auswahl")]
        [DisplayName("Std. Mandanten BWA verwenden")]
        [PropertyOrder(14)]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaBoolean1
        {
            get { return base.ParaBoolean1; }
            set { base.ParaBoolean1 = value; }
        }

        #region Extern
        [Category("Extern")]
        [PropertyOrder(20)]
        [RefreshProperties(RefreshProperties.All)]
        public override decimal ParaMandant
        {
            get { return base.ParaMandant; }
            // Acts only on a real change. A non-zero client number clears the client range through
            // the overriding setter. Example: range "1-10", set 5: the base gets 5, the range
            // becomes empty, and because the empty value adds nothing, the calls stop. Setting 0
            // leaves the range as it is.
            set
            {
                if (base.ParaMandant != value)
                {
                    base.ParaMandant = value;
                    if (value != decimal.Zero)
                        this.ParaMandantenbereich = string.Empty;
                }
            }
        }

        [Category("Extern")]
        [PropertyOrder(21)]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaMandantenbereich
        {
            get { return base.ParaMandantenbereich; }
            // Mirror of ParaMandant. A non-empty range resets the client number to zero. That call
            // writes 0 and, since 0 clears nothing, does not come back here. Setting null or an
            // empty string leaves the number untouched.
            set
            {
                if (base.ParaMandantenbereich != value)
                {
                    base.ParaMandantenbereich = value;
                    if (!string.IsNullOrEmpty(value))
                        this.ParaMandant = decimal.Zero;
                }
            }
        }
        #endregion Extern

        #region Nicht browsable

        /// <summary>
        /// Hidden from the grid. The getter always returns the BWA text-id detection value, and the
        /// empty setter discards any assignment, so base-class state cannot change the result.
        /// </summary>
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaKontenFindung
        {
            get
            {
                return KontenFindung.BWATextIdBereich.Erkennung;
            }
            set
            {
            }
        }

        #endregion
    }
}
