using System;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Rechtsformen des Mandanten
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum MandantRechtsForm : byte
    {
        /// <summary>
        /// Nicht definiert
        /// </summary>
        [Description(" ")]
        Undefiniert = 0,
        /// <summary>
        /// Kapitalgesellschaft
        /// </summary>
        [Description("Kapitalgesellschaft")]
        Kapitalgesellschaft = 1,
        /// <summary>
        /// Einzelunternehmen
        /// </summary>
        [Description("Einzelunternehmen")]
        Einzelunternehmen = 2,
        /// <summary>
        /// Personengesellschaft
        /// </summary>
        [Description("Personengesellschaft")]
        Personengesellschaft = 3,
        /// <summary>
        /// Verein
        /// </summary>
        [Description("Verein")]
        Verein = 4,
        /// <summary>
        /// GmbH & Co. KG
        /// </summary>
        [Description("GmbH & Co. KG")]
        GmbHCOKG = 5,
        /// <summary>
        /// Insolvenz Mandant (Rechtsbeistand)
        /// </summary>
        [Description("Insolvenz Mandant")]
        InsolvenzMandant = 6
    }
}
