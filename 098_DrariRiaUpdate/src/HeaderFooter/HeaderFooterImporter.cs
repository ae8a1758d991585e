namespace DrariRia.Update.HeaderFooter {
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq;

    using DrariRia;
    using Vallalia;

    /// <summary>
    /// Importiert die mit <see cref="HeaderFooterExporter"/> exportierten Kopf-/Fußzeilen.
    /// </summary>
    /// <remarks>
    /// Aus dem Aufrufer (MainForm) geschrieben, wie RechtsformenImporter: eine vorhandene Kopf-/Fußzeile
    /// mit demselben Kenner wird überschrieben, sonst wird sie neu angelegt; die Sprachangaben werden über die Kultur zugeordnet.
    /// </remarks>
    internal sealed class HeaderFooterImporter : HeaderFooterManager {

        public HeaderFooterImporter(ManagerPool pool) : base(pool) {
        }

        /// <summary>
        /// Startet den Import.
        /// </summary>
        /// <param name="fileDatas">Die Kopf-/Fußzeilen aus der Update-Datei.</param>
        public void StartImport(HeaderFooterFileDatas fileDatas) {
            if(fileDatas == null) {
                throw new ArgumentNullException(nameof(fileDatas));
            }

            var languageManager = this.GetManager<HeaderFooterLanguageManager>();
            using(DbTransaction txn = this.Connection.StartTransaction()) {
                foreach(HeaderFooter hf in fileDatas.HeaderFooters) {
                    HeaderFooter stored = this.LoadWhere("kenner = @Kenner", hf.Kenner).Values.OrderBy(h => h.Id).FirstOrDefault();
                    List<HeaderFooterLanguage> storedLanguages = stored == null
                        ? new List<HeaderFooterLanguage>()
                        : languageManager.LoadByHeaderFooter(new[] { stored.Id });

                    hf.Id = stored == null ? 0 : stored.Id;
                    hf.ErstelltVonFirmaId = 0;
                    foreach(HeaderFooterLanguage lang in hf.GetAllLanguages()) {
                        HeaderFooterLanguage storedLang = storedLanguages.FirstOrDefault(l => String.Equals(l.CultureName, lang.CultureName, StringComparison.OrdinalIgnoreCase));
                        lang.Id = storedLang == null ? 0 : storedLang.Id;
                        lang.ErstelltVonFirmaId = 0;
                        lang.Changed = true;
                    }
                    hf.LanguagesLoaded = true;
                    hf.Changed = true;
                    this.SaveHeaderFooter(hf);
                }
                if(txn != null) {
                    txn.Commit();
                }
            }
        }
    }
}
