/*
 * Holds extra creditor data: two yes/no flags packed into one flag field, a payment type and three
 * strings. The two boolean properties don't store fields of their own; they go through
 * GetFieldValue and SetFieldValue, which test, set or clear one bit each, so changing one flag
 * leaves the other untouched.
 */
using System;
using System.Data.SqlTypes;

using Vallalia.DALC;
using Vallalia.AuthLib;
using Vallalia.Messaging.Topics;
using Vallalia.BusinessObjects;

using Vallalia.Stamm.Enums;
using Vallalia.Stamm.Models;
using Vallalia.Stamm.DALC.ObjectTrait.StammObject;

namespace Vallalia.Stamm
{
    /// <summary>
    /// zusätzliche Kreditordaten wie Zahlungssperre, Zahlweg Abwicklung und Kundennummer
    /// </summary>
    [Serializable]
    public class KreditorDaten
    {
        #region enum BooleanProperties
        /// <summary>
        /// Each flag is its own power of two, so both can be set at once in the byte-sized value;
        /// both set gives 3.
        /// </summary>
        [Flags]
        [Serializable]
        private enum KredDatBooleanProperties : byte
        {
            None = 0,
            Zahlungssperre = 1,
            BevorzugteZahlung = 2,
        }
        #endregion

        #region Data
        /// <summary>
        /// Bit field behind Zahlungssperre and BevorzugteZahlung; it starts at None, so both
        /// properties read false until set.
        /// </summary>
        private KredDatBooleanProperties booleanProperty;

        private ZahlungsArten zahlart;
        /// <summary>
        /// The strings start empty rather than null, but the setters store any value passed in,
        /// null included.
        /// </summary>
        private string kundennummer = string.Empty;
        private string skyMasterSuchkrit = string.Empty;
        private string steuernummer = string.Empty;
        #endregion

        #region Properties
        public Boolean Zahlungssperre
        {
            get { return GetFieldValue(KredDatBooleanProperties.Zahlungssperre); }
            set { this.SetFieldValue(KredDatBooleanProperties.Zahlungssperre, value); }
        }
        public Boolean BevorzugteZahlung
        {
            get { return GetFieldValue(KredDatBooleanProperties.BevorzugteZahlung); }
            set { this.SetFieldValue(KredDatBooleanProperties.BevorzugteZahlung, value); }
        }
        public String Kundennummer
        {
            get { return this.kundennummer; }
            set { this.kundennummer = value; }
        }
        public ZahlungsArten ZahlArt
        {
            get { return this.zahlart; }
            set { this.zahlart = value; }
        }
        public String SkyMasterSuchkrit
        {
            get { return this.skyMasterSuchkrit; }
            set { this.skyMasterSuchkrit = value; }
        }
        public String Steuernummer
        {
            get { return this.steuernummer; }
            set { this.steuernummer = value; }
        }
        #endregion

        #region bool Helper
        private Boolean GetFieldValue(KredDatBooleanProperties fieldFlag)
        {
            // True when the given bit is set in the field; with both flags set (3) and fieldFlag
            // 2, 3 & 2 = 2, which is not None, so true.
            return (this.booleanProperty & fieldFlag) != KredDatBooleanProperties.None;
        }
        private void SetFieldValue(KredDatBooleanProperties fieldFlag, Boolean value)
        {
            if (value)
            {
                this.booleanProperty |= fieldFlag;
            }
            else
            {
                // Clears only the given bit: a field value of 3 with flag 1 becomes 3 & ~1 = 2, so
                // BevorzugteZahlung stays set.
                this.booleanProperty &= ~fieldFlag;
            }
        }
        #endregion
    }
}
