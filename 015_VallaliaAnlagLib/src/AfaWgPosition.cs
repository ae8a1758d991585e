/*
 * Holds a position's WG accounts, EST areas and AfA types in three collections, plus a
 * duplicate-free list of ids of positions merged into it. Lookups and counts walk these
 * collections. Accounts are read through AfaWgKontoCollection, so they come sorted by Kontonummer
 * and include accounts that are only flagged Geloescht. The GWG methods return null unless
 * PositionsTyp is one of the GWG kinds they test for. Begin, Commit and Rollback are passed to
 * every element of the three collections before the base class. Setting TimeStamp also stamps
 * every account.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib {
    [Serializable]
    [DebuggerDisplay("Bezeichnung {Bezeichnung}")]
    public class AfaWgPosition: WgPosition {
        /// <summary>
        /// Each collection field is created in the constructor and never reassigned, so it is never
        /// null. The account collection still holds no list until its first Add or BeginInit, and
        /// until then it counts 0 and enumerates nothing.
        /// </summary>
        private readonly AfaWgKontoCollection wgKontoCollection;
        private readonly AfaWgEstBereichCollection wgEstBereichCollection;
        private readonly AfaAfaArtCollection afaArtCollection;
        /// <summary>
        /// Ids of positions merged into this one. AddMergedPosId keeps the list free of duplicates.
        /// </summary>
        private readonly List<long> mergedPosIds;

        /// <summary>
        /// Initialisiert eine neue Instanz der AfaWgPosition-Klasse
        /// </summary>
        public AfaWgPosition() {
            wgKontoCollection = new AfaWgKontoCollection();
            wgEstBereichCollection = new AfaWgEstBereichCollection();
            afaArtCollection = new AfaAfaArtCollection();
            mergedPosIds = new List<long>();
        }
        /// <summary>
        /// fügt einen MergedPosId hinzu
        /// </summary>
        /// <param name="id"></param>
        public void AddMergedPosId(long id) {
            // A repeated id is ignored, so adding 7 twice leaves one entry.
            if (!mergedPosIds.Contains(id)) {
                mergedPosIds.Add(id);
            }
        }
        /// <summary>
        /// Liste der Id, die in dieser Position zusammengeführt wurden
        /// </summary>
        public List<long> MergedPosIds {
            // Returns the internal list itself. Anything added through it skips the duplicate
            // check in AddMergedPosId.
            get { return mergedPosIds; }
        }
        /// <summary>
        /// ob die Position archiviert wurde
        /// </summary>
        public override bool IsArchiv {
            get {
                return base.IsArchiv;
            }
            set {
                base.IsArchiv = value;
            }
        }
        /// <summary>
        /// Timestamp für die Synchronisation
        /// </summary>
        public override DateTime TimeStamp {
            get {
                return base.TimeStamp;
            }
            set {
                // The base stamp is set first. SetTimeStamp then copies the same value to every
                // account, including flagged ones. With no account added yet, it does nothing.
                base.TimeStamp = value;
                wgKontoCollection.SetTimeStamp(value);
            }
        }

        /// <summary>
        /// Fügt der Position ein WG-Konto hinzu.
        /// </summary>
        /// <param name="konto">Stichtagszuordnung zu einem WG-Konto</param>
        public void AddAfaWgKonto(StichtagZuordnung<AfaWgKonto> konto) {
            // The collection does not check for null, so the check is made here.
            if (konto == null) { throw new ArgumentNullException("konto"); }

            // For a saved account (Id > 0), a second assignment with the same Id is ignored. An
            // account with Id 0 or less is added every time, even if it is the same object.
            wgKontoCollection.Add(konto);
        }

        /// <summary>
        /// Entfernt das WG-Konto aus der Position, wenn das Konto in der Position enthalten ist
        /// prüft die Methode nicht bei den Wg-Konto Zuordnungen ob eine Einschränkung vorliegt, alle
        /// wcerden gelöscht
        /// </summary>
        /// <param name="konto">das zu entferndene WG-Konto</param>
        /// <exception cref="ArgumentNullException">wenn konto nicht gesetzt ist</exception>
        public void RemoveAfaWgKonto(AfaWgKonto konto) {
            if (konto == null) { throw new ArgumentNullException("konto"); }

            // Nothing leaves the collection. The matching assignment and the account are flagged
            // Geloescht. The bool from Remove is discarded, so a caller cannot tell whether
            // anything matched.
            wgKontoCollection.Remove(konto);
        }

        /// <summary>
        /// Flags every account with zero Wirtschaftsgüter, and its assignment, as Geloescht. It
        /// returns true if at least one was flagged, and already-flagged empty accounts count
        /// again.
        /// </summary>
        public bool RemoveAfaWgKontoenOhneWg() {
            return this.wgKontoCollection.RemoveKontenOhneWgs();
        }

        /// <summary>
        /// Gibt die Kontonummer des WG-Kontos zurück, in dem das WG zugeordnet ist
        /// </summary>
        /// <param name="wirtschaftsgutId">Id des Wirtschaftsgutes</param>
        public AfaWgKonto FindWirtschaftsgutKonto(long wirtschaftsgutId) {
            // Accounts are walked in ascending Kontonummer order, flagged ones included. If two
            // accounts hold the same WG, the one with the lower number is returned.
            foreach (AfaWgKonto konto in wgKontoCollection) {
                if (konto.ExistWirtschaftsgut(wirtschaftsgutId)) {
                    return konto;
                }
            }
            return null;
        }

        public AfaWgKonto FindAfaWgKonto(long kontonummer) {
            // Konten also sorts by Kontonummer, so with duplicate numbers the first one in that
            // order wins, even if it is flagged Geloescht.
            foreach (AfaWgKonto konto in this.Konten) {
                if (konto.Kontonummer == kontonummer)
                    return konto;

            }
            return null;
        }

        /// <summary>
        /// Fügt der Position einen EST-Bereich hinzu.
        /// </summary>
        /// <param name="estBereich">StichtagZuordnung zu einem EST-Partner</param>
        public void AddAfaWgEstBereich(StichtagZuordnung<AfaWgEstBereich> estBereich) {
            if (estBereich == null) { throw new ArgumentNullException("estBereich"); }

            // No duplicate check happens here. Whatever rule applies is left to
            // AfaWgEstBereichCollection.
            wgEstBereichCollection.Add(estBereich);
        }

        public AfaWgEstBereich AddAfaWgEstBereich(Guid estBereichGuid, string bezeichnung) {
            // Guid.Empty is rejected here, which is also what keeps an area with an empty
            // EStPosGuid from being created through this overload.
            if (estBereichGuid.Equals(Guid.Empty)) { throw new ArgumentNullException("estBereichGuid"); }

            AfaWgEstBereich bereich = this.FindEstBereich(estBereichGuid);
            // If an area with this Guid already exists, it is returned unchanged and bezeichnung
            // is ignored. Only a new area gets the name.
            if (bereich == null) {
                bereich = new AfaWgEstBereich();
                bereich.EStPosGuid = estBereichGuid;
                bereich.BereichsBezeichnung = bezeichnung;
                // The new area is wrapped in a fresh StichtagZuordnung. The cast back to that
                // class always succeeds because that is the type just created.
                IStichtagZuordnung stz = new StichtagZuordnung<AfaWgEstBereich>();
                stz.Eigenschaft = bereich;
                AddAfaWgEstBereich((StichtagZuordnung<AfaWgEstBereich>)stz);
            }
            return bereich;
        }

        public void RemoveAfaWgEstBereich(AfaWgEstBereich bereich) {
            if (bereich == null) { throw new ArgumentNullException("bereich"); }

            // Whether this deletes or only flags the area depends on AfaWgEstBereichCollection.
            this.wgEstBereichCollection.Remove(bereich);
        }

        /// <summary>
        /// Liste aller Estg-Bereiche
        /// </summary>
        public IEnumerable<AfaWgEstBereich> EStGBereiche {
            get {
                // Deferred: the area collection is enumerated again on every foreach over
                // EStGBereiche, so callers always see its current contents.
                foreach (AfaWgEstBereich el in wgEstBereichCollection) {
                    yield return el;
                }
            }
        }

        public int CountBereiche {
            get { return wgEstBereichCollection.Count; }
        }

        /// <summary>
        /// Gibt den EST-Bereich zurück, in dem das WG enthalten ist.
        /// Liegt der WG in keinem Bereich enthalten, wird null zurückgegeben.
        /// </summary>
        /// <param name="wirtschaftsgutId">Id des Wirtschaftsgutes</param>
        public AfaWgEstBereich FindWirtschaftsgutEstBereich(long wirtschaftsgutId) {
            // The first area in collection order that holds the WG is returned. Later areas are
            // not checked.
            foreach (AfaWgEstBereich estBereich in wgEstBereichCollection) {
                if (estBereich.ExistWirtschaftsgut(wirtschaftsgutId)) {
                    return estBereich;
                }
            }
            return null;
        }

        /// <summary>
        /// sucht einen StGBereich
        /// </summary>
        /// <param name="bereichsGuid"></param>
        /// <returns></returns>
        public AfaWgEstBereich FindEstBereich(Guid bereichsGuid) {
            // Linear scan on EStPosGuid. With Guid.Empty it returns the first area with an empty
            // Guid, if one exists.
            foreach (AfaWgEstBereich bereich in this.wgEstBereichCollection) {
                if (bereich.EStPosGuid == bereichsGuid) {
                    return bereich;
                }
            }
            return null;
        }

        /// <summary>
        /// Fügt der Position eine HGB-AfA-Art hinzu.
        /// </summary>
        /// <param name="afaArt">AfA-Art</param>
        public void AddAfaArt(AfaAfaArt afaArt) {
            if (afaArt == null) { throw new ArgumentNullException("afaArt"); }

            afaArtCollection.Add(afaArt);
        }

        public void RemoveAfaArt(AfaAfaArt afaArt) {
            if (afaArt == null) { throw new ArgumentNullException("afaArt"); }
            afaArtCollection.Remove(afaArt);
        }
        public int CountAfaArten {
            // Taken from AfaArtenCount, not by counting the enumerated AfA types.
            get { return this.afaArtCollection.AfaArtenCount; }
        }

        /// <summary>
        /// ermittelt ein Afa-Art
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public AfaAfaArt FindAfaArt(Guid guid) {
            // The first AfA type whose AfaArtGuid matches is returned, or null when none does.
            AfaAfaArt afaArt = null;
            foreach (AfaAfaArt art in this.afaArtCollection) {
                if (art.AfaArtGuid.Equals(guid)) {
                    afaArt = art;
                    break;
                }
            }
            return afaArt;
        }

        /// <summary>
        /// prüft ob ein Afa-Art vorhanden ist
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public bool ExistAfaArt(Guid guid) {
            // Same scan as FindAfaArt, returning only whether a match was found.
            bool exist = false;
            foreach (AfaAfaArt art in this.afaArtCollection) {
                if (art.AfaArtGuid.Equals(guid)) {
                    exist = true;
                    break;
                }
            }
            return exist;
        }

        /// <summary>
        /// Liste aller Afa-Arten
        /// </summary>
        public IEnumerable<AfaAfaArt> AfaArten {
            get {
                foreach (AfaAfaArt afaArt in afaArtCollection) {
                    yield return afaArt;
                }
            }
        }

        /// <summary>
        /// Gesamtanzahl der zugewiesenen WG
        /// </summary>
        public long CountWirtschafsgueter {
            get {
                long rtn = 0;
                // Sums over every account, including ones flagged Geloescht. For example, accounts
                // with 3 and 0 WGs give 3.
                foreach (AfaWgKonto konto in this.Konten) {
                    rtn += konto.CountWirtschaftsgueter;
                }
                return rtn;
            }
        }

        /// <summary>
        /// Anzahl der Wirtschaftsgüter zur EST
        /// </summary>
        public long CountEStWirtschaftsgueter {
            get {
                long rtn = 0;
                // Adds each area's own CountWirtschaftsgueter, so it covers all Steuerarten,
                // unlike GetCountEStWirtschaftsgueter.
                foreach (AfaWgEstBereich bereich in this.EStGBereiche) {
                    rtn += bereich.CountWirtschaftsgueter;
                }
                return rtn;
            }
        }

        public long GetCountEStWirtschaftsgueter(Steuerarten steuerart) {
            long rtn = 0;
            foreach (AfaWgEstBereich bereich in this.EStGBereiche) {
                // Counts by enumerating each area's WGs for the given Steuerart. Every yielded
                // item counts once.
                foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart)) {
                    rtn++;
                }
            }
            return rtn;
        }

        /// <summary>ermittelt die verdichtete GWG-Position, kann auch null liefern</summary>
        /// <param name="start"></param>
        /// <param name="ende"></param>
        /// <param name="ba">nur bei BilMog-Mandanten zu beachten</param>
        /// <param name="typMonatlicheAuswertung"></param>
        /// <returns></returns>
        public AfaBerichtsBuchung GetVerdichteteGwgPositionBuchung(DateTime start, DateTime ende, BetrachtungBilanz ba, AuswertungMonatlichEnum typMonatlicheAuswertung) {
            AfaBerichtsBuchung rtn = null;
            AfaBerichtsBuchung buchung = null;
            // Only the four GWG kinds listed here produce a result. Every other PositionsTyp
            // returns null at once.
            if (this.PositionsTyp != AfaPositionsTyp.GringwertigerWirtschaftsgüterSammelposten &&
                this.PositionsTyp != AfaPositionsTyp.GeringwertigeWirtschaftsgüter &&
                this.PositionsTyp != AfaPositionsTyp.GWGPool && this.PositionsTyp != AfaPositionsTyp.GWG) { // GWG/GWGPool: this build's members for the two GWG kinds
                return null;
            }

            foreach (AfaWgKonto konto in this.Konten) {
                foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter) {
                    // Children of a pool that uses Methode2 are left out of the sum.
                    if (wg.HasParent) {
                        if (wg.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2) {
                            continue;
                        }
                    }
                    // Bei Vollabgang vor dem anfang der Auswertung, nicht mehr berücksichtigen
                    if (wg.CheckIsVollabgangOderEntnahmeVorDatum(start, ba)) {
                        continue;
                    }
                    // The first booking that is requested becomes rtn. If that call returns null,
                    // rtn stays null and the next WG's booking takes its place.
                    if (rtn == null) {
                        rtn = wg.GetVerdichteteBuchung(start, ende, ba, true, typMonatlicheAuswertung);
                    } else {
                        // Later bookings are added field by field into the object the first call
                        // returned. Fields not listed here keep the first booking's values.
                        buchung = wg.GetVerdichteteBuchung(start, ende, ba, true, typMonatlicheAuswertung);
                        if (buchung != null) {
                            rtn.AHK += buchung.AHK;
                            rtn.Umbuchung += buchung.Umbuchung;
                            rtn.AhkImAnschaffungsjahr += buchung.AhkImAnschaffungsjahr;
                            rtn.AHKUrspruenglich += buchung.AHKUrspruenglich;
                            rtn.Abgang += buchung.Abgang;
                            rtn.AbgangRestbuchwert += buchung.AbgangRestbuchwert;
                            rtn.AendBetriebsprueferAHK += buchung.AendBetriebsprueferAHK;
                            rtn.AfaAbgaengeWj += buchung.AfaAbgaengeWj;
                            rtn.AHKAbzugsbetrag += buchung.AHKAbzugsbetrag;
                            rtn.AHKAbzugsbetragZuschuss += buchung.AHKAbzugsbetragZuschuss;
                            rtn.KorrekturBilMoG += buchung.KorrekturBilMoG;
                            rtn.ZuschreibungenWj += buchung.ZuschreibungenWj;
                            rtn.Zugang += buchung.Zugang;
                            rtn.AfaKum += buchung.AfaKum;
                            rtn.AfaLaufend += buchung.AfaLaufend;
                            rtn.BuchwertAktuell += buchung.BuchwertAktuell;
                            // RestbuchwertEndeW is not summed. It is set to the running
                            // BuchwertAktuell total. For example, BuchwertAktuell 0 and 200 give
                            // RestbuchwertEndeW 200.
                            rtn.RestbuchwertEndeW = rtn.BuchwertAktuell;
                            rtn.AhkHistAbgang += buchung.AhkHistAbgang;
                            rtn.AfaKumVorjahr += buchung.AfaKumVorjahr;
                            rtn.SAfaLfd += buchung.SAfaLfd;
                            rtn.AusserPlanAfA += buchung.AusserPlanAfA;

                            rtn.RestbuchwertBeginnWj += buchung.RestbuchwertBeginnWj;
                        }
                    }
                }
            }
            // Null when the position has no accounts, every WG was skipped, or every booking came
            // back null.
            return rtn;
        }

        public string Gruppe {
            get {
                if (IsEinkommensteuer) {
                    // True IsEinkommensteuer gives "ESt", and anything else gives "REWE".
                    return "ESt";
                } else {
                    return "REWE";
                }
            }
        }

        /// <summary>
        /// Accounts added through AddAfaWgKonto are kept in wgKontoCollection and read through
        /// Konten. This property still returns the base collection.
        /// </summary>
        [Obsolete("Nicht verwenden"), EditorBrowsable(EditorBrowsableState.Never)]
        public override StichtagZuordnungCollection<WgKonto> WgKonten {
            get {
                return base.WgKonten;
            }
        }

        /// <summary>
        /// Liste aller AfA-WG-Konten
        /// </summary>
        public IEnumerable<AfaWgKonto> Konten {
            get {
                // Enumerating sorts the account collection by Kontonummer if something was added
                // since the last sort.
                foreach (AfaWgKonto konto in wgKontoCollection) {
                    yield return konto;
                }
            }
        }
 
        public int CountKonten {
            // Includes accounts flagged Geloescht, because flagging never removes them.
            get { return wgKontoCollection.Count; }
        }

        /// <summary>
        /// True if any temporary WG is not fully covered by IAB (IsVollstaendigRgmIab false).
        /// Accounts are checked first, and the EST areas, across all EST Steuerarten, only if no
        /// account had one.
        /// </summary>
        public bool HasPositionIAB {
            get {
                bool rtn = false;
                foreach (AfaWgKonto konto in this.Konten) {
                    foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter) {
                        if (wg.IsTemporaeresWg && wg.IsVollstaendigRgmIab == false) {
                            rtn = true;
                            // Leaves only the inner loop, but rtn cannot return to false, so the
                            // result stays true.
                            break;
                        }
                    }
                }
                if (rtn == false) {
                    foreach (AfaWgEstBereich eBereich in this.EStGBereiche) {
                        foreach (AfaWirtschaftsgut wg in eBereich.GetWirtschaftsgueter(Steuerarten.AllEST)) {
                            if (wg.IsTemporaeresWg && wg.IsVollstaendigRgmIab == false) {
                                rtn = true;
                                break;
                            }
                        }
                    }
                }
                return rtn;
            }
        }
 

        /// <summary>
        /// Builds the next number from the account number with a 9 appended. For 4800 with no WGs,
        /// the result is 48009000. With a single WG numbered 0, "48009000" is parsed and the result
        /// is 48009001. With WGs 48009001 and 48009003, the base 48009 is lower than both, so the
        /// result is the highest plus one, 48009004.
        /// </summary>
        public long GetNexIABNummer(int kontonummer) {
            if (kontonummer == 0) {
                throw new ArgumentException("Kontonummer darf nicht 0 sein!");
            }
            List<long> wgList = new List<long>();
            long nextNumber = kontonummer;
            string nextIab = kontonummer.ToString();

            foreach (AfaWgKonto konto in this.Konten)
            {
                // Every account with this Kontonummer is collected, flagged ones included.
                if (konto.Kontonummer == kontonummer)
                {
                    foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
                    {
                        wgList.Add(wg.Nummer);
                    }
                }
            }
            if (wgList.Count > 0)
            {
                nextIab += "9";
                // Only one lone WG numbered 0 gets the longer base. Several zeros use the short
                // base "…9".
                if (wgList.Count == 1 && wgList[0] == 0)
                {
                    nextIab += "000";
                }
                // If parsing fails, TryParse leaves nextNumber at 0, and the loop then takes the
                // largest WG number.
                long.TryParse(nextIab, out nextNumber);
                foreach (long wgNummer in wgList)
                {
                    if (wgNummer > nextNumber)
                        nextNumber = wgNummer;
                }
                nextNumber++;
            }
            else
            {
                // With no WGs on that account number, the result is the account number followed by
                // 9000, not incremented.
                long.TryParse(nextNumber.ToString() + "9000", out nextNumber);
            }
            return nextNumber;
        }

        /// <summary>
        /// ermittelt die Liste der Wirtschaftsgüter, die als GWG-Pool in Frage kommen für das 
        /// Wg-Konto. Die Liste kann auch NULL liefern, wenn die Position kein GWGS ist!
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <returns></returns>
        public List<AfaWirtschaftsgut> GetGwgPools(DateTime von, DateTime bis) {
            // Only a GWG Sammelposten has pools. Other types return null, not an empty list.
            if (this.PositionsTyp != AfaPositionsTyp.GringwertigerWirtschaftsgüterSammelposten) {
                return null;
            }
            List<AfaWirtschaftsgut> wgs = null;
            foreach (AfaWgKonto konto in this.Konten) {
                foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter) {
                    // A Methode2 pool parent qualifies by its Anschaffungsdatum alone. Dates are
                    // compared without time, and both ends count, so 31 Dec 23:59 falls inside a
                    // range ending 31 Dec.
                    if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2) {
                        if (wg.Anschaffungsdatum.Date >= von.Date &&
                            wg.Anschaffungsdatum.Date <= bis.Date) {
                            if (wgs == null) { wgs = new List<AfaWirtschaftsgut>(); }
                            wgs.Add(wg);
                        }
                    } else if (wg.HasParent == false) {
                        if (wg.Anschaffungsdatum.Date >= von.Date &&
                            wg.Anschaffungsdatum.Date <= bis.Date &&
                            wg.BuchungHbCollection.Count == 0 &&
                            wg.BuchungSbCollection.Count == 0) {
                            if (wgs == null) { wgs = new List<AfaWirtschaftsgut>(); }
                            wgs.Add(wg);
                        }
                    }
                }
            }
            // Null rather than an empty list when no WG qualifies, since the list is created on
            // the first hit.
            return wgs;
        }

        /// <summary>
        /// ermittelt den Gwg-Pool für das übergebene Wg-Konto im angegebenen Zeitraum
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="konto"></param>
        /// <returns></returns>
        public AfaWirtschaftsgut GetPool(DateTime von, DateTime bis, AfaWgKonto konto) {
            if (this.PositionsTyp != AfaPositionsTyp.GringwertigerWirtschaftsgüterSammelposten) {
                return null;
            }

            // Applies the same test as GetGwgPools to one account and returns its first match. The
            // account is not checked to belong to this position.
            foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter) {
                if (wg.IsParent && wg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2) {
                    if (wg.Anschaffungsdatum.Date >= von.Date &&
                        wg.Anschaffungsdatum.Date <= bis.Date) {
                        return wg;
                    }
                } else if (wg.HasParent == false) {
                    if (wg.Anschaffungsdatum.Date >= von.Date &&
                        wg.Anschaffungsdatum.Date <= bis.Date &&
                        wg.BuchungHbCollection.Count == 0 &&
                        wg.BuchungSbCollection.Count == 0) {
                        return wg;
                    }
                }
            }
            return null;
        }

        protected override void BeginTransaction() {
            // foreach casts every element to ITransactableObject, so an element that does not
            // implement it throws InvalidCastException.
            foreach (ITransactableObject obj in this.afaArtCollection) {
                obj.Begin();
            }
            foreach (ITransactableObject obj in this.wgEstBereichCollection) {
                obj.Begin();
            }
            // Enumerating the accounts sorts them and includes flagged ones, so they take part in
            // the transaction too.
            foreach (ITransactableObject obj in this.wgKontoCollection) {
                obj.Begin();
            }
            // The base class runs after all elements have begun. Commit and rollback follow the
            // same order: AfA types, EST areas, accounts, then base.
            base.BeginTransaction();
        }

        protected override void CommitTranscation() {
            foreach (ITransactableObject obj in this.afaArtCollection) {
                obj.Commit();
            }
            foreach (ITransactableObject obj in this.wgEstBereichCollection) {
                obj.Commit();
            }
            foreach (ITransactableObject obj in this.wgKontoCollection) {
                obj.Commit();
            }
            // Committed in the same order as in BeginTransaction.
            base.CommitTranscation();
        }

        protected override void RollbackTransaction() {
            foreach (ITransactableObject obj in this.afaArtCollection) {
                obj.Rollback();
            }
            foreach (ITransactableObject obj in this.wgEstBereichCollection) {
                obj.Rollback();
            }
            foreach (ITransactableObject obj in this.wgKontoCollection) {
                obj.Rollback();
            }
            // The base class is rolled back last, after every element has restored its own state.
            base.RollbackTransaction();
        }
    }
}
