/*
 * Defines two public enums: the kinds of file preview, and the external processes, of which only
 * one is declared besides None.
 */
using Vallalia.Common.Util.IE.Extensions;
using Vallalia.Controls.RechnungswesenExtensions;
using Vallalia.FiBu.Buchung;
using Vallalia.FiBu.Utils;
using Vallalia.IE.IBenutzer;
using Vallalia.IE.IGlobal;
using Vallalia.Rechnungswesen.Wpf.ViewModels.Extensions;
using Vallalia.Rechnungswesen.Wpf.Windows;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;

namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
    public enum WpfPreviewTypes
    {
        /// <summary>
        /// Zero, so an unset field reads as None, which is a separate member from TypeUnknown.
        /// </summary>
        None,
        TypeUnknown,
        Pdf,
        Image,
        Rtf,
        Text,
        UnableToPreview, // a missing file (WpfPreviewControl.ShowPreviewNormal); the page shows the PDF viewer's text for it
    }

    public enum WpfPreviewExternalProcesses
    {
        /// <summary>
        /// Zero and therefore the default when no external process is chosen.
        /// </summary>
        None,
        AbschlussExe_Stable,
    }
}
