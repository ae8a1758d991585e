/*
 * Exposes tax-office blocks to a property grid. It keeps three ways of choosing offices mutually
 * exclusive: at runtime, by tax type or by office number. Turning runtime on empties both lists,
 * and a non-empty list turns runtime off and empties the other list. The bank-detail variant also
 * shows ParaZahl1 as the enum FinanzamtBankverbindung. VisibleProperties hides both lists while
 * runtime selection is on.
 */
using System.Collections.Generic;
using VallaliaKorrespondenz.Bausteine;
using System.ComponentModel;
using Vallalia.Beratung.Design;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung.Editable
{
    /// <summary>
    /// Noetze Finanzaemter, FinanzaemterBank.
    /// </summary>
    [TypeConverter(typeof(BausteinEditableConverter))]
    internal class BausteinEditableFinanzaemter : BausteinEditableBase
    {
        /// <summary>
        /// Hands the block text and vallaliaLw to the base class unchanged.
        /// </summary>
        public BausteinEditableFinanzaemter(Bausteintext kuerzel, string vallaliaLw)
            : base(kuerzel, vallaliaLw)
        { }

        #region Zeile 1
        [Description("Ob die Zuordnung der Finanzämter zur Laufzeit getroffen werden soll.")]
        [PropertyOrder(10)]
        [RefreshProperties(RefreshProperties.All)]
        public override bool ParaRuntime
        {
            get { return base.ParaRuntime; }
            // Enabling runtime selection replaces both lists with new empty arrays. Each array is
            // a new reference, so the list setters do run, but with length 0 they change nothing
            // else. Disabling runtime selection leaves both lists as they are.
            set
            {
                if (base.ParaRuntime != value)
                {
                    base.ParaRuntime = value;
                    if (value)
                    {
                        this.ParaNummern = new decimal[] { };
                        this.ParaSteuerarten = new string[] { };
                    }
                }
            }
        }

        [DisplayName("Ämter laut Steuerarten")]
        [Description("Ob Finanzämter über Steuerart herangezogen werden sollen.")]
        [PropertyOrder(11)]
        [RefreshProperties(RefreshProperties.All)]
        public override string[] ParaSteuerarten
        {
            get { return base.ParaSteuerarten; }
            set
            {
                // Arrays are compared by reference, so an array with the same contents still
                // counts as a change. A non-empty list switches runtime off and empties the number
                // list. Runtime off clears nothing, so the calls stop. Null or an empty array only
                // stores the value.
                if (base.ParaSteuerarten != value)
                {
                    base.ParaSteuerarten = value;
                    if (value != null && value.GetLength(0) > 0)
                    {
                        this.ParaRuntime = false;
                        this.ParaNummern = new decimal[] { };
                    }
                }
            }
        }

        [DisplayName("Ämter laut Nummer")]
        [Description("Ob Finanzämter über ihre Nummer herangezogen werden sollen.")]
        [PropertyOrder(12)]
        [Editor(typeof(FinanzamtNummerEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        public override decimal[] ParaNummern
        {
            get { return base.ParaNummern; }
            // Same rule as the tax-type list: non-empty office numbers turn runtime off and
            // replace the tax types with an empty array.
            set
            {
                if (base.ParaNummern != value)
                {
                    base.ParaNummern = value;
                    if (value != null && value.GetLength(0) > 0)
                    {
                        this.ParaRuntime = false;
                        this.ParaSteuerarten = new string[] { };
                    }
                }
            }
        }
        #endregion Zeile 1

        [DisplayName("Bankverbindung")]
        [Description("Was aus der Bankverbindung des Finanzamtes angezeigt werden soll")]
        [RefreshProperties(RefreshProperties.All)]
        public BausteinFinanzamtBankverbindung FinanzamtBankverbindung
        {
            // Typed view over ParaZahl1. The decimal is truncated to int, so fractions are
            // dropped, and values beyond the int range throw.
            get { return (BausteinFinanzamtBankverbindung)((int)this.ParaZahl1); }
            set { this.ParaZahl1 = (decimal)((int)value); }
        }

        /// <summary>
        /// Builds the list itself and never calls the base list. General properties come first,
        /// then ParaRuntime; both selection lists follow only while runtime is off. Example:
        /// FinanzaemterBank with runtime on shows the general properties, ParaRuntime and
        /// FinanzamtBankverbindung.
        /// </summary>
        public override List<string> VisibleProperties()
        {
            List<string> properties = GetAllgemeinProperties();
            properties.Add("ParaRuntime");
            if (!this.ParaRuntime)
            {
                properties.Add("ParaSteuerarten");
                properties.Add("ParaNummern");
            }
            if (this.Kuerzel.Objekt.Typ == BausteinKuerzelTyp.FinanzaemterBank)
            {
                properties.Remove("Zahl1");
                properties.Add("FinanzamtBankverbindung");
            }
            return properties;
        }
    }
}
