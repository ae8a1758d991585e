/*
 * Defines two internal enums for the recalculation of postings: the areas of the process, and a
 * per-month status whose Description attributes hold the German text for each state.
 */
using Vallalia.BusinessObjects.Kanzlei;
using Vallalia.BusinessObjects.Triggers;
using Vallalia.Data;
using Vallalia.FiBu.Buchung;
using Vallalia.FiBu.IEModels.Helpers.ToAgentXLS;
using Vallalia.IE.IGlobal;
using Vallalia.IE.IKanzleiMandant;
using Vallalia.Rechnungswesen.Wpf.ViewModels.Extensions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Vallalia.BusinessObjects.Database;
using MessageBox = System.Windows.MessageBox;

namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
    /// <summary>
    /// Members take implicit values 0 to 2 in declaration order, so reordering them changes their
    /// numbers.
    /// </summary>
    internal enum RecalculationBuchungAreas
    {
        Begin,
        Recalculation,
        Protokolle
    }

    internal enum RecalculationBuchungMonthDataStatus
    {
        /// <summary>
        /// The empty description gives None no text, while None still stays the zero default.
        /// </summary>
        [Description("")]
        None,

        [Description("wird neu aufgebaut")]
        Recalculation,

        [Description("in Warteschleife")]
        Waiting,

        [Description("Neuaufbau beendet")]
        Finished
    }
}
