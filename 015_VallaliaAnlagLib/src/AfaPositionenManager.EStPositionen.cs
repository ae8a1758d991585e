/*
 * Builds the income-tax view of a Mandant's depreciation positions. GetEinkommensteuerPositionen
 * reads the position rows with LoadAfaWgEstPositionen and attaches AfA types and allowed special
 * depreciations. It then fills the object graph level by level: positions get their ESt-Bereiche
 * through date-based Zuordnungen, and Wirtschaftsgüter are hung under each Bereich.
 * CheckSetEStPositionen adds a default position and Bereich for the Mandant's Anlage when none is
 * stored. Each level collects its ids from the level above in the shared AfaWgPositionCollection,
 * so the loading calls must run in the order shown. LoadWgEstBereich and LoadWgListe do the same
 * loading for a single position or Bereich, one query per Zuordnung.
 */
using Vallalia.BusinessObjects;
using Vallalia.Data;
using Vallalia.Data.BusinessData;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Vallalia.Anlag.Lib
{
	public partial class AfaPositionenManager : WgPositionManager
	{
        /// <summary>
        /// Returns every non-deleted position of the Mandant with its AfA types, allowed special
        /// depreciations, ESt-Bereiche, Wirtschaftsgüter and bookings. Positions are read eagerly
        /// into the collection before anything is attached to them.
        /// </summary>
        public AfaWgPositionCollection GetEinkommensteuerPositionen(AfaMandant afaMandant)
        {
            // A null Mandant throws ArgumentNullException before any database access.
            if (afaMandant == null)
            {
                throw new ArgumentNullException(nameof(afaMandant));
            }

            AfaWgPositionCollection result = new AfaWgPositionCollection();
            // The law collection is loaded once and reused below. It resolves AfA types per
            // position and, in LoadEStWgListe, the AfaArt ids of every Wirtschaftsgut without
            // further queries.
            AfaGesetzeManager gm = GetManager<AfaGesetzeManager>();
            AfaAfaGesetzCollection alleGesetze = gm.LoadGesetze();

            // AddRange enumerates the lazy iterator to the end, so the data reader is opened and
            // closed here. The loop below then works on materialised objects only.
            result.AddRange(LoadAfaWgEstPositionen<AfaWgPosition>(afaMandant.Id, false));

            foreach (AfaWgPosition p in result)
            {
                // Only positions flagged as income-tax positions receive AfA types. Other rows
                // stay in the result without them.
                if (p.IsEinkommensteuer)
                {
                    foreach (AfaAfaArt art in gm.LoadPositionAfaArten(p, alleGesetze))
                    {
                        p.AddAfaArt(art);
                    }
                }
            }

            // The allowed special depreciations are loaded with an empty id collection and the
            // current time as reference date. Each one then gets its properties loaded in the loop
            // below.
            result.AddErlaubteSonderafas(GetManager<AfaArtErlaubteSAfaManager>().LoadList<AfaAfaArtErlaubteSAfa>([], DateTime.Now));

            foreach (AfaAfaArtErlaubteSAfa s in result.GetErlaubteSonderafas())
            {
                GetManager<AfaArtErlaubteSAfaManager>().LoadAllProperties(s, false);
            }

            // The order of these four calls matters. Bereiche must be attached first, because
            // CheckSetEStPositionen checks the existing Bereiche and LoadEStWgListe reads
            // BereichsIds from the collection. A Bereich added by CheckSetEStPositionen is
            // therefore also included when the Wirtschaftsgüter are loaded.
            LoadWgEstBereiche(result);
            CheckSetEStPositionen(afaMandant, result);
            LoadEStWgListe(result, GliederungsdatenEnum.Wirtschaftsgut, alleGesetze, afaMandant);
            LoadBuchungen(result, afaMandant);

            return result;
        }

        /// <summary>
        /// Ensures the collection holds a position for the Mandant's ESt-Anlage and that the
        /// Mandant's own Bereich is attached to it. Positions created here get a fixed Guid, a
        /// fixed label and a sort index: Anlage N 0, V+V 1, G 2, L 3, S 4. Any Anlage value not
        /// matched by a branch leaves the collection unchanged.
        /// </summary>
        private void CheckSetEStPositionen(AfaMandant afaMandant, AfaWgPositionCollection col)
        {
            // Marks a freshly created position so it is added to the collection once, after its
            // Bereich has been attached. A position found in the collection is never added a
            // second time.
            bool isNew = false;

            // The first branch runs only when the collection does not yet report the Mandant's
            // Anlage. The else branch at the end only tops up the Bereich of an existing V+V or G
            // position.
            if (!col.ExistEStAnlage(afaMandant.EStAnlage))
            {
                // Taxpayer and spouse share one Anlage N position under the same Guid. Whichever
                // role comes first creates it, and the other role only adds its own Bereich to the
                // existing position.
                if (afaMandant.EStAnlage == Anlagen.AnlageNSpfl)
                {
                    AfaWgPosition p = col.FindPosition(AnlageNGuid);
                    if (p == null)
                    {
                        p = new()
                        {
                            PosGuid = AnlageNGuid,
                            Bezeichnung = "Anlage N",
                            IsEinkommensteuer = true,
                            MandantenNummer = afaMandant.Nummer,
                            MandantId = afaMandant.Id,
                            Sichtbar = true,
                            SortierIndex = 0
                        };
                        isNew = true;
                    }
                    // The taxpayer Bereich is added with a fixed id and label, not with the
                    // Mandant's cockpit Bereich.
                    p.AddAfaWgEstBereich(Steuerpflichtiger, "Steuerpflichtiger");
                    if (isNew)
                    {
                        col.Add(p);
                        isNew = false;
                    }
                }
                else if (afaMandant.EStAnlage == Anlagen.AnlageNEp)
                {
                    AfaWgPosition p = col.FindPosition(AnlageNGuid);
                    if (p == null)
                    {
                        isNew = true;
                        p = new()
                        {
                            PosGuid = AnlageNGuid,
                            Bezeichnung = "Anlage N",
                            IsEinkommensteuer = true,
                            MandantenNummer = afaMandant.Nummer,
                            MandantId = afaMandant.Id,
                            Sichtbar = true,
                            SortierIndex = 0
                        };
                    }
                    // Same as the taxpayer case, but with the spouse Bereich.
                    p.AddAfaWgEstBereich(Ehepartner, "Ehepartner");
                    if (isNew)
                    {
                        col.Add(p);
                        isNew = false;
                    }
                }
                else if (afaMandant.EStAnlage == Anlagen.AnlageVV
                    || afaMandant.EStAnlage == Anlagen.AnlageVVErhoeht
                    || afaMandant.EStAnlage == Anlagen.AnlageVVBeweglich)
                {
                    AfaWgPosition p = col.FindPosition(AnlageVVGuid);
                    if (p == null)
                    {
                    
                        p = new()
                        {
                            PosGuid = AnlageVVGuid,
                            Bezeichnung = "Anlage V+V",
                            IsEinkommensteuer = true,
                            MandantenNummer = afaMandant.Nummer,
                            MandantId = afaMandant.Id,
                            Sichtbar = true,
                            SortierIndex = 1
                        };
                    }
                    // The cockpit Bereich is attached only when the Mandant has one (non-empty
                    // Guid) and no position in the collection already carries a Bereich with that
                    // Guid. This stops the same Bereich from appearing twice.
                    if (afaMandant.MandCockpitPositionGuid != Guid.Empty && col.FindEStBereich(afaMandant.MandCockpitPositionGuid) == null)
                    {
                        p.AddAfaWgEstBereich(afaMandant.MandCockpitPositionGuid, afaMandant.MandEStBereichsbezeichnung);
                    }
                    // Unlike the N branches, insertion is decided by asking the collection for
                    // AnlageVVGuid, not by an isNew flag.
                    if (!col.ExistEStAnlage(AnlageVVGuid))
                    {
                        col.Add(p);
                    }
                }
                else if (afaMandant.EStAnlage == Anlagen.AnlageG)
                {
                    // Anlage G, L and S always get a new position here, without searching for an
                    // existing one. These positions are also flagged as movable and have IAB
                    // visibility switched on.
                    AfaWgPosition p = new()
                    {
                        PosGuid = AnlageG,
                        Bezeichnung = "Anlage G",
                        IsEinkommensteuer = true,
                        MandantenNummer = afaMandant.Nummer,
                        MandantId = afaMandant.Id,
                        Sichtbar = true,
                        IabSichtbar = true,
                        IsBeweglich = true,
                        SortierIndex = 2
                    };
                    if (afaMandant.MandCockpitPositionGuid != Guid.Empty && col.FindEStBereich(afaMandant.MandCockpitPositionGuid) == null)
                    {
                        p.AddAfaWgEstBereich(afaMandant.MandCockpitPositionGuid, afaMandant.MandEStBereichsbezeichnung);
                    }
                    col.Add(p);
                }
                else if (afaMandant.EStAnlage == Anlagen.AnlageL)
                {
                    AfaWgPosition p = new()
                    {
                        PosGuid = AnlageL,
                        Bezeichnung = "Anlage L",
                        IsEinkommensteuer = true,
                        MandantenNummer = afaMandant.Nummer,
                        MandantId = afaMandant.Id,
                        Sichtbar = true,
                        IsBeweglich = true,
                        IabSichtbar = true,
                        SortierIndex = 3
                    };
                    if (afaMandant.MandCockpitPositionGuid != Guid.Empty && col.FindEStBereich(afaMandant.MandCockpitPositionGuid) == null)
                    {
                        p.AddAfaWgEstBereich(afaMandant.MandCockpitPositionGuid, afaMandant.MandEStBereichsbezeichnung);
                    }
                    col.Add(p);
                }
                else if (afaMandant.EStAnlage == Anlagen.AnlageS)
                {
                    AfaWgPosition p = new()
                    {
                        PosGuid = AnlageS,
                        Bezeichnung = "Anlage S",
                        IsEinkommensteuer = true,
                        MandantenNummer = afaMandant.Nummer,
                        MandantId = afaMandant.Id,
                        Sichtbar = true,
                        IsBeweglich = true,
                        IabSichtbar = true,
                        SortierIndex = 4
                    };
                    if (afaMandant.MandCockpitPositionGuid != Guid.Empty && col.FindEStBereich(afaMandant.MandCockpitPositionGuid) == null)
                    {
                        p.AddAfaWgEstBereich(afaMandant.MandCockpitPositionGuid, afaMandant.MandEStBereichsbezeichnung);
                    }
                    col.Add(p);
                }
            }
            else
            {
                // Here the Anlage already exists in the collection. Only plain AnlageVV and
                // AnlageG receive the missing cockpit Bereich, with the same non-empty and
                // not-yet-present checks as above.
                if (afaMandant.EStAnlage == Anlagen.AnlageVV)
                {
                    AfaWgPosition p = col.FindPosition(AnlageVVGuid);
                    if (afaMandant.MandCockpitPositionGuid != Guid.Empty && col.FindEStBereich(afaMandant.MandCockpitPositionGuid) == null)
                    {
                        p.AddAfaWgEstBereich(afaMandant.MandCockpitPositionGuid, afaMandant.MandEStBereichsbezeichnung);
                    }
                }
                if (afaMandant.EStAnlage == Anlagen.AnlageG)
                {
                    AfaWgPosition p = col.FindPosition(AnlageG);
                    if (afaMandant.MandCockpitPositionGuid != Guid.Empty && col.FindEStBereich(afaMandant.MandCockpitPositionGuid) == null)
                    {
                        p.AddAfaWgEstBereich(afaMandant.MandCockpitPositionGuid, afaMandant.MandEStBereichsbezeichnung);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the position rows of one Mandant as a lazy iterator. The query runs only when
        /// enumeration starts, and the reader is disposed when enumeration ends or the enumerator
        /// is disposed.
        /// </summary>
        public IEnumerable<T> LoadAfaWgEstPositionen<T>(long mandId, bool includeDeleted) where T : AfaWgPosition, new()
        {
            DbCommand cmd = Pool.CreateCommand();
            // The column order here fixes the ordinals read in FromReaderPosition. Adding,
            // removing or reordering a column needs the same change there.
            string fields = $"wgp.id, wgp.erstelltVon, wgp.erstelltAm, wgp.geaendertVon, wgp.geaendertAm, wgp.geloescht, " +
                $"wgp.WgPosGuid, wgp.Bezeichnung, wgp.Sichtbar, wgp.SortierIndex, wgp.MandantenNummer, wgp.GebaeudeDatenSichtbar, wgp.GrundstueckDatenSichtbar, wgp.KfzDatenSichtbar, wgp.SonderAfaSichtbar, wgp.IABSichtbar, wgp.FoerdermittelSichtbar, " +
                $"wgp.IsEinkommensteuer, wgp.mandid, wgp.IsBeweglich, wgp.MandantId, wgp.IsArchiv, wgp.PositionsTyp";
            // Unless includeDeleted is set, rows whose geloescht is NULL or 0 both count as not
            // deleted. The Mandant is matched on the mandid column through a parameter.
            cmd.CommandText = $"SELECT {fields} FROM {StandardFromList} wgp " +
                $"WHERE wgp.mandid = @mandid" + (!includeDeleted ? " AND (wgp.geloescht IS NULL OR wgp.geloescht = 0) " : "");
           
            // ADO.NET CommandTimeout is in seconds, so the query may run for up to 20 minutes
            // before it fails.
            cmd.CommandTimeout = 1200;
            cmd.AddParameter(System.Data.DbType.Int64, "mandid").Value = mandId;

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                    yield return FromReaderPosition<T>(reader);
            }
        }

        #region Private Methoden

        /// <summary>
        /// Attaches ESt-Bereiche to all positions in two passes. The first pass collects every
        /// Bereich id referenced by the Zuordnungen so the Bereiche can be loaded in one batch. The
        /// second pass hangs them under their positions. An empty collection does nothing.
        /// </summary>
        private void LoadWgEstBereiche(AfaWgPositionCollection col)
        {
            List<long> ids = new List<long>(col.PositionIds);

            if (ids.Count > 0)
            {
                WgEstBereichManager mgr = GetManager<WgEstBereichManager>();

                // Zuordnungen are read for all position ids at once, with the current time as
                // reference date, and are keyed by position id.
                Dictionary<long, StichtagZuordnungCollection<AfaWgEstBereich>> zuordnungen = LoadZuordnungCollection<AfaWgEstBereich>(ids.ToArray(), DateTime.Now, false, "wgposition", "wgestbereiche");
                List<long> bereichsIds = new List<long>();

                foreach (StichtagZuordnungCollection<AfaWgEstBereich> z in zuordnungen.Values)
                {
                    foreach (StichtagZuordnung<AfaWgEstBereich> bez in z)
                    {
                        bereichsIds.Add(bez.EigenschaftId);
                    }
                }

                Dictionary<long, AfaWgEstBereich> bereiche = mgr.LoadList<AfaWgEstBereich>(bereichsIds);

                AfaWgEstBereich bereich = null;

                // A Zuordnung is skipped when its position is not in the collection or its Bereich
                // was not returned by the batch load. A Bereich marked deleted is linked to the
                // Zuordnung but not added to the position.
                foreach (KeyValuePair<long, StichtagZuordnungCollection<AfaWgEstBereich>> kvp in zuordnungen)
                {
                    AfaWgPosition pos = col.FindPositionPerId(kvp.Key);
                    if (pos != null)
                    {
                        foreach (StichtagZuordnung<AfaWgEstBereich> bez in kvp.Value)
                        {
                            if (bereiche.TryGetValue(bez.EigenschaftId, out bereich))
                            {
                                ((IStichtagZuordnung)bez).Eigenschaft = bereich;
                                if (!bez.Eigenschaft.Geloescht)
                                {
                                    pos.AddAfaWgEstBereich(bez);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-position variant of LoadWgEstBereiche. It skips Zuordnungen marked deleted and
        /// issues one Bereich query per remaining Zuordnung instead of one batch.
        /// </summary>
        private void LoadWgEstBereich(AfaWgPosition item)
        {
            Dictionary<long, StichtagZuordnungCollection<AfaWgEstBereich>> zuordnungen = LoadZuordnungCollection<AfaWgEstBereich>(new long[] { item.Id }, DateTime.Now, false, "wgposition", "wgestbereiche"); ;
            WgEstBereichManager mgr = GetManager<WgEstBereichManager>();
            if (zuordnungen.TryGetValue(item.Id, out StichtagZuordnungCollection<AfaWgEstBereich> zuN))
            {
                foreach (StichtagZuordnung<AfaWgEstBereich> z in zuN)
                {
                    if (!z.Geloescht)
                    {
                        IStichtagZuordnung stz = z;
                        var bereiche = mgr.LoadList<AfaWgEstBereich>(new long[] { z.EigenschaftId });
                        // The Bereich is looked up by plain indexing, so it must be present in the
                        // loaded dictionary. The batch variant uses TryGetValue instead.
                        stz.Eigenschaft = bereiche[z.EigenschaftId];
                        if (!stz.Eigenschaft.Geloescht)
                        {
                            item.AddAfaWgEstBereich(z);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the Wirtschaftsgüter of a single Bereich, one query per non-deleted Zuordnung.
        /// Each Wirtschaftsgut gets its parent, its AfA types with their validity periods and
        /// calculation data, and its bookings. Unlike LoadEStWgListe, it takes the AfA types from
        /// the database rather than from a preloaded law collection.
        /// </summary>
        private void LoadWgListe(AfaWgEstBereich item)
        {
            Dictionary<long, StichtagZuordnungCollection<AfaWirtschaftsgut>> zuordnungen = LoadZuordnungCollection<AfaWirtschaftsgut>(new long[] { item.Id }, DateTime.Now, false, "wgestbereich", "wgestliste");
            WirtschaftsgutManager mgr = GetManager<WirtschaftsgutManager>();
            AfaArtManager amgr = GetManager<AfaArtManager>();
            var gueltigkeitManager = GetManager<AfaArtGueltigkeitManager>();
            if (zuordnungen.TryGetValue(item.Id, out StichtagZuordnungCollection<AfaWirtschaftsgut> wgNr))
            {
                foreach (StichtagZuordnung<AfaWirtschaftsgut> z in wgNr)
                {
                    if (!z.Geloescht)
                    {
                        IStichtagZuordnung stz = z;
                        var wgs = mgr.LoadList<AfaWirtschaftsgut>(new long[] {z.EigenschaftId});

                        stz.Eigenschaft = wgs[z.EigenschaftId];

                        this.GetManager<WirtschaftsgutManager>().LoadParentWg(z.Eigenschaft, true);
                        this.GetManager<WirtschaftsgutManager>().LoadAfaArt(z.Eigenschaft, true);
                        // The transfer source Mandant and source Wirtschaftsgut are loaded only
                        // when their ids are positive. A value of 0 means there is no transfer.
                        if (z.Eigenschaft.UebergabeQuellmandantId > 0)
                        {
                            this.GetManager<WirtschaftsgutManager>().LoadUebergabeQuellmandant(z.Eigenschaft, true);
                        }
                        if (z.Eigenschaft.UebergabeQuellWirtschaftsgut.Id > 0)
                        {
                            this.GetManager<WirtschaftsgutManager>().LoadUebergabeQuellWirtschaftsgut(z.Eigenschaft, true);
                        }
                        // Each of the three AfA types (standard, HGB and special) is handled the
                        // same way when present. Its validity periods are loaded, and then the
                        // EStG calculation for every period.
                        if (z.Eigenschaft.AfaArt != null)
                        {
                            amgr.LoadGueltigkeiten(z.Eigenschaft.AfaArt, true);
                            foreach(var gueltigkeit in z.Eigenschaft.AfaArt.Gueltigkeiten)
                            {
                                gueltigkeitManager.LoadBerechnungEStG(gueltigkeit.Eigenschaft, true);
                            }
                        }
                        this.GetManager<WirtschaftsgutManager>().LoadAfaArtHGB(z.Eigenschaft, true);
                        if (z.Eigenschaft.AfaArtHGB != null)
                        {
                            amgr.LoadGueltigkeiten(z.Eigenschaft.AfaArtHGB, true);
                            foreach (var gueltigkeit in z.Eigenschaft.AfaArtHGB.Gueltigkeiten)
                            {
                                gueltigkeitManager.LoadBerechnungEStG(gueltigkeit.Eigenschaft, true);
                            }
                        }
                        this.GetManager<WirtschaftsgutManager>().LoadAfaArtSonder(z.Eigenschaft, true);
                        if (z.Eigenschaft.AfaArtSonder != null)
                        {
                            amgr.LoadGueltigkeiten(z.Eigenschaft.AfaArtSonder, true);
                            foreach (var gueltigkeit in z.Eigenschaft.AfaArtSonder.Gueltigkeiten)
                            {
                                gueltigkeitManager.LoadBerechnungEStG(gueltigkeit.Eigenschaft, true);
                            }
                        }

                        if (!stz.Eigenschaft.Geloescht)
                        {
                            // Both booking sets are loaded only for a Wirtschaftsgut not marked
                            // deleted.
                            z.Eigenschaft.AddRangeAfaBuchungHb(AfaLoader.LoadAfaBuchungen(Pool, z.Eigenschaft.Id).Values);
                            z.Eigenschaft.AddRangeAfaBuchungSb(AfaLoader.LoadAfaBuchungenSB(Pool, z.Eigenschaft.Id).Values);
                            // A Wirtschaftsgut is added to the Bereich only if it has at least one
                            // SB booking. One with none is loaded but left out. Both Changed flags
                            // are cleared first, so it enters the Bereich marked unchanged.
                            if (z.Eigenschaft.BuchungenSbCount > 0)
                            {
                                z.Eigenschaft.Changed = false;
                                z.Changed = false;
                                item.AddAfaWg(z);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Batch loader for the Wirtschaftsgüter of every Bereich in the collection. It collects
        /// all Wirtschaftsgut ids from the Zuordnungen. Then it loads the objects and their change
        /// histories in one call each, and attaches each loaded, non-deleted Wirtschaftsgut with
        /// its detail data to its Bereich.
        /// </summary>
        private void LoadEStWgListe(AfaWgPositionCollection col, GliederungsdatenEnum datenToLoad, AfaAfaGesetzCollection alleGesetze, AfaMandant stammMandant)
        { 
            // BereichsIds reflects the Bereiche attached so far. That is why
            // GetEinkommensteuerPositionen must call LoadWgEstBereiche and CheckSetEStPositionen
            // first. With no Bereiche the method does nothing.
            List<long> ids = new List<long>(col.BereichsIds);

            if (ids.Count > 0)
            {
                Dictionary<long, StichtagZuordnungCollection<AfaWirtschaftsgut>> zuordnungen = LoadZuordnungCollection<AfaWirtschaftsgut>(ids.ToArray(), DateTime.Now, false, "wgestbereich", "wgestliste");
                WirtschaftsgutManager mgr = GetManager<WirtschaftsgutManager>();
                AfaArtManager amgr = GetManager<AfaArtManager>();
                AfaArtGueltigkeitManager ggMgr = GetManager<AfaArtGueltigkeitManager>();
                AfaWirtschaftsgutChangesManager wgcM = GetManager<AfaWirtschaftsgutChangesManager>();
                // An empty changes collection is kept when there are no Wirtschaftsgut ids, so the
                // collection is never null.
                AfaWirtschaftsgutChangesCollection wgCC = new AfaWirtschaftsgutChangesCollection();
                AfaWgDokumentManager docM = GetManager<AfaWgDokumentManager>();

                List<long> wgIds = new List<long>();

                foreach (StichtagZuordnungCollection<AfaWirtschaftsgut> z in zuordnungen.Values)
                {
                    foreach (StichtagZuordnung<AfaWirtschaftsgut> bez in z)
                    {
                        wgIds.Add(bez.EigenschaftId);
                    }
                }
                Dictionary<long, AfaWirtschaftsgut> wirtschaftsgueter = null;
                if (wgIds.Count > 0)
                {
                    wirtschaftsgueter = mgr.LoadList<AfaWirtschaftsgut>(wgIds);
                    wgCC = wgcM.GetWirtschaftsgutChangesCollection(wgIds, false, alleGesetze);
                }

                AfaWirtschaftsgut item = null;

                foreach (KeyValuePair<long, StichtagZuordnungCollection<AfaWirtschaftsgut>> kvp in zuordnungen)
                {
                    AfaWgEstBereich bereich = col.FindBereichPerId(kvp.Key);
                    if (bereich != null)
                    {
                        foreach (StichtagZuordnung<AfaWirtschaftsgut> bez in kvp.Value)
                        {
                            // A Zuordnung is skipped when its Wirtschaftsgut was not loaded or is
                            // marked deleted.
                            if (wirtschaftsgueter.TryGetValue(bez.EigenschaftId, out item) && !item.Geloescht)
                            {
                                // Each item takes only its own entries from the change history
                                // that was loaded in one batch.
                                item.AddWirtschaftsgutChangesRange(wgCC.GetChangesOfWirtschaftsgut(item.Id));
                                this.GetManager<WirtschaftsgutManager>().LoadFoerdermittelDaten(item, true);
                                this.GetManager<WirtschaftsgutManager>().LoadGebDaten(item, true);
                                this.GetManager<WirtschaftsgutManager>().LoadGrStueckDaten(item, true);
                                this.GetManager<WirtschaftsgutManager>().LoadKfzDaten(item, true);
                                this.GetManager<WirtschaftsgutManager>().LoadKostenstelle(item, true);
                                this.GetManager<WirtschaftsgutManager>().LoadKostentraeger(item, true);
                                this.GetManager<WirtschaftsgutManager>().LoadParentWg(item, true);
                                this.GetManager<WirtschaftsgutManager>().LoadStandort(item, true);
                                this.GetManager<WirtschaftsgutManager>().LoadWgStandort(item, true);
                                // The Zuordnung id is copied onto the Wirtschaftsgut, so the item
                                // can be traced back to the Zuordnung it was loaded through.
                                item.ZuordnungId = bez.Id;
                                ((IStichtagZuordnung)bez).Eigenschaft = item;
                                var m = bez;

                                // AfA types are resolved in memory from the law collection passed
                                // in, by id. Each resolved type clears the Changed flags of the
                                // Wirtschaftsgut and the Zuordnung, so resolving it does not leave
                                // them marked as edited. An id of 0 leaves the type unset.
                                if (bez.Eigenschaft.AfaArtId > 0)
                                {
                                    bez.Eigenschaft.AfaArt = alleGesetze.FindAfaArtPerId(bez.Eigenschaft.AfaArtId);
                                    bez.Eigenschaft.Changed = false;
                                    bez.Changed = false;
                                }
                                if (bez.Eigenschaft.AfaArtHGBId > 0)
                                {
                                    bez.Eigenschaft.AfaArtHGB = alleGesetze.FindAfaArtPerId(bez.Eigenschaft.AfaArtHGBId);
                                    bez.Eigenschaft.Changed = false;
                                    bez.Changed = false;
                                }
                                if (bez.Eigenschaft.AfaArtSonderId > 0)
                                {
                                    bez.Eigenschaft.AfaArtSonder = alleGesetze.FindAfaArtPerId(bez.Eigenschaft.AfaArtSonderId);
                                    bez.Eigenschaft.Changed = false;
                                    bez.Changed = false;
                                }

                                bez.Eigenschaft.AddDokumenteRange(docM.LoadWirtschaftsgutDokumente(bez.Eigenschaft.Id, false));
                                if (!m.Eigenschaft.Geloescht)
                                {
                                    bereich.AddAfaWg(bez);
                                }
                            }
                        }
                    }
                }

                // The second pass runs after every Bereich is filled, because the IAB link may
                // point to a Wirtschaftsgut under another Bereich. For example, a Wirtschaftsgut
                // with IABId 42 gets the Wirtschaftsgut with id 42 found anywhere in the
                // collection. Every ESt Wirtschaftsgut also gets the Mandant as its StammMandant.
                foreach (AfaWirtschaftsgut wg in col.EStWirtschaftsgueter)
                {
                    wg.StammMandant = stammMandant;
                    if (wg.IABId > 0)
                    {
                        wg.IabWg = col.FindWirtschaftsgut(wg.IABId);
                        wg.Changed = false;
                    }
                }
            }


        }

        /// <summary>
        /// Maps one row of the position query onto a new item. Ordinals 0 to 22 follow the column
        /// list built in LoadAfaWgEstPositionen. BeginInit and EndInit enclose all the property
        /// assignments.
        /// </summary>
        private T FromReaderPosition<T>(DbDataReader reader) where T : AfaWgPosition, new()
        {
            T item = new T();
            item.BeginInit();
            item.Id = VallaliaSQLValues.GetLong(reader, 0);
            item.ErstelltVon = VallaliaSQLValues.GetString(reader, 1);
            item.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 2);
            item.GeaendertVon = VallaliaSQLValues.GetString(reader, 3);
            item.GeaendertAm = VallaliaSQLValues.GetDateTime(reader, 4);
            item.Geloescht = VallaliaSQLValues.GetBoolean(reader, 5);

            item.PosGuid = VallaliaSQLValues.GetGuid(reader, 6);
            item.Bezeichnung = VallaliaSQLValues.GetString(reader, 7);
            item.Sichtbar = VallaliaSQLValues.GetBoolean(reader, 8);
            item.SortierIndex = VallaliaSQLValues.GetShort(reader, 9);
            item.MandantenNummer = VallaliaSQLValues.GetInt(reader, 10);
            item.GebaeudeDatenSichtbar = VallaliaSQLValues.GetBoolean(reader, 11);
            item.GrundstueckDatenSichtbar = VallaliaSQLValues.GetBoolean(reader, 12);
            item.KfzDatenSichtbar = VallaliaSQLValues.GetBoolean(reader, 13);
            item.SonderAfaSichtbar = VallaliaSQLValues.GetBoolean(reader, 14);
            item.IabSichtbar = VallaliaSQLValues.GetBoolean(reader, 15);
            item.FoerdermittelSichtbar = VallaliaSQLValues.GetBoolean(reader, 16);
            item.IsEinkommensteuer = VallaliaSQLValues.GetBoolean(reader, 17);
            item.MandId = VallaliaSQLValues.GetLong(reader, 18);
            item.IsBeweglich = VallaliaSQLValues.GetBoolean(reader, 19);
            item.MandantId = VallaliaSQLValues.GetInt(reader, 20);
            item.IsArchiv = VallaliaSQLValues.GetBoolean(reader, 21);
            // The integer column is cast directly to the AfaPositionsTyp enum, with no range
            // check.
            item.PositionsTyp = (AfaPositionsTyp)VallaliaSQLValues.GetInt(reader, 22);
            item.EndInit();

            return item;
        }
        #endregion
    }
}
