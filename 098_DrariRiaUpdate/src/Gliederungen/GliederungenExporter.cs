/*
 * Builds export packages of Gliederungen from the Vallalia archive for fixed groups of outline
 * numbers. Each public StartExport method passes one pair of number tables to the private
 * StartExport. That method resolves each number to an id, loads the Gliederung against the
 * archive's Sachkonten, and converts it into an exportable form inside a GliederungenFileDatas.
 * The plain table fills Gliederungen, and the licensed table fills GliederungenMitLizenz, where
 * each entry keeps its two integers. Sachkonten loaded through the overridden loader are cached
 * per archive for the lifetime of the instance.
 */
using Vallalia;
namespace DrariRia.Update.Gliederungen {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;

    using Vallalia.Rechnungswesen;

    /// <summary>
    /// Stellt Methoden zum Export von Gliederungen zur Verfügung.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class GliederungenExporter : GliederungManager {
        /// <summary>
        /// Cache of Sachkonten keyed by archive. LoadSachkontenArchiv fills it and nothing clears
        /// it, so an instance keeps returning the first loaded list for each archive.
        /// </summary>
        private readonly Dictionary<ArchivKennzeichnen, Sachkonten> sachkonten;

        /// <summary>
        /// laufwerk is handed to the base class. StartExport later passes this.Laufwerk into every
        /// CreateExportableGliederung call.
        /// </summary>
        public GliederungenExporter(String laufwerk) : base(laufwerk) {
            this.sachkonten = new Dictionary<ArchivKennzeichnen, Sachkonten>();
        }

        /// <summary>
        /// Startet den Export der Gliederungen der Gruppe BilanzGliederung-1.
        /// </summary>
        /// <returns>
        /// Exportierte Daten welcher die Gliederungen haben.
        /// </returns>
        public GliederungenFileDatas StartExportBilanz1() {
            // The licensed table for this group is empty, so the result's GliederungenMitLizenz is
            // always empty here.
            return this.StartExport(exportableBilanzGliederungen1, exportableBilanzGliederungen1Lizenzen);
        }

        /// <summary>
        /// Startet den Export der Gliederungen der Gruppe BilanzGliederung-2.
        /// </summary>
        /// <returns>
        /// Exportierte Daten welcher die Gliederungen haben.
        /// </returns>
        public GliederungenFileDatas StartExportBilanz2() {
            return this.StartExport(exportableBilanzGliederungen2, exportableBilanzGliederungen2Lizenzen);
        }

        /// <summary>
        /// Startet den Export der Gliederungen der Gruppe BilanzGliederung-3.
        /// </summary>
        /// <returns>
        /// Exportierte Daten welcher die Gliederungen haben.
        /// </returns>
        public GliederungenFileDatas StartExportBilanz3() {
            return this.StartExport(exportableBilanzGliederungen3, exportableBilanzGliederungen3Lizenzen);
        }

        /// <summary>
        /// Startet den Export der Gliederungen der Gruppe BWA-Gliederung.
        /// </summary>
        /// <returns>
        /// Exportierte Daten welcher die Gliederungen haben.
        /// </returns>
        public GliederungenFileDatas StartExportBwa() {
            return this.StartExport(exportableBwaGliederungen, exportableBwaGliederungenLizenzen);
        }

        /// <summary>
        /// Startet den Export der Gliederungen der Gruppe E-Bilanz.
        /// </summary>
        /// <returns>
        /// Exportierte Daten welcher die Gliederungen haben.
        /// </returns>
        public GliederungenFileDatas StartExportEBilanz() {
            return this.StartExport(exportableEBilanzGliederungen, exportableEBilanzGliederungenLizenzen);
        }

        /// <summary>
        /// Startet den Export der Gliederungen der Gruppe DiFin.
        /// </summary>
        /// <returns>
        /// Exportierte Daten welcher die Gliederungen haben.
        /// </returns>
        public GliederungenFileDatas StartExportDiFin() {
            // The DiFin licensed table is empty as well, so only Gliederungen can receive entries.
            return this.StartExport(exportableDiFinGliederungen, exportableDiFinGliederungenLizenzen);
        }

        /// <summary>
        /// Startet den Export der Gliederungen der Gruppe Bericht.
        /// </summary>
        /// <returns>
        /// Exportierte Daten welcher die Gliederungen haben.
        /// </returns>
        public GliederungenFileDatas StartExportBericht() {
            // Both licensed Bericht entries carry the WPBericht Programm/Unterprogramm pair rather
            // than literal numbers.
            return this.StartExport(exportableBericht, exportableBerichtLizenzen);
        }

        /// <summary>
        /// A number is skipped silently if it has no Gliederung in the archive (id 0 or less) or if
        /// its load returns null, so the result can hold fewer entries than the tables. Example for
        /// Bilanz3: 74310 is plain, and 79040 and 79041 each carry (2110, 2115). If 79041 does not
        /// exist, Gliederungen holds one item and GliederungenMitLizenz holds one item for 79040
        /// with (2110, 2115).
        /// </summary>
        private GliederungenFileDatas StartExport(Int32[] exportableGliedNrs, KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] exportableLizenzen) {
            GliederungenFileDatas exportedDatas = new GliederungenFileDatas();
            // The export always reads from the Vallalia archive, and every lookup below uses this
            // one value.
            ArchivKennzeichnen archiv = ArchivKennzeichnen.Vallalia;

            // This list is loaded once per call and shared by every LoadGliederung call below, so
            // all Gliederungen of one export resolve against the same accounts.
            Sachkonten konten = this.GetManager<SachkontenManager>().LoadSachkontenArchiv(archiv);
            List<Gliederung> glieds = new List<Gliederung>();
            Dictionary<Gliederung, KeyValuePair<Int32, Int32>> glidsMitLiz = new Dictionary<Gliederung, KeyValuePair<Int32, Int32>>();

            foreach(Int32 glNr in exportableGliedNrs) {
                Int64 glId = this.ExistsGliederung(glNr, archiv);
                // A non-positive id means the number was not found in the archive, so nothing is
                // loaded for it.
                if(glId <= 0) {
                    continue;
                }

                Gliederung gl = this.LoadGliederung(glId, konten);
                if(gl == null) {
                    continue;
                }

                glieds.Add(gl);
            }

            foreach(KeyValuePair<Int32, KeyValuePair<Int32, Int32>> glNr in exportableLizenzen) {
                Int64 glId = this.ExistsGliederung(glNr.Key, archiv);
                if(glId <= 0) {
                    continue;
                }

                Gliederung gl = this.LoadGliederung(glId, konten);
                if(gl == null) {
                    continue;
                }

                // Dictionary.Add throws ArgumentException if an equal Gliederung is already a key,
                // and that would abort the whole export.
                glidsMitLiz.Add(gl, glNr.Value);
            }

            // Conversion starts only after both tables are loaded. The plain list keeps the order
            // of its number table, minus the skipped entries.
            foreach(Gliederung gl in glieds) {
                exportedDatas.Gliederungen.Add(GliederungFile.CreateExportableGliederung(this.Laufwerk, gl));
            }

            foreach(Gliederung gl in glidsMitLiz.Keys) {
                // The integer pair from the table is stored unchanged next to the converted
                // Gliederung.
                exportedDatas.GliederungenMitLizenz.Add(GliederungFile.CreateExportableGliederung(this.Laufwerk, gl), glidsMitLiz[gl]);
            }

            return exportedDatas;
        }

        /// <summary>
        /// Lädt alle Sachkonten aus einem Archiv.
        /// </summary>
        /// <param name="archiv">
        /// Archiv welches die zu ladenden Sachkonten besitzt.
        /// </param>
        /// <param name="cancellationToken">
        /// Cancellationtoken, um Operation abbrechen zu können.
        /// </param>
        /// <returns>
        /// Die Sachkontenliste des Archiv.
        /// </returns>
        protected override Sachkonten LoadSachkontenArchiv(ArchivKennzeichnen archiv, CancellationToken cancellationToken) {

            // The cache is checked first, and the base loader runs with the given token only on a
            // miss. If the base loader throws, Add is never reached and nothing is cached for that
            // archive.
            if(!this.sachkonten.TryGetValue(archiv, out Sachkonten konten)) {
                konten = base.LoadSachkontenArchiv(archiv, cancellationToken);
                this.sachkonten.Add(archiv, konten);
            }

            return konten;
        }

        #region exportierbare Gliederungen

        /// <summary>
        /// This list is static and internal, so all instances share one array. It contains the
        /// Bericht numbers 900011 to 900027 and several numbers that also appear in the group
        /// tables below, such as 9901, 74500 and 79022.
        /// </summary>
        internal readonly static Int32[] notToKanzleiGliederungen = new Int32[] {
            9901, 74500, 74510, 74800, 74090, 74900, 79021, 79031, 79051, 79071, 79810, 79022, 79023,
            79032, 79033, 800100, 800110, 800300, 800301, 800310, 800311, 800350, 800400, 800401, 800410,
            800411, 800900, 810100, 810110, 810300, 810310, 810350, 810400, 810410, 820000, 820010, 820020,
            820030, 820100, 820110, 820120, 820130, 850000, 850001, 850002, 850003, 850004, 850005, 900011,
            900012, 900013, 900014, 900015, 900016, 900017, 900018, 900019, 900020, 900021, 900022, 900023,
            900024, 900025, 900026, 900027
        };

        /// <summary>
        /// Plain tables list the outline numbers that are exported without a pair. Their order sets
        /// the order of GliederungenFileDatas.Gliederungen.
        /// </summary>
        private readonly Int32[] exportableBilanzGliederungen1 = new int[] {
            79010, 79011, 79020, 79021, 79030, 79031, 79050, 79051, 79070, 79071, 79800, 79810
        };

        /// <summary>
        /// Licensed tables map an outline number to an integer pair. An empty table, as here, adds
        /// nothing to the result.
        /// </summary>
        private readonly KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] exportableBilanzGliederungen1Lizenzen = new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] {
        };

        private readonly Int32[] exportableBilanzGliederungen2 = new Int32[] {
            74000, 74010, 74500, 74510, 74800
        };

        /// <summary>
        /// Several numbers share one pair: 74090 and 74900 both carry (20000, 20001), and the four
        /// 7902x/7903x entries carry (2110, 2114).
        /// </summary>
        private readonly KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] exportableBilanzGliederungen2Lizenzen = new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] {
	        new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(9901, new KeyValuePair<Int32, Int32>(20000, 20020)),
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(74090, new KeyValuePair<Int32, Int32>(20000, 20001)),
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(74900, new KeyValuePair<Int32, Int32>(20000, 20001)),
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(79022, new KeyValuePair<Int32, Int32>(2110, 2114)),
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(79023, new KeyValuePair<Int32, Int32>(2110, 2114)),
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(79032, new KeyValuePair<Int32, Int32>(2110, 2114)),
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(79033, new KeyValuePair<Int32, Int32>(2110, 2114))
        };

        private readonly Int32[] exportableBilanzGliederungen3 = new int[] {
            74310
        };

        /// <summary>
        /// The entries for 79040 and 79041 carry the same pair (2110, 2115), while 74310 is
        /// exported without one.
        /// </summary>
        private readonly KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] exportableBilanzGliederungen3Lizenzen = new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] {
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(79040, new KeyValuePair<Int32, Int32>(2110, 2115)),
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(79041, new KeyValuePair<Int32, Int32>(2110, 2115))
        };

        private readonly Int32[] exportableBwaGliederungen = new Int32[] {
            100, 430, 800, 810, 880, 881
        };

        /// <summary>
        /// The number 451 and the number 4511 share the pair (20000, 20003), and 49 carries (20000,
        /// 20001).
        /// </summary>
        private readonly KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] exportableBwaGliederungenLizenzen = new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] {
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(49, new KeyValuePair<Int32, Int32>(20000, 20001)),
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(451, new KeyValuePair<Int32, Int32>(20000, 20003)),
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(4511, new KeyValuePair<Int32, Int32>(20000, 20003))
        };

        private readonly Int32[] exportableEBilanzGliederungen = new int[] {
            90100, 90101, 90102, 90300, 90301, 90302, 90400, 90402, 90500, 90502
        };

        private readonly KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] exportableEBilanzGliederungenLizenzen = new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] {
            new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(90201, new KeyValuePair<Int32, Int32>(2110, 2114))
        };

        private readonly Int32[] exportableDiFinGliederungen = new Int32[] {
            90600, 90700, 90800
        };

        private readonly KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] exportableDiFinGliederungenLizenzen = new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] {
        };

        private readonly Int32[] exportableBericht = new Int32[] {
            900011, 900012, 900013, 900014, 900015, 900016, 900017, 900018, 900019, 900020, 900021, 900022, 900023, 900024, 900025
        };

        private readonly KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] exportableBerichtLizenzen = new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>[] {
	        new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(900026, new KeyValuePair<Int32, Int32>(Vallalia.Common.VallaliaLizenzKey.WPBericht.Programm, Vallalia.Common.VallaliaLizenzKey.WPBericht.Unterprogramm)),
	        new KeyValuePair<Int32, KeyValuePair<Int32, Int32>>(900027, new KeyValuePair<Int32, Int32>(Vallalia.Common.VallaliaLizenzKey.WPBericht.Programm, Vallalia.Common.VallaliaLizenzKey.WPBericht.Unterprogramm)),
        };
        #endregion
    }
}
