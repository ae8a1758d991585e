/*
 * Assigns E-Bilanz structures (Gliederungen) to a client's fiscal years and saves the result. For
 * the taxonomy structure, a standard number is derived from the legal form valid at the fiscal
 * year's end and its XBRL branch. A structure with that number is looked up in the client's own
 * structures, then in the archive, then in the temporary set, and imported into the client. The
 * chosen taxonomy is then passed on to the client's other undeleted fiscal years. The trade-tax
 * structure uses the same client, archive and temporary search, keyed by the standard trade-tax
 * number for the year's E-Bilanz version.
 */
using Vallalia.Rechnungswesen.Xbrl;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Managerklasse zur Pflege von Gliederungen.
    /// </summary>
    public static class EBilanzGliederungManager
    {

        /// <summary>
        /// Only the start year counts: a year starting on 1 January 2016 gives true, and a year
        /// starting in 2015 gives false even if it ends in 2016.
        /// </summary>
        private static bool IsBilRugWj(Wirtschaftsjahr x) => x.Beginndatum.Year >= 2016;

        /// <summary>
        /// Returns 0 when no legal form is valid at the year's end date or when no XBRL branch
        /// matches its number; callers treat 0 as "no standard structure". The client's legal forms
        /// must already be loaded, which is why the callers load them first.
        /// </summary>
        private static int GetStandardGliederungNr(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
        {
            var mRechtsform = mandant.FindRechtsform(wirtschaftsjahr.Endedatum);
            if (mRechtsform == null)
                return 0;
            // The first branch whose number equals the legal form's XBRL branch decides the
            // result; the loop returns on that match.
            foreach (var branche in XBRLBranche.GetXbrlBranchen().Values)
            {
                if (branche.Nummer == mRechtsform.XbrlBranche)
                {
                    switch (branche.Branche)
                    {
                        // Commercial-law, hospital and care-facility branches use the
                        // supplementary taxonomy, which also distinguishes BilRUG years.
                        case XBRLBranchen.HGB:
                        case XBRLBranchen.HGBAblauf:
                        case XBRLBranchen.BilMoG:
                        case XBRLBranchen.BilRUG:
                        case XBRLBranchen.Krankenhaus:
                        case XBRLBranchen.Pflegeeinrichtung:
                            return Gliederung.StandardgliederungsnummerErgaenzungstaxonomie(
                                wirtschaftsjahr.EBilanzVersion, IsBilRugWj(wirtschaftsjahr));

                        // Municipal branches use the special taxonomy, which depends only on the
                        // E-Bilanz version.
                        case XBRLBranchen.Landkreis:
                        case XBRLBranchen.Gemeinde:
                            return Gliederung.StandardgliederungsnummerSpezialtaxonomie(wirtschaftsjahr.EBilanzVersion);

                        default:
                            return Gliederung.StandardgliederungsnummerTaxonomie(
                                wirtschaftsjahr.EBilanzVersion, IsBilRugWj(wirtschaftsjahr));
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Sicherstellen, dass Taxonomie-Gliederung entsprechend dem Rechtsformschlüssel zugewiesen ist.
        /// </summary>
        public static void CheckEBilanzGliederungenTax(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, global::Vallalia.ManagerPool pool)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (wirtschaftsjahr == null)
                throw new ArgumentNullException(nameof(wirtschaftsjahr));
            var updated = false;
            // Loads the taxonomy object when only its id is set, so the archive check below can
            // see its archive flag.
            if(wirtschaftsjahr.GliederungTaxonomieId > 0 
                && wirtschaftsjahr.GliederungTaxonomie == null)
            {
                pool.GetManager<WirtschaftsjahrManager>().LoadGliederungTaxonomie(wirtschaftsjahr, true);
            }
            
            // A year that points directly at an archive structure is moved to a client copy. The
            // client's existing structure with the same number is reused by id; otherwise the
            // archive structure is imported into the client.
            if (wirtschaftsjahr.GliederungTaxonomie != null &&
                wirtschaftsjahr.GliederungTaxonomie.ArchivKz == ArchivKennzeichnen.Archiv)
            {
                var mgr = pool.GetManager<GliederungManager>();
                var dGliederung = mgr.LoadGliederung(wirtschaftsjahr.GliederungTaxonomieId);
                long id;
                if ((id = mgr.ExistsGliederung(dGliederung.Nummer, mandant.Id)) > 0)
                {
                    wirtschaftsjahr.GliederungTaxonomieId = id;
                }
                else
                {
                    var gliederung = mgr.ImportGliederung(dGliederung, mandant.Id);
                    wirtschaftsjahr.GliederungTaxonomie = gliederung;
                }
                updated = true;
            }
            else if (wirtschaftsjahr.GliederungTaxonomieId == 0)
            {
                // Only reached when no taxonomy is assigned; the legal form must be loaded before
                // the standard number can be derived.
                if (!mandant.MandantRechtsformLoaded)
                    pool.GetManager<MandantManager>().LoadRechtsform(mandant);
                var mgr = pool.GetManager<GliederungManager>();
                GliederungBase stdGliederung = null;
                var gliederungNr = GetStandardGliederungNr(mandant, wirtschaftsjahr);
                if (gliederungNr > 0)
                {
                    // A null result means the client has no structure with this number yet, so the
                    // archive and then the temporary set are searched.
                    var mtj = mgr.LoadGliederung(gliederungNr, mandant.Id);
                    if (mtj == null)
                    {
                        foreach (var ac in mgr.LoadListArchiv(ArchivKennzeichnen.Archiv).Values)
                        {
                            if (ac.Nummer == gliederungNr)
                            {
                                stdGliederung = ac;
                                break;
                            }
                        }
                        if (stdGliederung == null)
                        {
                            // Unlike the archive loop, this loop has no break, so the last
                            // temporary structure with a matching number is the one used.
                            foreach (var ae in mgr.LoadListArchiv(ArchivKennzeichnen.Temporaer).Values)
                            {
                                if (ae.Nummer == gliederungNr)
                                {
                                    stdGliederung = ae;
                                }
                            }
                            if (stdGliederung != null)
                            {
                                var ort = mgr.LoadGliederung(stdGliederung.Id);
                                // A temporary structure is first imported into the archive, so the
                                // client import below always starts from an archive structure.
                                stdGliederung = mgr.ImportGliederung(ort, ArchivKennzeichnen.Archiv);
                            }
                        }
                        if (stdGliederung != null)
                        {
                            var tmpGliederung = mgr.LoadGliederung(stdGliederung.Id);
                            mtj = mgr.ImportGliederung(tmpGliederung, mandant.Id);
                            // The new client copy receives the eBilanz XBRL values of the client's
                            // structure that has the most such values.
                            CopyEBilanzXbrlValues(mandant.Id, mtj, pool);
                        }
                    }
                    if (mtj != null)
                    {
                        wirtschaftsjahr.GliederungTaxonomie = mtj;
                        updated = true;
                    }
                }
            }
            // Passes the taxonomy on to every undeleted fiscal year of the client that has a
            // different id. A year without a taxonomy takes it only if both years yield the same
            // standard number. A year with a taxonomy takes it only if that taxonomy is the
            // archive structure this year's client copy was imported from. Example: with BilRUG, a
            // 2015 year without a taxonomy may get a different standard number than a 2016 year,
            // and it is then left unchanged.
            if (wirtschaftsjahr.GliederungTaxonomieId > 0)
            {
                if (!mandant.MandantRechtsformLoaded)
                    pool.GetManager<MandantManager>().LoadRechtsform(mandant);
                foreach (var wj in mandant.Wirtschaftsjahre)
                {
                    if (!wj.Geloescht)
                    {
                        if (wirtschaftsjahr.GliederungTaxonomieId != wj.GliederungTaxonomieId)
                        {
                            if (wj.GliederungTaxonomieId != 0 ||
                                GetStandardGliederungNr(mandant, wirtschaftsjahr) == GetStandardGliederungNr(mandant, wj))
                            {
                                if (wj.GliederungTaxonomieId == 0 || 
                                   (wirtschaftsjahr.GliederungTaxonomie != null && 
                                    wj.GliederungTaxonomieId == wirtschaftsjahr.GliederungTaxonomie.ArchivGliederungId))
                                {
                                    // The object is assigned when it is loaded; otherwise only the
                                    // id is copied.
                                    if (wirtschaftsjahr.GliederungTaxonomie != null)
                                    {
                                        wj.GliederungTaxonomie = wirtschaftsjahr.GliederungTaxonomie;
                                    }
                                    else
                                    {
                                        wj.GliederungTaxonomieId = wirtschaftsjahr.GliederungTaxonomieId;
                                    }
                                    updated = true;
                                }
                            }
                        }
                    }
                }
            }
            // The client is saved once, and only if the taxonomy or at least one fiscal year
            // changed.
            if(updated)
            {
                pool.GetManager<MandantManager>().SaveMandant(mandant);
            }
        }

        /// <summary>
        /// Sicherstellen, dass Gewerbesteuer-Gliederung entsprechend dem Rechtsformschlüssel zugewiesen ist.
        /// </summary>
        public static void CheckEBilanzStGewGliederung(global::Vallalia.ManagerPool pool, 
            Wirtschaftsjahr wj)
        {
            // A null fiscal year is ignored.
            if (wj == null)
                return;
            // An assigned trade-tax structure is kept unless it has been deleted; a deleted one is
            // cleared so that the search below runs again.
            if(wj.GliederungStGewId > 0)
            {
                // prüfen ob Gliederung noch nicht gelöscht
                if (!pool.GetManager<GliederungManager>().IstGliederungGeloescht(wj.GliederungStGewId))
                    return;

                // Gliederung ist gelöscht
                wj.GliederungStGewId = 0;
            }

            var mgrGliederungen = pool.GetManager<GliederungManager>();
            // Takes the first client structure whose number equals the standard trade-tax number
            // for the year's E-Bilanz version.
            var mp = mgrGliederungen.LoadListMandant(wj.MandantId);
            
            // Gliederungen des Mandants nach Nr vergleichen
            foreach (var g in mp.Values)
            {
                if (g.Nummer == Gliederung.StandardgliederungsnummerStGew(wj.EBilanzVersion))
                {
                    wj.GliederungStGewId = g.Id;
                    break;
                }
            }

            // wenn Id = 0 => Archiv/Temporäre durchsuchen
            if (wj.GliederungStGewId == 0)
            {
                GliederungBase g = null;
                var ga = mgrGliederungen.LoadListArchiv(Vallalia.ArchivKennzeichnen.Archiv);
                foreach (var g1 in ga.Values)
                {
                    if (g1.Nummer == Gliederung.StandardgliederungsnummerStGew(wj.EBilanzVersion))
                    {
                        g = g1;
                        break;
                    }
                }
                if (g == null)
                {
                    // Searched only when the archive has no match; a match found here is imported
                    // into the archive first.
                    var gt = mgrGliederungen.LoadListArchiv(Vallalia.ArchivKennzeichnen.Temporaer);
                    foreach (var g1 in gt.Values)
                    {
                        if (g1.Nummer == Gliederung.StandardgliederungsnummerStGew(wj.EBilanzVersion))
                        {
                            g = g1;
                            break;
                        }
                    }
                    if (g != null)
                    {
                        var g2 = mgrGliederungen.LoadGliederung(g.Id);
                        g = mgrGliederungen.ImportGliederung(g2, Vallalia.ArchivKennzeichnen.Archiv);
                    }
                }
                // Gliederung aus dem Archiv vorhanden oder in Temp-Verzeichnis importiert => dann in Mandant importieren
                if (g != null)
                {
                    // The archive structure is reloaded and imported into the client. Unlike the
                    // taxonomy path, no XBRL values are copied here.
                    var g3 = mgrGliederungen.LoadGliederung(g.Id);
                    var g4 = mgrGliederungen.ImportGliederung(g3, wj.MandantId);
                    wj.GliederungStGew = g4;
                }
            }
            // The fiscal year is written only when a trade-tax structure is assigned.
            if(wj.GliederungStGewId != 0)
                pool.GetManager<DrariRia.WirtschaftsjahrManager>().UpdateExisting(wj);
        }

        /// <summary>
        /// Moves rather than copies: it reassigns the eBilanz XBRL values of one other client
        /// structure to the target structure. Example: if structure A has 3 values and structure B
        /// has 5, B's 5 values get the target's id.
        /// </summary>
        public static void CopyEBilanzXbrlValues(long mandantId, 
            Gliederung dGliederung, global::Vallalia.ManagerPool pool)
        {
            // The client id must be positive; the structure and the pool must not be null.
            if (mandantId <= 0)
                throw new ArgumentException("mandantId");
            if (dGliederung == null)
                throw new ArgumentNullException(nameof(dGliederung));
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));

            var gliederungen = new List<GliederungBase>(pool.GetManager<GliederungManager>().LoadListMandant(mandantId, true).Values);
            var gliederungsWerte = new Dictionary<long, List<GliederungXbrlWert>>();
            // The target structure itself is skipped, so its own values are never counted.
            foreach (var g in gliederungen)
            {
                if (g.Id != dGliederung.Id)
                {
                    gliederungsWerte.Add(g.Id, pool.GetManager<GliederungXbrlWertManager>().LoadGliederungXbrlWerte(g.Id, Vallalia.XbrlPrograms.eBilanz));
                }
            }
            
            var gliederungId = 0L;
            var currentCount = 0;
            // The strict comparison keeps the first structure in enumeration order when counts are
            // tied. If every list is empty, the id stays 0 and nothing is moved.
            foreach (var item in gliederungsWerte)
            {
                if(currentCount < item.Value.Count)
                {
                    currentCount = item.Value.Count;
                    gliederungId = item.Key;
                }
            }

            if(gliederungId > 0)
            {
                var mgr = pool.GetManager<GliederungXbrlWertManager>();
                foreach (var g in gliederungsWerte[gliederungId])
                {
                    // Each value is re-pointed and updated in place, so the source structure loses
                    // these values.
                    g.GliederungId = dGliederung.Id;
                    mgr.UpdateExisting(g);
                }
            }
        }
    }
}
