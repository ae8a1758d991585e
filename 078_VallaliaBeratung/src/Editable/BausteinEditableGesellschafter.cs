/*
 * Exposes shareholder blocks to a property grid. The generic slots are reused as typed fields:
 * ParaZahl1 as the country value, ParaZahl2 as the participation value, ParaBoolean1 as the title
 * switch and ParaText1 as the linked text. The type-description block keeps the base visibility
 * list. Every other type shows the general properties, the runtime switch and the fields for its
 * block type. Table blocks get TabelleGesellschafter as their table definition.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Design;
using Vallalia.Beratung.Design;
using Vallalia.Beratung.Tabellarisch;

namespace Vallalia.Beratung.Editable
{
    /// <summary>
    /// Noetze GesellschafterBaustein
    /// </summary>
    [TypeConverter(typeof(BausteinEditableConverter))]
    internal class BausteinEditableGesellschafter : BausteinEditableBase
    {
        /// <summary>
        /// Hands the block text and vallaliaLw to the base class unchanged.
        /// </summary>
        public BausteinEditableGesellschafter(Bausteintext kuerzel, string vallaliaLw)
            : base(kuerzel, vallaliaLw)
        { }

        [Description("Ob die Zuordnung der Gesellschafter zur Laufzeit getroffen werden soll.")]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaRuntime
        {
            get { return base.ParaRuntime; }
            set
            {
                base.ParaRuntime = value;
            }
        }

        #region Parameter
        /// <summary>
        /// LandWert and BeteiligungsWerte both display as "Wert" but sit in different slots.
        /// VisibleProperties adds at most one of them for any block type, so they never appear
        /// together.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Wert")]
        [Description("Was vom Land geliefert werden soll.")]
        [RefreshProperties(RefreshProperties.All)]
        public LandWerte LandWert
        {
            get
            {
                // Truncates ParaZahl1 to int before the enum cast, so 1.9 reads as 1. The setter
                // stores the enum's integer value as a decimal.
                return (LandWerte)(int)ParaZahl1;
            }
            set
            {
                ParaZahl1 = (decimal)(int)value;
            }
        }

        [Category("Parameter")]
        [DisplayName("Wert")]
        [Description("Was vom Beteiligungsschlüssel geliefert werden soll.")]
        [RefreshProperties(RefreshProperties.All)]
        public GesellBeteiligungsWerte BeteiligungsWerte
        {
            get
            {
                // Reads ParaZahl2 with the same truncating cast. It is independent of LandWert.
                return (GesellBeteiligungsWerte)(int)ParaZahl2;
            }
            set
            {
                ParaZahl2 = (decimal)(int)value;
            }
        }

        [Category("Parameter")]
        [DisplayName("Mit Titel")]
        [Description("Bestimmt ob der Titel vorne angehängt werden soll.")]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaBoolean1
        {
            get { return base.ParaBoolean1; }
            set { base.ParaBoolean1 = value; }
        }

        [Editor(typeof(VerknuepfungEditor), typeof(UITypeEditor))]
        [DisplayName("Text")]
        [Description("Definieren Sie den Text mit den verknüpften Gesellschafter Bausteinen.")]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaText1
        {
            get { return base.ParaText1; }
            set { base.ParaText1 = value; }
        }
        #endregion Parameter

        /// <summary>
        /// The else-if chain adds fields for one type at most. The participation-key type is the
        /// only one that gets two: the fixed month and the participation value. Types not named in
        /// the chain show only the general properties and ParaRuntime.
        /// </summary>
        public override List<string> VisibleProperties()
        {
            if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GesellTypenbezeichnung)
                return base.VisibleProperties();
            else
            {
                List<string> properties = GetAllgemeinProperties();
                properties.Add("ParaRuntime");
                if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GesellschafterTabelle)
                    properties.Add("ParaTabelle");
                else if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GesellLand)
                    properties.Add("LandWert");
                else if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GesellschafterVornameName)
                    properties.Add("ParaBoolean1");
                else if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GesellBeteiligungsschluessel)
                {
                    properties.Add("ParaMonatFest");
                    properties.Add("BeteiligungsWerte");
                }
                else if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GesellVerknuepfung)
                    properties.Add("ParaText1");
                return properties;
            }
        }

        /// <summary>
        /// Only the shareholder table type gets TabelleGesellschafter; all others use the base
        /// class definition.
        /// </summary>
        protected internal override TabellenDefinition GetTabellenDefinition()
        {
            if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GesellschafterTabelle)
                return new TabelleGesellschafter(this);
            else
                return base.GetTabellenDefinition();
        }
    }
}
