using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Income-tax area holding depreciable assets as date assignments, so an asset removed by flag
    /// keeps its assignment and can still be found.
    /// </summary>
    [Serializable]
    public class AfaWgEstBereich : WgEstBereich
    {
        private AfaWirtschaftsgutCollection wgCollection;

        #region Konstruktor

        public AfaWgEstBereich()
            : base()
        {
            // Created in the constructor, so every member below can use the collection without a
            // null check.
            wgCollection = new AfaWirtschaftsgutCollection();
        }

        #endregion Konstruktor

        #region Methoden

        /// <summary>
        /// Fügt das angegebene Wirtschaftsgut als <code>StichtagZuordnung</code> hinzu.
        /// </summary>
        public void AddAfaWg(StichtagZuordnung<AfaWirtschaftsgut> wg)
        {
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }

            wgCollection.Add(wg);
        }

        public void AddAfaWg(AfaWirtschaftsgut wg)
        {
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }

            // The new assignment gets only the asset set as its property, with no further dates
            // filled in here.
            IStichtagZuordnung stz = new StichtagZuordnung<AfaWirtschaftsgut>();
            stz.Eigenschaft = wg;
            AddAfaWg((StichtagZuordnung<AfaWirtschaftsgut>)stz);
        }

        public void RemoveWirtschaftsgutZuordnung(AfaWirtschaftsgut wg)
        {
            // Only flags the assignment as deleted. The asset stays in the collection and is still
            // counted and enumerated here.
            StichtagZuordnung<AfaWirtschaftsgut> stz = FindStichtagzuordnung(wg);
            if (stz != null)
            {
                stz.Geloescht = true;
            }
        }


        public void RemoveAfaWg(AfaWirtschaftsgut wg)
        {
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }

            // Unlike RemoveWirtschaftsgutZuordnung, this takes the asset out of the collection
            // itself.
            wgCollection.Remove(wg);
        }


        /// <summary>
        /// Diese Eigenschaft soll nicht verwendet werden. 
        /// Es darf nur noch innerhalb von Einkommensteuer-Anlag verwendet werden.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht verwenden, nur noch für Einkommensteuer-Anlag notwendig")]
        public override StichtagZuordnungCollection<Vallalia.Rechnungswesen.Wirtschaftsgut> WgEstListe
        {
            get { return base.WgEstListe; }
        }

        /// <summary>
        /// Gibt die <see cref="AfaWirtschaftsgut"/>e des Bereiches zurück.
        /// </summary>
        public IEnumerable<AfaWirtschaftsgut> Wirtschaftsgueter
        {
            get
            {
                foreach (AfaWirtschaftsgut wg in wgCollection)
                {
                    yield return wg;
                }
            }
        }

        public IEnumerable<AfaWirtschaftsgut> GetWirtschaftsgueter(Steuerarten steuerart)
        {
            foreach (AfaWirtschaftsgut wg in wgCollection)
            {
                // The filter is inverted. Passing Alle yields only assets whose tax type is Alle,
                // and any other value yields every asset whose tax type is not Alle, whatever that
                // value is.
                if (steuerart == Steuerarten.Alle)
                {
                    if (wg.Steuerart == steuerart)
                    {
                        yield return wg;
                    }
                }
                else
                {
                    if (wg.Steuerart != Steuerarten.Alle)
                    {
                        yield return wg;
                    }
                }
            }
        }


        /// <summary>
        /// Gibt die Anzahl der <see cref="AfaWirtschaftsgut"/>e innerhalb des Bereiches.
        /// </summary>
        public int CountWirtschaftsgueter
        {
            get
            {
                return wgCollection.Count;
            }
        }

        public int GetCountWirtschaftsgueter(Steuerarten steuerart)
        {
            int rtn = 0;

            foreach (AfaWirtschaftsgut wg in wgCollection)
            {
                // Uses the same inverted rule as GetWirtschaftsgueter, so the count matches that
                // enumeration for the same argument.
                if (steuerart == Steuerarten.Alle)
                {
                    if (wg.Steuerart == steuerart)
                    {
                        rtn++;
                    }
                }
                else
                {
                    if (wg.Steuerart != Steuerarten.Alle)
                    {
                        rtn++;
                    }
                }
            }

            return rtn;
        }


        /// <summary>
        /// Gibt die <see cref="StichtagZuordnung&lt;AfaWirtschaftsgut&gt;"/> für das übergebene Wirtschaftsgut zurück.
        /// oder <code>null</code> wenn kein Zuordnung existiert.
        /// </summary>
        public StichtagZuordnung<AfaWirtschaftsgut> FindStichtagzuordnung(AfaWirtschaftsgut wg)
        {
            if (wg == null)
            {
                throw new ArgumentNullException("wg");
            }

            return wgCollection.FindStichtagzuordnung(wg);
        }

        /// <summary>
        /// Prüft ob das Wirtschaftsgut mit der Id wirtschaftsgutId im Bereich vorhanden ist.
        /// </summary>
        public bool ExistWirtschaftsgut(long wirtschaftsgutId)
        {
            // Linear search by Id, so the cost grows with the number of assets in the area. It
            // returns false on an empty area.
            foreach (AfaWirtschaftsgut wg in wgCollection)
            {
                if (wg.Id == wirtschaftsgutId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gibt alle <see cref="AfaWirtschaftsgut"/>e des Bereiches zurück, die zum übergebenen Zeitpunkt
        /// für die Einkommensteuer noch abzuschreiben sind.
        /// </summary>
        public IEnumerable<AfaWirtschaftsgut> GetAbzuschreibendeWgESt(DateTime zeitpunkt)
        {
            foreach (AfaWirtschaftsgut wg in wgCollection)
            {
                // Parent assets and assets not subject to income tax are skipped before the
                // detailed check runs.
                if (!wg.IsParent && wg.IsEinkommensteuer && CheckIsAbzuschreibenESt(wg, zeitpunkt))
                {
                    yield return wg;
                }
            }
        }

        /// <summary>
        /// Prüft ob das Wirtschaftsgut zum übergebenen Zeitpunkt noch abzuschreiben ist.
        /// 
        /// Nicht abgeschrieben wird, wenn
        ///       - das Anschaffungsdatum oder die Anschaffungsbuchung nach dem Zeitpunkt liegt
        ///       - das Wirtschaftsgut temporär ist
        ///       - keine zum Anschaffungsdatum gültige AfA-Art existiert
        ///       - die Abschreibung erst nach dem Zeitpunkt beginnt und das erste Jahr ganz gerechnet wird
        ///       - die letzte Buchung weder Restbuchwert (5) noch Umbenennung (28) ist, AfaLaufend == AfaGebucht
        ///         und MonateRestnutzung == 0 oder BuchwertAktuell == 0
        ///       - keine Buchungen vorhanden sind
        ///       - am Zeitpunkt ein Abgang (6, 20, 22) gebucht ist
        ///       - zum Ende des aktuellen AfA-Zeitraums bereits eine Abschreibung gebucht ist
        /// </summary>
        private bool CheckIsAbzuschreibenESt(AfaWirtschaftsgut wg, DateTime zeitpunkt)
        {

            // Only the date part is compared. An asset acquired later on the same day as zeitpunkt
            // still counts as acquired.
            if (wg.Anschaffungsdatum.Date > zeitpunkt.Date)
            {
                return false;
            }

            if (wg.AnschaffungsbuchungSb == null || wg.AnschaffungsbuchungSb.Buchungsdatum > zeitpunkt.Date)
            {
                return false;
            }

            if (wg.IsTemporaeresWg)
            {
                return false;
            }


            if (wg.AktuelleAfaArtSb == null)
            {
                return false;
            }

            // The validity must cover the acquisition date, not zeitpunkt. An asset bought in a
            // year with no valid depreciation type is never depreciated, even if a valid type
            // exists today.
            if (wg.AktuelleAfaArtSb.Gueltigkeiten.Find(find => find.Eigenschaft.AfaArtGueltigVon.Date <= wg.Anschaffungsdatum.Date && find.Eigenschaft.AfaArtGueltigBis.Date >= wg.Anschaffungsdatum.Date) == null)
            {
                return false;
            }


            // The same lookup is repeated. The check above guarantees a match, so Eigenschaft is
            // taken without a null test.
            AfaArtGueltigkeit art = wg.AktuelleAfaArtSb.Gueltigkeiten.Find(find => find.Eigenschaft.AfaArtGueltigVon.Date <= wg.Anschaffungsdatum.Date && find.Eigenschaft.AfaArtGueltigBis.Date >= wg.Anschaffungsdatum.Date).Eigenschaft;
            // If the first year counts as a whole year, depreciation that starts after zeitpunkt
            // means nothing is due yet. With other first-year rules the asset stays a candidate.
            if (wg.BeginnAbschreibung > zeitpunkt.Date && art != null && art.BerechnungEStG != null)
            {
                if (art.BerechnungEStG.ErstesJahr == AfaErstesJahr.Ganzes)
                {
                    return false;
                }
            }


            #region simple Ausnahmen

            AfaBuchungEStG letzteBuchung = wg.LetzteBuchungSb(zeitpunkt);

            if (letzteBuchung != null) //es gibt eine letzte AfA-Buchung
            {
                // Residual book value and renaming postings are excluded here, so an asset whose
                // last posting is one of these is not treated as fully written off.
                if ((letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Restbuchwert) &&
                    (letzteBuchung.AfaBuchungsart != AfaWgBuchungsart.Umbenennung))
                {
                    if (letzteBuchung.AfaLaufend == letzteBuchung.AfaGebucht)
                    {
                        // Fully written off means the running and the posted depreciation agree,
                        // and either no months of useful life remain or the book value is zero.
                        if ((letzteBuchung.MonateRestnutzung == 0) ||
                        (letzteBuchung.BuchwertAktuell == 0))
                        {
                            return false;
                        }
                    }
                }
            }
            #endregion

            // This test comes after the last-posting check. An asset with no postings fails here
            // even if the steps above let it through.
            if (wg.BuchungenSb == null || wg.BuchungenSbCount == 0)
            {
                return false;
            }

            bool out1 = false;
            // The postings are copied into a list so that List.Exists can search them.
            List<AfaBuchungEStG> buchungItemList = new List<AfaBuchungEStG>();
            foreach (AfaBuchungEStG item in wg.BuchungenSb)
            {
                buchungItemList.Add(item);
            }
            // A disposal of any of the three kinds posted on exactly zeitpunkt's date ends
            // depreciation. Disposals on other dates do not match this test.
            out1 = buchungItemList.Exists(item => ((item.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                                                             item.AfaBuchungsart == AfaWgBuchungsart.Abgang_sonstiges ||
                                                            item.AfaBuchungsart == AfaWgBuchungsart.Abgang_Verkauf) && item.Buchungsdatum.Date == zeitpunkt.Date));

            if (out1 == false)
            {
                // A depreciation already posted at the end of the client's current depreciation
                // period also blocks. This uses the current period, not zeitpunkt.
                out1 = wg.AbschreibungSb(wg.StammMandant.AktuellerAfaZeitraum.Ende, Buchungsarten.Abschreibung) != null;
            }

            if (out1 == false)
            {
                return true;
            }

            return false;
        }

        #endregion Methoden




        #region EigenschaftenIAB

        /// <summary>
        /// Gibt die <see cref="AfaWirtschaftsgut"/>e des Bereiches mit IAB zurück.
        /// </summary>
        public IEnumerable<AfaWirtschaftsgut> IabWirtschaftsgueter
        {
            get
            {
                foreach (AfaWirtschaftsgut wg in wgCollection)
                {
                    if (wg.IAB)
                    {
                        yield return wg;
                    }
                }
            }
        }

        #endregion Eigenschaften
    }
}
