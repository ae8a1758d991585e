using Vallalia.BusinessObjects.Database;
using Vallalia.BusinessObjects.Kanzlei;
using Vallalia.BusinessObjects.Report;
using Vallalia.Data;
using Vallalia.FiBu.Buchung;
using Vallalia.FiBu.Payments.Db;
using Vallalia.IE.IGlobal;
using Vallalia.IE.IKanzleiMandant;
using Vallalia.Rechnungswesen.Wpf.ViewModels.Extensions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;

namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
    /// <summary>
    /// Which booking list is shown: the main ledger or one of the two balance-sheet views.
    /// </summary>
    public enum BuchungenListModelVisibility
    {
        None = 0,
        BuchungenFibu = 1,

        BuchungenHandelsbilanz = 2,
        BuchungenSteuerbilanz = 3,
    }

    public enum BuchungenListBuchungModelKommentare
    {
        /// <summary>
        /// The Description texts are the display labels, and None has an empty label.
        /// </summary>
        [Description("")]
        None = 0,

        [Description("Infobrief Kommentare")]
        InfobriefKommentare = 1,

        [Description("Kommentare")]
        NormaleKommentare = 2
    }

    /// <summary>
    /// Excludes a booking from being passed on to the commercial balance sheet, the tax balance
    /// sheet, or both.
    /// </summary>
    public enum BuchungenListBuchungModelAusschlussHbSb
    {
        [Description("")]
        None = 0,

        [Description("Keine Übergabe an die Handels- und Steuerbilanz")]
        AusschlussHbUndSB = 1,

        [Description("Keine Übergabe an die Steuerbilanz")]
        AusschlussSb = 2
    }
}
