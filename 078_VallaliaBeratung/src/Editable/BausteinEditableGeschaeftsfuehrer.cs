/*
 * Exposes managing-director blocks to a property grid. The type-description block keeps the base
 * visibility list. Every other type shows the general properties, the runtime switch and at most
 * one extra field chosen by block type: amount format, table, or linked text with its
 * VerknuepfungEditor. Table blocks get TabelleGeschaeftsfuehrer as their table definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VallaliaKorrespondenz.Bausteine;
using System.ComponentModel;
using Vallalia.Beratung.Design;
using System.Drawing.Design;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung.Editable
{
    /// <summary>
    /// Noetze GeschaeftsfuehrerBaustein.
    /// </summary>
    [TypeConverter(typeof(BausteinEditableConverter))]
    internal class BausteinEditableGeschaeftsfuehrer : BausteinEditableBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Hands the block text and vallaliaLw to the base class unchanged.
        /// </summary>
        public BausteinEditableGeschaeftsfuehrer(Bausteintext kuerzel, string vallaliaLw)
            : base(kuerzel, vallaliaLw)
        { }

        /// <summary>
        /// Unlike the tax-office block, switching runtime selection here clears no other field.
        /// </summary>
        [DisplayName("Auwahl zur Laufzeit")]
        [Description("Ob die Zuordnung der Geschäftsführer zur Laufzeit getroffen werden soll.")]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaRuntime
        {
            get { return base.ParaRuntime; }
            set
            {
                base.ParaRuntime = value;
            }
        }

        #region Fromatierung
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

        /// <summary>
        /// The linked text is kept in ParaText1 and edited through VerknuepfungEditor. It is shown
        /// only for the linking block type.
        /// </summary>
        [Editor(typeof(VerknuepfungEditor), typeof(UITypeEditor))]
        [DisplayName("Text")]
        [Description("Definieren Sie den Text mit den verknüpften Geschäftsführer Bausteinen.")]
        [RefreshProperties(RefreshProperties.All)]
        public override string ParaText1
        {
            get { return base.ParaText1; }
            set { base.ParaText1 = value; }
        }

        /// <summary>
        /// Exactly one type-specific field is added: ParaFormat for the amount block, ParaTabelle
        /// for the table block, ParaText1 for the linking block. Other types show only the general
        /// properties and ParaRuntime.
        /// </summary>
        public override List<string> VisibleProperties()
        {
            if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GeschaeftsfuehrerTypenbezeichnung)
                return base.VisibleProperties();
            else
            {
                List<string> properties = GetAllgemeinProperties();
                properties.Add("ParaRuntime");
                if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GeschaeftsfuehrerZeiBerBetrag)
                    properties.Add("ParaFormat");
                else if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GeschaeftsfuehrerTabelle)
                    properties.Add("ParaTabelle");
                else if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GeschaeftsfuehrerVerknuepfung)
                    properties.Add("ParaText1");
                return properties;
            }
        }

        /// <summary>
        /// Only the table block type gets TabelleGeschaeftsfuehrer; all others use the base class
        /// definition.
        /// </summary>
        protected internal override TabellenDefinition GetTabellenDefinition()
        {
            if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.GeschaeftsfuehrerTabelle)
                return new TabelleGeschaeftsfuehrer(this);
            else
                return base.GetTabellenDefinition();
        }
    }
}
