using System;
using System.Data.Common;
using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Anlag.Lib {

    using Vallalia.Rechnungswesen;


    /// <summary>
    /// WgPosition für AnlageN
    /// </summary>
    [Serializable]
    public sealed class AfaWirtschaftsgutPosition {


        /// <summary>
        /// Guid, description, visibility, client number and sort index are plain stored values; no
        /// constructor fills them from the wrapped position.
        /// </summary>
        private Guid guid;
        private string bezeichung;
        private readonly List<AfaWirtschaftsgutPosKonto> wgKonten;
        private bool visible;
        private long mandNr;
        private int sortierIndex;
        private WgPosition pos;

        #region Konstruktoren

        /// <summary>
        /// Konstruktor für die WgPositionWgBerechnung
        /// </summary>
        public AfaWirtschaftsgutPosition() {
            this.wgKonten = new List<AfaWirtschaftsgutPosKonto>();
        }

        /// <summary>
        /// Konstruktor für die WgPositionWgBerechnung
        /// </summary>
        public AfaWirtschaftsgutPosition(WgPosition pos) {
            // Keeps a reference to the database position so it can be read back through
            // Basisposition.
            this.pos = pos;
            this.wgKonten = new List<AfaWirtschaftsgutPosKonto>();
        }

        #endregion



        #region Eigenschaften

        /// <summary>
        /// Gibt die verknüpfte Position zurück
        /// </summary>
        public WgPosition Basisposition {
            get {
                return this.pos;
            }
        }

        /// <summary>
        /// Guid der Position
        /// </summary>
        public Guid Guid {
            get {
                return this.guid;
            }
            set {
                this.guid = value;
            }
        }

        /// <summary>
        /// Bezeichnung der Position
        /// </summary>
        public string Bezeichung {
            get {
                return this.bezeichung;
            }
            set {
                this.bezeichung = value;
            }
        }

        /// <summary>
        /// wird die Position angezeigt
        /// </summary>
        public bool Visible {
            get {
                return this.visible;
            }
            set {
                this.visible = value;
            }
        }

        /// <summary>
        /// Sortierindex für die Reihenfolge auf dem Ausdruck
        /// </summary>
        public int SortierIndex {
            get {
                return this.sortierIndex;
            }
            set {
                this.sortierIndex = value;
            }
        }

        /// <summary>
        /// zu dem die Position gehört
        /// </summary>
        public long MandNr {
            get {
                return this.mandNr;
            }
            set {
                this.mandNr = value;
            }
        }

        #endregion

        #region öffentliche Eigenschaften

        /// <summary>
        /// enthält die sachkonten, die sich in der Position befinden
        /// </summary>
        public List<AfaWirtschaftsgutPosKonto> WgKonten {
            get {
                return this.wgKonten;
            }
        }

        #endregion



        /// <summary>
        /// fügt ein sachkonto in die liste ein
        /// </summary>
        /// <param name="wgkonto"></param>
        public void AddPosKonto(AfaWirtschaftsgutPosKonto wgkonto) {

            // No duplicate check; the same account can be added more than once.
            this.wgKonten.Add(wgkonto);

        }




    }
}
