/*
 * Exposes client blocks to a property grid, covering master data, bank details and communication.
 * The generic number slots are shown as typed enums: ParaZahl1 as country value, ParaZahl2 as
 * bank-detail value, ParaZahl3 as communication value. The three Boolean slots get client-specific
 * names. VisibleProperties picks the fields by block type and falls back to the base list for all
 * other types.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Beratung.Design;

namespace Vallalia.Beratung.Editable
{
    /// <summary>
    /// Noetze: Mandant, Mandant_BankV, Mandant_Kommunikation
    /// </summary>
    [TypeConverter(typeof(BausteinEditableConverter))]
    internal class BausteinEditableMandant : BausteinEditableBase
    {
        /// <summary>
        /// Hands the block text and vallaliaLw to the base class unchanged.
        /// </summary>
        public BausteinEditableMandant(Bausteintext kuerzel, string vallaliaLw)
            : base(kuerzel, vallaliaLw)
        { }

        #region Parameter
        /// <summary>
        /// The three "Wert" properties share one display name but use separate slots. Each block
        /// type shows at most one of them, so the grid does not show duplicate labels.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Wert")]
        [Description("Was vom Land geliefert werden soll.")]
        [RefreshProperties(RefreshProperties.All)]
        public LandWerte LandWert
        {
            get
            {
                // The decimal is truncated to int before the enum cast. The setter writes the
                // enum's integer back as a decimal, so the round trip is lossless for enum values.
                return (LandWerte)(int)ParaZahl1;
            }
            set
            {
                ParaZahl1 = (decimal)(int)value;
            }
        }

        [Category("Parameter")]
        [DisplayName("Wert")]
        [Description("Was von der Bankverbindung geliefert werden soll.")]
        [RefreshProperties(RefreshProperties.All)]
        public BankverbindungsWerte BvWert
        {
            get
            {
                return (BankverbindungsWerte)(int)ParaZahl2;
            }
            set
            {
                ParaZahl2 = (decimal)(int)value;
            }
        }

        [Category("Parameter")]
        [DisplayName("Wert")]
        [Description("Welches Kommunikationsmedium geliefert werden soll.")]
        [RefreshProperties(RefreshProperties.All)]
        public KommunikationsWerte KommunikationWert
        {
            get
            {
                return (KommunikationsWerte)(int)ParaZahl3;
            }
            set
            {
                ParaZahl3 = (decimal)(int)value;
            }
        }

        /// <summary>
        /// For the communication block, true returns the remark and false returns the number or
        /// address. VisibleProperties adds this switch only for that block type.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Bemerkung zurückgeben")]
        [Description("Ja - liefert die Bemerkung, Nein - Liefert die Nummer/Adresse")]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaBoolean1
        {
            get { return base.ParaBoolean1; }
            set { base.ParaBoolean1 = value; }
        }

        /// <summary>
        /// The second-name and extended-name switches use ParaBoolean2 and ParaBoolean3.
        /// VisibleProperties here never adds them, so whether they appear depends on the base list
        /// for the fallback types.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category("Parameter")]
        [DisplayName("Vorname2/Name2")]
        [Description("Vorname2/Name2 ausgeben.")]
        public override bool ParaBoolean2
        {
            get { return base.ParaBoolean2; }
            set { base.ParaBoolean2 = value; }
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Parameter")]
        [DisplayName("Erweiterte Bezeichnung")]
        [Description("Ob die erweiterte Mandantenbezeichnung ausgegeben werden soll.")]
        public override bool ParaBoolean3
        {
            get { return base.ParaBoolean3; }
            set { base.ParaBoolean3 = value; }
        }
        #endregion Parameter

        /// <summary>
        /// Country blocks add the client range and LandWert. Bank-detail blocks add BvWert.
        /// Communication blocks add KommunikationWert and the remark switch. Each list starts from
        /// GetAllgemeinProperties, while other types get the base class list unchanged.
        /// </summary>
        public override List<string> VisibleProperties()
        {
            if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.MandantLand)
            {
                List<string> properties = GetAllgemeinProperties();
                properties.Add("ParaMandantenbereich");
                properties.Add("LandWert");
                return properties;
            }
            else if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.MandantBankverbindung)
            {
                List<string> properties = GetAllgemeinProperties();
                properties.Add("BvWert");
                return properties;
            }
            else if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.MandantKommunikationsverbindung)
            {
                List<string> properties = GetAllgemeinProperties();
                properties.Add("KommunikationWert");
                properties.Add("ParaBoolean1");
                return properties;
            }
            else
                return base.VisibleProperties();
        }
    }
}
