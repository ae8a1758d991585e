/*
 * Wraps a StapelScanModeEnum value with a German display label, which ToString also returns.
 */
using System;

namespace Vallalia.Kanzlei.Scan.ScanAndSave.Belegmaster
{
    internal class StapelScanMode
    {
        private DocumentImportGroup.StapelScanModeEnum _mode;

        /// <summary>
        /// The mode is fixed at construction, since there is no setter.
        /// </summary>
        public StapelScanMode(DocumentImportGroup.StapelScanModeEnum Mode)
        {
            _mode = Mode;
        }

        public string Name
        {
            get
            {
                // Unsorted has the same value as Empty, so both get "Unsortiert". Kanzlei,
                // StapelScan and Archiv have no label here and show their enum name.
                switch (_mode)
                {
                    case DocumentImportGroup.StapelScanModeEnum.Empty: return "Unsortiert";
                    case DocumentImportGroup.StapelScanModeEnum.DebitorSinglePage: return "Kundenbelege (einseitig)";
                    case DocumentImportGroup.StapelScanModeEnum.DebitorMultiPage: return "Kundenbelege (mehrseitig)";
                    case DocumentImportGroup.StapelScanModeEnum.KreditorSinglePage: return "Lieferantenbelege (einseitig)";
                    case DocumentImportGroup.StapelScanModeEnum.KreditorMultiPage: return "Lieferantenbelege (mehrseitig)";
                    case DocumentImportGroup.StapelScanModeEnum.KostenSinglePage: return "Kostenbelege (einseitig)";
                    case DocumentImportGroup.StapelScanModeEnum.KostenMultiPage: return "Kostenbelege (mehrseitig)";
                    default: return _mode.ToString();
                }
            }
        }

        /// <summary>
        /// Exposes the wrapped value unchanged.
        /// </summary>
        public DocumentImportGroup.StapelScanModeEnum Enum
        {
            get
            {
                return _mode;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
