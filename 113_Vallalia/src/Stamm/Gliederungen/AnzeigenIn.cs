using System;
using System.ComponentModel;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Anzeigeposition der BilPosition im Bericht.
    /// </summary>
    [Serializable()]
    public enum AnzeigenIn : byte
    {
        /// <summary>
        /// Immer sichtbar
        /// </summary>
        Immer = 0,

        /// <summary>
        /// In den Aktiva
        /// </summary>
        Aktiva,

        /// <summary>
        /// In den Passiva
        /// </summary>
        Passiva,

        /// <summary>
        /// In Aktiva und Passiva 
        /// </summary>
        [Description("Aktiva & Passiva")]
        AktivaPassiva,

        /// <summary>
        /// In der GuV
        /// </summary>
        GuV,

        /// <summary>
        /// In Aktiva und GuV
        /// </summary>
        [Description("Aktiva & GuV")]
        AktivaGuV,

        /// <summary>
        /// In Passiva und GuV
        /// </summary>
        [Description("Passiva & GuV")]
        PassivaGuV,
        // guess: other-version areas the of-which positions name (values appended)
        BilanzAktiv,
        BilanzPassiv,
        BilanzPassivAPA,
        BilanzPosten,
        Ekr,
        Schuldentilgung,
    }
}
