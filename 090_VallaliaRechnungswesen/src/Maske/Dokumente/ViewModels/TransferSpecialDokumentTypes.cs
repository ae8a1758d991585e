/*
 * Defines only the enum of special transfer document kinds, each member pinned to a fixed number
 * from 0 to 5.
 */
using Vallalia.BusinessObjects.Kanzlei;
using Vallalia.FiBu.Buchung;
using Vallalia.FiBu.IEModels.Exports.FibuKdnrTorderelPaths;
using Vallalia.FiBu.ViewModels.Extensions;
using Vallalia.IE.IBenutzer;
using Vallalia.IE.IEfBase;
using Vallalia.Rechnungswesen.Maske.Dokumente.Utils;
using Vallalia.Rechnungswesen.Wpf.ViewModels;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
    public enum TransferSpecialDokumentTypes
    {
        /// <summary>
        /// Zero, so a field of this enum that is never assigned reads as None.
        /// </summary>
        None = 0,
        ZugFerdPdf = 1,
        SkyMasterRechnung = 2,
        SkyMasterKostenbeleg = 3,
        WorkflowRechnungUnsortiert = 4,
        VallaliaERechnung = 5,
    }
}
