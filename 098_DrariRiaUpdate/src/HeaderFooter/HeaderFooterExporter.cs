/*
 * Exports every Kopf-/Fußzeile of the Vallalia archive, with its languages, as clones whose
 * ErstelltVonFirmaId is reset to 0, collected in one HeaderFooterFileDatas.
 */
namespace DrariRia.Update.HeaderFooter {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using DrariRia;

    /// <summary>
    /// Stellt Methoden zum automatischen Export aller Kopf-/Fußzeilen zur Verfügung. 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class HeaderFooterExporter : HeaderFooterManager {

        public HeaderFooterExporter(String laufwerk) : base(laufwerk) {
        }

        /// <summary>
        /// Startet den Export.
        /// </summary>
        /// <returns>Exportierte Daten, welche die Kopf-/Fußzeilen haben.</returns>
        public HeaderFooterFileDatas StartExport() {
            HeaderFooterFileDatas exportedDatas = new HeaderFooterFileDatas();

            Dictionary<long, HeaderFooter> hfs = this.LoadHeaderFooter(Vallalia.ArchivKennzeichnen.Vallalia);
            // Languages are loaded into the loaded items before the loop clones them.
            this.LoadHeaderFooterLanguages(hfs.Values, false);

            foreach(HeaderFooter hf in hfs.Values) {
                // Only the clone is changed here: the zero is set on it and on each language it
                // returns, and the clone is what gets exported.
                HeaderFooter clonedHf = (HeaderFooter)hf.Clone(true);
                clonedHf.ErstelltVonFirmaId = 0;
                foreach(HeaderFooterLanguage lang in clonedHf.GetAllLanguages()) {
                    lang.ErstelltVonFirmaId = 0;
                }

                exportedDatas.HeaderFooters.Add(clonedHf);
            }

            return exportedDatas;
        }
    }
}
