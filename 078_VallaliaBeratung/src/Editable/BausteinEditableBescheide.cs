/*
 * Exposes assessment-notice blocks to a property grid. The generic slot ParaZahl1 holds the notice
 * line, chosen through a dedicated editor and converter. ParaZahl2 is shown as the enum property
 * Wert. Visibility depends on the block type: the assessment block keeps the base list. Each
 * assessment-notice type from GetBescheidKuerzel gets the general properties plus Wert, and the
 * line only when no value or the notice value is chosen.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Design;
using Vallalia.Beratung.Design;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Beratung.Tags;

namespace Vallalia.Beratung.Editable
{
    /// <summary>
    /// Noetze BescheidFeststellung, BescheideZeile.
    /// </summary>
    [TypeConverter(typeof(BausteinEditableConverter))]
    internal class BausteinEditableBescheide : BausteinEditableBase, INotifyPropertyChanged
    {
        public BausteinEditableBescheide(Bausteintext kuerzel, string vallaliaLw)
            : base(kuerzel, vallaliaLw)
        { }

        /// <summary>
        /// The notice line is a decimal in ParaZahl1. BescheidZeilenEditor and
        /// BescheidZeilenConverter handle picking and displaying it in the grid.
        /// </summary>
        [Editor(typeof(BescheidZeilenEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(BescheidZeilenConverter))]
        [DisplayName("Zeile")]
        [Description("Bescheidzeile, falls Berechnungs- oder Bescheidwert angefordert wird.")]
        [RefreshProperties(RefreshProperties.All)]
        public override decimal ParaZahl1
        {
            get { return base.ParaZahl1; }
            set
            {
                base.ParaZahl1 = value;
            }
        }

        [DisplayName("Wert")]
        [Category("Parameter")]
        [Description("Angeforderte Wert")]
        [RefreshProperties(RefreshProperties.All)]
        public Bescheidwerte Wert
        {
            // ParaZahl2 is truncated to int before the enum cast. A stored 0 matches no member
            // only if the enum has no member for 0; VisibleProperties tests for 0 separately.
            get { return (Bescheidwerte)(int)ParaZahl2; }
            set { ParaZahl2 = (decimal)(int)value; }
        }

        /// <summary>
        /// "this.Kuerzel" is needed in the loop because the loop variable has the same name as the
        /// property. Types that are neither the assessment block nor in the list for vallaliaLw
        /// fall back to the base list.
        /// </summary>
        public override List<string> VisibleProperties()
        {
            if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.BeschFeststellung)
                return base.VisibleProperties();
            else
            {
                foreach (BausteinKuerzelTyp Kuerzel in BausteinKuerzelTyp.GetBescheidKuerzel(VallaliaLw))
                {
                    if (this.Kuerzel.Objekt.Typ == Kuerzel)
                    {
                        List<string> properties = GetAllgemeinProperties();
                        // Example: Wert = Bescheidwert gives the general properties, ParaZahl1 and
                        // Wert. Any other non-zero value hides the line.
                        if ((int)Wert == 0 || Wert == Bescheidwerte.Bescheidwert)
                            properties.Add("ParaZahl1");
                        properties.Add("Wert");
                        return properties;
                    }
                }
                return base.VisibleProperties();
            }
        }
    }
}
