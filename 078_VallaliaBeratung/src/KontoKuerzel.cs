using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.BusinessObjects.RechnungsWesen.SachkontoInfo;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.DALC;
using Vallalia.Korrespondenz.Controls;

namespace Vallalia.Beratung
{
    #region Konto

    /// <summary>
    /// Konto Kontenwerte von <c>KontenwertAuswahl</c>
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    internal enum KontenwertAuswahl {

        /// <summary>
        /// Default = Handelsbilanz, dann die Steuerbilanz
        /// </summary>
        [Description("Standard")]
        Default,

        /// <summary>
        /// Fibu
        /// </summary>
        Fibu,

        /// <summary>
        /// Handelsbilanz
        /// </summary>
        Handelsbilanz,

        /// <summary>
        /// Steuerbilanz
        /// </summary>
        Steuerbilanz,

        /// <summary>
        /// Auswahl aus Definitions-Dialog.
        /// </summary>
        [Description("Auswahl zur Laufzeit")]
        SelectionDialog,
    }

    /// <summary>
    /// Konto Bezeichnungen von <c>KontoBezeichnungen</c>
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    internal enum KontoBezeichnungen {

        /// <summary>
        /// Kontobezeichnung
        /// </summary>
        Kontobezeichnung,

        /// <summary>
        /// Kontobezeichnung und Fremdbezeichnung
        /// </summary>
        [Description("Konto- und Fremdbezeichnung")]
        KontoUndFremdBezeichnung,

        /// <summary>
        /// Fremdbezeichnung
        /// </summary>
        Fremdbezeichnung,
    }

    #endregion

    #region Kostenstelle

    /// <summary>
    /// Konto Kostenstellenwerte von <c>KostenstellenWerte</c>
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum KostenstellenWerte {

        /// <summary>
        /// Kostenstellenbezeichnung
        /// </summary>
        Bezeichnung,

        /// <summary>
        /// Kostenstellennummer
        /// </summary>
        Nummer,

        /// <summary>
        /// Kostenstellennummer + Bezeichnung.
        /// </summary>
        [Description("Nummer + Bezeichnung")]
        NummerBezeichnung
    }

    #endregion
}
