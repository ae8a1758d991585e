/*
 * Exposes the report parameters of a text block (balance sheet, BWA, business comparison, asset
 * schedule) to a property grid. Each override adds category, order and description attributes over
 * the base class values. The selection fields depend on one another: a new account-finding key
 * empties the account definition and, for keys that carry no extra account values, the account
 * value too. The client number and client range clear each other the same way as in the BWA block.
 * The generic number slot ParaZahl1 is shown as the enum property Kontobezeichnung, and two block
 * types get their own table definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VallaliaKorrespondenz.Bausteine;
using System.ComponentModel;
using Vallalia.Beratung.Design;
using Vallalia.ComponentModel;
using Vallalia.Beratung.Tabellarisch;

namespace Vallalia.Beratung.Editable
{
    /// <summary>
    /// Nootze Bilanz, BWA, Betriebsvergleich, Anlage Verm. Lib
    /// </summary>
    [TypeConverter(typeof(BausteinEditableConverter))]
    internal class BausteinEditableBericht : BausteinEditableBase
    {
        /// <summary>
        /// Hands the block text and vallaliaLw to the base class unchanged.
        /// </summary>
        public BausteinEditableBericht(Bausteintext kuerzel, string vallaliaLw)
            : base(kuerzel, vallaliaLw)
        { }

        #region Zeitraum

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

        /// <summary>
        /// PropertyOrder 10 and 11 place the monthly-or-cumulative switch and sign reversal ahead
        /// of format (12) and account value (13).
        /// </summary>
        [Description("Ob nur der Monatswert geliefert werden soll oder kumuliert.")]
        [PropertyOrder(10)]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaMonatswert
        {
            get { return base.ParaMonatswert; }
            set { base.ParaMonatswert = value; }
        }

        [PropertyOrder(11)]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaVorzeichendrehen
        {
            get { return base.ParaVorzeichendrehen; }
            set { base.ParaVorzeichendrehen = value; }
        }
        #endregion

        #region Fromatierung

        [PropertyOrder(12)]
        [Editor(typeof(FormatEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [FormatEditor.FormatAttribute(FormatEditor.FormatTyp.Decimal)]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaFormat
        {
            get
            {
                return base.ParaFormat;
            }
            set
            {
                base.ParaFormat = value;
            }
        }
        #endregion Fromatierung

        /// <summary>
        /// ParaKontenwert can be cleared as a side effect of the ParaKontenFindung setter, so a
        /// value typed here may be lost when the finding key changes afterwards.
        /// </summary>
        [PropertyOrder(13)]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaKontenwert
        {
            get
            {
                return base.ParaKontenwert;
            }
            set
            {
                base.ParaKontenwert = value;
            }
        }

        #region Auswahl

        /// <summary>
        /// The "use standard balance sheet" and "no line breaks" switches are stored in the generic
        /// ParaBoolean1 and ParaBoolean2 slots.
        /// </summary>
        [Category("Auswahl")]
        [DisplayName("Std. Bilanz verwenden")]
        [Description("Ob für Bilanzgliederungswerte die Std. Bilanzgliederung des Mandanten hergenommen werden soll.")]
        [PropertyOrder(14)]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaBoolean1
        {
            get { return base.ParaBoolean1; }
            set { base.ParaBoolean1 = value; }
        }


        [Category("Auswahl")]
        [DisplayName("ohne Zeilenumbrüche")]
        [Description("Bezeichnung ohne Zeilenumbrüche darstellen.")]
        [PropertyOrder(15)]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaBoolean2
        {
            get { return base.ParaBoolean2; }
            set { base.ParaBoolean2 = value; }
        }


        /// <summary>
        /// The attribute limits the finding key to the empty key, account type, account range and
        /// balance-sheet position range.
        /// </summary>
        [Category("Auswahl")]
        [PropertyOrder(16)]
        [KontenFindungConverter.KontenFindung(KontenFindungTypes.Empty |
            KontenFindungTypes.Kontenart | KontenFindungTypes.Kontenbereich |
            KontenFindungTypes.BilanzPositionsbereich)]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaKontenFindung
        {
            get
            {
                return base.ParaKontenFindung;
            }
            // The comparison goes through the getter, so assigning the current key is a no-op and
            // keeps the definition and account value. The base value is written before the check,
            // so KeineExtraKontenwerte tests the new key. Example: switching from account range to
            // BilanzPositionsbereich clears both the definition and the account value; switching
            // to Kontenart clears only the definition.
            set
            {
                if (this.ParaKontenFindung != value)
                {
                    base.ParaKontenFindung = value;
                    this.ParaKontenDefinition = string.Empty;
                    if (this.KeineExtraKontenwerte())
                        this.ParaKontenwert = string.Empty;
                }
            }
        }

        [Category("Auswahl")]
        [PropertyOrder(17)]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaKontenDefinition
        {
            get
            {
                return base.ParaKontenDefinition;
            }
            set
            {
                base.ParaKontenDefinition = value;
            }
        }
        #endregion Auswahl

        #region Extern
        [Category("Extern")]
        [PropertyOrder(18)]
        [RefreshProperties(RefreshProperties.All)]
        public override decimal ParaMandant
        {
            get { return base.ParaMandant; }
            // Non-zero client number empties the client range. The nested setter then writes an
            // empty range, which triggers nothing further. Zero leaves the range unchanged.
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
        [PropertyOrder(19)]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaMandantenbereich
        {
            get { return base.ParaMandantenbereich; }
            // A non-empty client range resets the client number to zero. That call clears nothing,
            // so the calls stop.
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

        /// <summary>
        /// Typed view over the generic ParaZahl1 slot. Nothing is stored here, so the value changes
        /// whenever ParaZahl1 changes.
        /// </summary>
        [Category("Parameter")]
        [PropertyOrder(20)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        [DisplayName("Bezeichnung")]
        [Description("Definiert welche Bezeichnung in der Bezeichnungsspalte angezeigt werden soll.")]
        public KontoBezeichnungen Kontobezeichnung
        {
            get
            {
                // The decimal is truncated to int before the enum cast, so 2.7 reads as 2. A value
                // outside the int range throws OverflowException. An int that matches no enum
                // member is returned without error.
                return (KontoBezeichnungen)(int)ParaZahl1;
            }
            set
            {
                ParaZahl1 = (decimal)(int)value;
            }
        }

        /// <summary>
        /// Takes the base visibility list and, only if ParaZahl1 is in it, swaps it for
        /// Kontobezeichnung. This shows the number slot as an enum picker and avoids listing the
        /// same stored value twice. The new name is appended at the end of the list.
        /// </summary>
        public override List<string> VisibleProperties()
        {
            List<string> properties = base.VisibleProperties();
            if (properties.Contains("ParaZahl1"))
            {
                properties.Remove("ParaZahl1");
                properties.Add("Kontobezeichnung");
            }
            return properties;
        }

        /// <summary>
        /// True for an empty or null finding key or for the balance-sheet position range key. These
        /// are the cases in which the ParaKontenFindung setter also clears ParaKontenwert.
        /// </summary>
        private bool KeineExtraKontenwerte()
        {
            return string.IsNullOrEmpty(this.ParaKontenFindung) ||
                        string.Equals(this.ParaKontenFindung, KontenFindung.BilanzPositionsbereich.Erkennung);
        }

        #region Tabellarisch
        /// <summary>
        /// Account tables get TabelleBase, asset-change tables get TabelleBerVeraendAnlag, and
        /// every other block type falls back to the base class definition.
        /// </summary>
        protected internal override TabellenDefinition GetTabellenDefinition()
        {
            if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.BerKtoTabelle)
                return new TabelleBase(this);
            else if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.BerVeraendAnlag)
                return new TabelleBerVeraendAnlag(this);
            else
                return base.GetTabellenDefinition();
        }
        #endregion Tabellarisch

    }
}
