using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Stellt die Anlagen für Positionen/Konten als Grundlage für die AfA-Ermittlung dar
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("Pos {PositionsBezeichung} Sachkonto {SachkontoBezeichnung} WG {WirtschaftsgutBezeichnung}")]
    public class AfaPosKtoWg
    {
        private long posId;
        private Sachkonto sachkonto;
        private long wgId;
        private string wirtschaftsgutBezeichnung;
        private string positionsBezeichnung;

        private Guid posGuid;
        private bool posIsEinkommensteuer;
        private long wgNummer;
        private long parentWgId;
        private readonly Dictionary<long, List<AfaBuchung>> dictWgHbBuchungen;
        private readonly Dictionary<long, List<AfaBuchungEStG>> dictWgSbBuchungen;

        private bool isWgPartent;
        private List<AfaWebGesetzAfaArt> positionsAfaArten;
        private AfaPositionsTyp positionsTyp;

        /// <summary>
        /// A null position throws. Account and asset may be null; this is how account and position
        /// rows are built.
        /// </summary>
        public AfaPosKtoWg(WgPosition pos, Sachkonto sachkonto, Wirtschaftsgut wg, List<AfaWebGesetzAfaArt> positionsAfaArten, bool isWgParent)
        {
            if (pos == null)
            {
                throw new ArgumentNullException(nameof(pos));
            }

            this.positionsTyp = pos.PositionsTyp;
            this.positionsBezeichnung = pos.Bezeichnung;
            this.posId = pos.Id;
            this.posGuid = pos.PosGuid;

            this.sachkonto = sachkonto;

            // Without an asset, the name is empty and all asset numbers are 0. A wgId of 0 means
            // "no asset" to Level and CheckHasBuchung.
            this.wirtschaftsgutBezeichnung = wg != null ? wg.Bezeichnung : string.Empty;
            this.wgId = wg != null ? wg.Id : 0;
            this.wgNummer = wg != null ? wg.Nummer : 0;
            this.parentWgId = wg != null ? wg.ParentWgId : 0;
            this.isWgPartent = isWgParent;

            this.posIsEinkommensteuer = pos.IsEinkommensteuer;
            this.dictWgHbBuchungen = new Dictionary<long, List<AfaBuchung>>();
            this.dictWgSbBuchungen = new Dictionary<long, List<AfaBuchungEStG>>();

            // The caller's list is stored and returned as is, so changes on either side show up in
            // both.
            this.positionsAfaArten = positionsAfaArten;
        }

        public List<AfaWebGesetzAfaArt> PositionsAfaArten
        {
            get { return this.positionsAfaArten; }
        }

        /// <summary>
        /// fügt die HB-Buchungen zu einem Wirtschaftsgut zu
        /// </summary>
        public void AddHbBuchungen(long wgId, List<AfaBuchung> buchungen)
        {
            if (this.dictWgHbBuchungen.ContainsKey(wgId))
            {
                this.dictWgHbBuchungen[wgId].AddRange(buchungen);
            } else
            {
                // The first list for an asset is stored itself, not a copy. Later calls AddRange
                // into that same list, so the caller's list grows too. Duplicate postings are not
                // filtered.
                this.dictWgHbBuchungen.Add(wgId, buchungen);
            }
        }

        /// <summary>
        /// fügt die SB-Buchungen zu einem Wirtschaftsgut zu
        /// </summary>
        public void AddSbBuchungen(long wgId, List<AfaBuchungEStG> buchungen)
        {
            if (this.dictWgSbBuchungen.ContainsKey(wgId))
            {
                this.dictWgSbBuchungen[wgId].AddRange(buchungen);
            } else
            {
                // Same as the HB case: the first list is kept and later lists are appended to it,
                // without removing duplicates.
                this.dictWgSbBuchungen.Add(wgId, buchungen);
            }
        }

        /// <summary>
        /// Prüft, ob für den Zeitraum Buchungen der Art vorhanden sind
        /// </summary>
        public bool CheckHasBuchung(DateTime von, DateTime bis, AfaWgBuchungsart buchungsart, AfaBuchungsZiel zielBilanz)
        {
            // A row without an asset has no postings to check.
            if (this.wgId == 0)
            {
                return false;
            }
            bool result = false;

            // HB postings are searched for the combined target and for Alle.
            if (zielBilanz == AfaBuchungsZiel.HandelsSteueBilanz || zielBilanz == AfaBuchungsZiel.Alle)
            {
                // Only postings stored under this row's own asset id are looked at; postings added
                // under other ids are ignored here.
                if (this.dictWgHbBuchungen.TryGetValue(this.wgId, out List<AfaBuchung> buchungenGefunden))
                {
                    // Both date bounds are inclusive. For example, a posting dated on bis still
                    // counts.
                    result = buchungenGefunden.Exists(find => von <= find.Buchungsdatum && find.Buchungsdatum <= bis && find.AfaBuchungsart == buchungsart);
                }
                else
                {
                    result = false;
                }
            }
            // A hit in the HB postings ends the check, so SB postings are searched only when
            // nothing matched there.
            if (result)
            {
                return result;
            }

            // SB postings are searched for the combined target, for Steuerbilanz and for Alle.
            if (zielBilanz == AfaBuchungsZiel.HandelsSteueBilanz || zielBilanz == AfaBuchungsZiel.Steuerbilanz || zielBilanz == AfaBuchungsZiel.Alle)
            {
                if (this.dictWgSbBuchungen.TryGetValue(this.wgId, out List<AfaBuchungEStG> buchungenGefunden))
                {
                    result = buchungenGefunden.Exists(find => von <= find.Buchungsdatum && find.Buchungsdatum <= bis && find.AfaBuchungsart == buchungsart);
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Gibt den Typ des Position wieder (Konto/Pos/Wg/Afa)
        /// </summary>
        public AfaPositionsTyp PositionsTyp
        {
            get { return this.positionsTyp; }
        }

        /// <summary>
        /// gibt das Level als int wieder
        /// </summary>
        public int Level
        {
            get
            {
                // A position without an account is level 1.
                if (this.PositionId > 0 && this.sachkonto == null)
                {
                    //Position
                    return 1;
                }

                // An account under a position but without an asset is level 2.
                if (this.PositionId > 0 && this.sachkonto != null && this.wgId == 0)
                {
                    //Konto
                    return 2;
                }

                //Wg
                return 3;
            }
        }

        /// <summary>
        /// gibt wieder ob das Wg das Parent-Wg ist
        /// </summary>
        public bool IsWgParent
        {
            get { return this.isWgPartent; }
            set { this.isWgPartent = value; }
        }

        /// <summary>
        /// gibt die Id der Position wieder
        /// </summary>
        public long PositionId
        {
            get { return this.posId; }
        }

        public Guid PosGuid
        {
            get { return posGuid; }
        }

        /// <summary>
        /// gibt die Bezeichnung der Position wieder
        /// </summary>
        public string PositionsBezeichung
        {
            get { return this.positionsBezeichnung; }
        }

        /// <summary>
        /// gibt das Sachkonto-Objekt wieder
        /// </summary>
        public Sachkonto Sachkonto
        {
            get { return this.sachkonto; }
        }

        /// <summary>
        /// gibt die Bezeichnung des Sachkonto bzw. "" wieder
        /// </summary>
        public string SachkontoBezeichnung
        {
            // Falls back to an empty string when the row has no account.
            get { return this.sachkonto == null ? string.Empty : this.sachkonto.BezeichnungFibu; }
        }

        /// <summary>
        /// Gibt die WgId des Hauptwirtschaftsgutes wieder
        /// </summary>
        public long ParentWgId
        {
            get { return this.parentWgId; }
        }

        /// <summary>
        /// gibt die WgId des Wirtschaftsgutes wieder
        /// </summary>
        public long WirtschaftsgutId
        {
            get { return this.wgId; }
        }

        /// <summary>
        /// gibt die WirtschaftsgutBezeichnung wieder
        /// </summary>
        public string WirtschaftsgutBezeichnung
        {
            get { return this.wirtschaftsgutBezeichnung; }
        }

        /// <summary>
        /// Gibt die Nummer des WGs wieder
        /// </summary>
        public long WirtschaftsgutNummer
        {
            get
            {
                return this.wgNummer;
            }
        }

        /// <summary>
        /// zeigt, ob die Position in der EinkommenSt einbezogen wird
        /// </summary>
        public bool PosIsEinkommensteuer
        {
            get
            {
                return posIsEinkommensteuer;
            }
        }
    }
}
