/*
 * Imports depreciation master data from an archive file into the database and writes the database
 * content back out to that file. The master data covers AfA laws, their AfA types, validity
 * periods, EStG and HGB calculations with their cycles, and the allowed special-depreciation
 * links. The manual import loads the current laws and links, merges the file into that object
 * graph by Guid, and then hands the graph to SaveToDb. During the merge, new objects get Id 0 and
 * edited ones get Changed, and SaveToDb reads Id, Changed and Geloescht to choose insert, update
 * or delete inside one transaction. The Gliederung methods read asset positions for a mandant from
 * a second archive file or a CSV fallback, insert missing positions with their AfA type links, and
 * update existing ones when the file's version stamp differs from the one stored for the mandant.
 */
using Vallalia.Anlag.Lib;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.DALC;
using Vallalia.DALC.Base;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Vallalia.Anlag.Stammdaten.Updater
{
    /// <summary>
    /// Static and stateless apart from the readonly archive path, so every call works only on the
    /// pool, connection or collection it is given.
    /// </summary>
    public static class UpdateManager
    {
        /// <summary>
        /// Relative path that SaveAfaArten joins to the drive root passed to it; inside the manual
        /// import the parameter of the same name hides this field, so that method uses the caller's
        /// path instead.
        /// </summary>
        private static readonly string pfad = @"WINHMD\DATEN\Archiv\AfaArten.hbf";

        #region ImportAfaArtenManuell

        #region Public Methods

        /// <summary>
        /// Merges the AfA archive file at the given path into the laws and allowed special-AfA
        /// links already stored, then persists the result through SaveToDb. Objects from the file
        /// that have no Guid match are taken over with their Ids reset to 0 so they are inserted.
        /// Matched objects are updated field by field and flagged Changed. Country master data must
        /// already be present.
        /// </summary>
        public static void ImportAfaArtenManuell(string pfad, ManagerPool pool)
        {
            if (string.IsNullOrEmpty(pfad))
            {
                throw new ArgumentException("pfad");
            }

            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            // The country manager is also used further down to map each imported law's country by
            // ISO code onto a loaded record.
            LandManager landMan = pool.GetManager<LandManager>();
            // The call gets an empty id array and the current time; if it yields no countries the
            // import stops before the file is touched, because imported laws could not be mapped
            // to stored countries.
            if (landMan.LoadList(new long[0], DateTime.Now).Count == 0)
            {
                throw new Exception("Es wurden keine Länderstammdaten gefunden." + Environment.NewLine + "Bitte importieren Sie diese zuerst!");
            }

            // These stored laws are the merge target: laws from the file without a Guid match are
            // appended to this same list, so SaveToDb later receives old and new laws together.
            List<AfaGesetz> gesetze = AfaLoader.LoadAfaGesetze(pool);
            List<AfaAfaArtErlaubteSAfa> erlaubteSAfas = new List<AfaAfaArtErlaubteSAfa>();
            // The loaded links are copied into a list so that new links created from the file can
            // be appended and saved in the same pass.
            erlaubteSAfas.AddRange(pool.GetManager<AfaArtErlaubteSAfaManager>().LoadList<AfaAfaArtErlaubteSAfa>(new long[0], DateTime.Now, null)?.Values);

            // Each link's properties are loaded so that its AfaArt and ErlaubteSafaArt references
            // are filled before SetGuids reads their Guids.
            foreach (AfaAfaArtErlaubteSAfa itm in erlaubteSAfas)
            {
                pool.GetManager<AfaArtErlaubteSAfaManager>().LoadAllProperties(itm, false);
            }

            // After this step every stored link carries the Guids of its two AfA types, which is
            // what the file entries are compared against below.
            SetGuids(erlaubteSAfas);
            // Cache keyed by two-letter ISO code, so each country is loaded from the database at
            // most once per import even when many laws share it.
            Dictionary<string, DrariRia.Land> alleLaender = new Dictionary<string, DrariRia.Land>();

            // The drive root from the pool and the caller's path are handed to the file object;
            // other processes may still read or delete the file while it is open.
            using (AfaArtenFile import = new AfaArtenFile(pool.Laufwerk, pfad, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read | FileShare.Delete))
            {
                // The content object holds two parts, the laws with their nested AfA types and the
                // allowed special-AfA links, and they are processed in that order.
                AfaGesetzDatas content = import.GetContentData();

                // Source and target AfA type of the current allowed-link entry; both are reset at
                // the end of every iteration so each entry resolves its own pair.
                AfaArt afaQuelle = null;
                AfaArt afaZiel = null;

                foreach (AfaGesetz gesetz in content.Gesetze)
                {
                    // Laws are matched only by AfaGesetzGuid; the database Id from the file plays
                    // no part in the match.
                    AfaGesetz gesetzFind = gesetze.Find(delegate (AfaGesetz itm) { return itm.AfaGesetzGuid.Equals(gesetz.AfaGesetzGuid); });
                    if (gesetzFind == null)
                    {
                        // An unknown law is taken over whole: zeroing the Id of the law, each type
                        // assignment, each type, each validity and each calculation marks the
                        // whole tree for insertion in SaveToDb.
                        gesetz.Id = 0;

                        foreach (StichtagZuordnung<AfaArt> afaArt in gesetz.GesetzAfaArten)
                        {
                            afaArt.Id = 0;
                            afaArt.Eigenschaft.Id = 0;

                            foreach (StichtagZuordnung<AfaArtGueltigkeit> gueltig in afaArt.Eigenschaft.Gueltigkeiten)
                            {
                                gueltig.Id = 0;

                                if (gueltig.Eigenschaft != null)
                                {
                                    gueltig.Eigenschaft.Id = 0;

                                    if (gueltig.Eigenschaft.BerechnungEStG != null)
                                    {
                                        gueltig.Eigenschaft.BerechnungEStG.Id = 0;
                                        // Changed is set in addition to the reset Id because
                                        // SaveToDb only writes an EStG or HGB calculation when its
                                        // Changed flag is true.
                                        gueltig.Eigenschaft.BerechnungEStG.Changed = true;
                                        foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungEStG.Zyklen)
                                        {
                                            // Cycles get only their inner Id reset here, while the
                                            // assignment entry around each cycle keeps whatever Id
                                            // the file carried.
                                            zyklus.Eigenschaft.Id = 0;
                                            zyklus.Eigenschaft.Changed = true;
                                        }
                                    }

                                    if (gueltig.Eigenschaft.BerechnungHGB != null)
                                    {
                                        gueltig.Eigenschaft.BerechnungHGB.Id = 0;
                                        gueltig.Eigenschaft.BerechnungHGB.Changed = true;
                                        foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungHGB.Zyklen)
                                        {
                                            zyklus.Eigenschaft.Id = 0;
                                            zyklus.Eigenschaft.Changed = true;
                                        }
                                    }
                                }
                            }
                        }

                        // The country object read from the file is swapped for the stored one with
                        // the same ISO code, so the saved law refers to an existing country record
                        // rather than a copy.
                        if (gesetz.AfaGesetzLand != null)
                        {
                            DrariRia.Land gespLand;
                            if (!alleLaender.TryGetValue(gesetz.AfaGesetzLand.ISOCode2, out gespLand))
                            {
                                // The second argument is passed as false; whatever it controls,
                                // the result is cached even if it is null, so a missing code is
                                // looked up only once.
                                gespLand = landMan.LoadLand(gesetz.AfaGesetzLand.ISOCode2, false);
                                alleLaender.Add(gesetz.AfaGesetzLand.ISOCode2, gespLand);
                            }

                            gesetz.AfaGesetzLand = gespLand;
                        }

                        // Appending the file object itself means its reset tree is saved as is;
                        // later allowed-link lookups also search this newly added law.
                        gesetze.Add(gesetz);
                    }
                    else
                    {
                        // Marking the stored law Changed makes SaveToDb update it, since only laws
                        // with Changed set or Id 0 are written.
                        gesetzFind.Changed = true;

                        // Same country mapping and cache as for new laws.
                        if (gesetz.AfaGesetzLand != null)
                        {
                            DrariRia.Land gespLand;
                            if (!alleLaender.TryGetValue(gesetz.AfaGesetzLand.ISOCode2, out gespLand))
                            {
                                gespLand = landMan.LoadLand(gesetz.AfaGesetzLand.ISOCode2, false);
                                alleLaender.Add(gesetz.AfaGesetzLand.ISOCode2, gespLand);
                            }

                            gesetz.AfaGesetzLand = gespLand;
                        }

                        // Only the country and the paragraph are taken from the file at law level;
                        // the law's other fields keep their stored values.
                        gesetzFind.AfaGesetzLand = gesetz.AfaGesetzLand;
                        gesetzFind.Paragraph = gesetz.Paragraph;
                        foreach (StichtagZuordnung<AfaArt> art in gesetz.GesetzAfaArten)
                        {
                            // AfA types are matched by AfaArtGuid within the stored law only, so a
                            // type that moved to another law counts as new here.
                            StichtagZuordnung<AfaArt> artFind = gesetzFind.GesetzAfaArten.Find(delegate (StichtagZuordnung<AfaArt> itm) { return itm.Eigenschaft.AfaArtGuid.Equals(art.Eigenschaft.AfaArtGuid); });
                            if (artFind == null)
                            {
                                // Zeroing Id and ErstelltVonFirmaId makes the type an insert and
                                // clears the company it was attributed to in the source data.
                                art.Eigenschaft.Id = 0;
                                art.Eigenschaft.ErstelltVonFirmaId = 0;
                                // The new type is attached with the widest possible validity
                                // range, from DateTime.MinValue to DateTime.MaxValue, whatever
                                // range the file assigned.
                                gesetzFind.AddGesetzAfaArten(art.Eigenschaft, DateTime.MinValue, DateTime.MaxValue);
                                // The search runs again because AddGesetzAfaArten builds the
                                // assignment entry; the result is the entry now held in the stored
                                // law's list, and it is checked for null before use.
                                artFind = gesetzFind.GesetzAfaArten.Find(delegate (StichtagZuordnung<AfaArt> itm) { return itm.Eigenschaft.AfaArtGuid.Equals(art.Eigenschaft.AfaArtGuid); });

                                if (artFind != null)
                                {
                                    // The validities reachable from the newly attached type are
                                    // reset the same way as for a new law, so they and their
                                    // calculations are inserted.
                                    foreach (StichtagZuordnung<AfaArtGueltigkeit> gueltig in artFind.Eigenschaft.Gueltigkeiten)
                                    {
                                        gueltig.Id = 0;

                                        if (gueltig.Eigenschaft != null)
                                        {
                                            gueltig.Eigenschaft.Id = 0;

                                            if (gueltig.Eigenschaft.BerechnungEStG != null)
                                            {
                                                gueltig.Eigenschaft.BerechnungEStG.Id = 0;
                                                gueltig.Eigenschaft.BerechnungEStG.Changed = true;
                                                foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungEStG.Zyklen)
                                                {
                                                    zyklus.Eigenschaft.Id = 0;
                                                    zyklus.Eigenschaft.Changed = true;
                                                }
                                            }

                                            if (gueltig.Eigenschaft.BerechnungHGB != null)
                                            {
                                                gueltig.Eigenschaft.BerechnungHGB.Id = 0;
                                                gueltig.Eigenschaft.BerechnungHGB.Changed = true;
                                                foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungHGB.Zyklen)
                                                {
                                                    zyklus.Eigenschaft.Id = 0;
                                                    zyklus.Eigenschaft.Changed = true;
                                                }
                                            }
                                        }
                                    }

                                    // Merges the file's validities into the attached type; since
                                    // the type's Id is now 0, SetGueltigkeiten also zeroes the Ids
                                    // of matched calculations.
                                    SetGueltigkeiten(art, artFind);
                                }
                            }
                            else
                            {
                                // Validities are merged before the scalar fields are copied; the
                                // stored type keeps its own Id and Guid.
                                SetGueltigkeiten(art, artFind);
                                artFind.Eigenschaft.Bezeichnung = art.Eigenschaft.Bezeichnung;
                                artFind.Eigenschaft.BezeichnungZusatz = art.Eigenschaft.BezeichnungZusatz;
                                artFind.Eigenschaft.Hinweis = art.Eigenschaft.Hinweis;
                                artFind.Eigenschaft.IsSonderAfa = art.Eigenschaft.IsSonderAfa;
                                artFind.Eigenschaft.Geloescht = art.Eigenschaft.Geloescht;
                                artFind.Eigenschaft.AnlagaVV = art.Eigenschaft.AnlagaVV;
                                artFind.Eigenschaft.AnlageN = art.Eigenschaft.AnlageN;
                                artFind.Eigenschaft.Einkommensteuer = art.Eigenschaft.Einkommensteuer;
                                artFind.Eigenschaft.FoerderMittelAfa = art.Eigenschaft.FoerderMittelAfa;
                                artFind.Eigenschaft.GebaeudeAfa = art.Eigenschaft.GebaeudeAfa;
                                artFind.Eigenschaft.ErhoehteAfa = art.Eigenschaft.ErhoehteAfa;
                                artFind.Eigenschaft.AlteAfaArtNr = art.Eigenschaft.AlteAfaArtNr;
                                artFind.Eigenschaft.IsFehlerhaft = art.Eigenschaft.IsFehlerhaft;
                                artFind.Eigenschaft.FehlerAb = art.Eigenschaft.FehlerAb;
                                artFind.Eigenschaft.ErsetztDurchGuid = art.Eigenschaft.ErsetztDurchGuid;
                                artFind.Eigenschaft.IsGWG = art.Eigenschaft.IsGWG;
                                // Both the assignment entry and the type are flagged, so the check
                                // in SaveToDb that looks at either flag selects this type for
                                // writing.
                                artFind.Changed = true;
                                artFind.Eigenschaft.Changed = true;
                                artFind.Eigenschaft.IsSonderAfa = art.Eigenschaft.IsSonderAfa;
                                artFind.Eigenschaft.SonderAfaErlaubt = art.Eigenschaft.SonderAfaErlaubt;
                                artFind.Eigenschaft.BezSteuerlichesVerz = art.Eigenschaft.BezSteuerlichesVerz;
                                artFind.Eigenschaft.Steuerbilanz = art.Eigenschaft.Steuerbilanz;
                                artFind.Eigenschaft.Handelsbilanz = art.Eigenschaft.Handelsbilanz;
                                artFind.Eigenschaft.BezeichnungZusatz = art.Eigenschaft.BezeichnungZusatz;
                                artFind.Eigenschaft.IsPoolGwg = art.Eigenschaft.IsPoolGwg;
                            }
                        }
                    }
                }

                // The second phase resolves each allowed special-AfA link from the file against
                // all laws, including the ones just added from the file.
                foreach (AfaAfaArtErlaubteSAfa erlaubteSAfa in content.ErlaubteSAfas)
                {
                    // An entry with neither Guid set is skipped; an entry with only one Guid set
                    // still goes through the lookup.
                    if (erlaubteSAfa.AfaArtGuid == Guid.Empty && erlaubteSAfa.SAfaArtGuid == Guid.Empty)
                    {
                        continue;
                    }

                    // Since both variables start each iteration as null, the search over all laws
                    // runs for every entry that gets this far.
                    if (afaQuelle == null || afaZiel == null)
                    {
                        foreach (AfaGesetz gesetz in gesetze)
                        {
                            if (afaQuelle == null)
                            {
                                // The source type is looked up by the entry's AfaArtGuid and the
                                // target type by its SAfaArtGuid, in whichever law each is found
                                // first.
                                StichtagZuordnung<AfaArt> artFind = gesetz.GesetzAfaArten.Find(delegate (StichtagZuordnung<AfaArt> f) { return f.Eigenschaft.AfaArtGuid == erlaubteSAfa.AfaArtGuid; });
                                afaQuelle = artFind == null ? null : artFind.Eigenschaft;
                            }

                            if (afaZiel == null)
                            {
                                StichtagZuordnung<AfaArt> artFind = gesetz.GesetzAfaArten.Find(delegate (StichtagZuordnung<AfaArt> f) { return f.Eigenschaft.AfaArtGuid == erlaubteSAfa.SAfaArtGuid; });
                                afaZiel = artFind == null ? null : artFind.Eigenschaft;
                            }

                            // The loop over laws stops as soon as both types are found; if one is
                            // never found it stays null.
                            if (afaQuelle != null && afaZiel != null)
                            {
                                break;
                            }
                        }
                    }

                    // Only stored links that are not marked deleted count as a match, so a deleted
                    // stored link with the same Guid pair does not block a new one.
                    AfaAfaArtErlaubteSAfa erlaubteSAfaFind = erlaubteSAfas.Find(delegate (AfaAfaArtErlaubteSAfa f) { return f.AfaArtGuid == erlaubteSAfa.AfaArtGuid && f.SAfaArtGuid == erlaubteSAfa.SAfaArtGuid && !f.Geloescht; });
                    if (erlaubteSAfaFind == null)
                    {
                        // A deleted file entry with no active counterpart needs no database change
                        // and is dropped.
                        if (erlaubteSAfa.Geloescht)
                        {
                            afaQuelle = null;
                            afaZiel = null;
                            continue;
                        }

                        // A freshly built link gets the resolved type objects and is appended to
                        // the list, so SaveToDb inserts it when its Id is 0.
                        erlaubteSAfaFind = new AfaAfaArtErlaubteSAfa();
                        erlaubteSAfaFind.AfaArt = afaQuelle;
                        erlaubteSAfaFind.ErlaubteSafaArt = afaZiel;
                        erlaubteSAfas.Add(erlaubteSAfaFind);
                        afaQuelle = null;
                        afaZiel = null;
                    }
                    else
                    {
                        // For a matched link the file decides whether it is deleted; SaveToDb then
                        // removes it if it was already stored.
                        erlaubteSAfaFind.Geloescht = erlaubteSAfa.Geloescht;
                        // The type references are replaced only when the resolved type's Guid
                        // differs from the Guid stored on the link.
                        if (afaQuelle != null && erlaubteSAfaFind.AfaArtGuid != afaQuelle.AfaArtGuid)
                        {
                            erlaubteSAfaFind.AfaArt = afaQuelle;
                        }

                        if (afaZiel != null && erlaubteSAfaFind.SAfaArtGuid != afaZiel.AfaArtGuid)
                        {
                            erlaubteSAfaFind.ErlaubteSafaArt = afaZiel;
                        }
                    }

                    afaQuelle = null;
                    afaZiel = null;
                }
            }

            // Saving happens after the archive file has been disposed, so the file is no longer
            // held open while the database is written.
            SaveToDb(pool, gesetze, erlaubteSAfas);
        }

        /// <summary>
        /// Copies the Guid of each link's source and target type into the link's own Guid fields,
        /// using Guid.Empty when a reference is null, so links can be matched by Guid pair.
        /// </summary>
        private static void SetGuids(List<AfaAfaArtErlaubteSAfa> erlaubteSAfas)
        {
            foreach (AfaAfaArtErlaubteSAfa itm in erlaubteSAfas)
            {
                itm.AfaArtGuid = ((itm.AfaArt != null) ? itm.AfaArt.AfaArtGuid : Guid.Empty);
                itm.SAfaArtGuid = ((itm.ErlaubteSafaArt != null) ? itm.ErlaubteSafaArt.AfaArtGuid : Guid.Empty);
            }
        }

        /// <summary>
        /// Merges the validity periods of a file AfA type into the stored type, matching by
        /// GueltigkeitGuid. Unknown validities are attached with reset Ids. Known ones get their
        /// dates, deleted flag and EStG and HGB calculations updated, including a per-cycle merge
        /// by ZyklusGuid.
        /// </summary>
        private static void SetGueltigkeiten(StichtagZuordnung<AfaArt> art, StichtagZuordnung<AfaArt> artFind)
        {
            foreach (StichtagZuordnung<AfaArtGueltigkeit> gueltig in art.Eigenschaft.Gueltigkeiten)
            {
                StichtagZuordnung<AfaArtGueltigkeit> gueltigFind = artFind.Eigenschaft.Gueltigkeiten.Find(delegate (StichtagZuordnung<AfaArtGueltigkeit> itm) { return itm.Eigenschaft.GueltigkeitGuid.Equals(gueltig.Eigenschaft.GueltigkeitGuid); });
                // A validity without a Guid match is attached as new, with Id and
                // ErstelltVonFirmaId zeroed like a new AfA type.
                if (gueltigFind == null)
                {
                    gueltig.Eigenschaft.Id = 0;
                    gueltig.Eigenschaft.ErstelltVonFirmaId = 0;
                    // As with AfA types, the validity is attached for the full range from
                    // DateTime.MinValue to DateTime.MaxValue.
                    artFind.Eigenschaft.AddGueltigkeiten(gueltig.Eigenschaft, DateTime.MinValue, DateTime.MaxValue);
                    // The scan covers every validity of the stored type, not only the one just
                    // added, and resets any EStG or HGB calculation whose BerechnungGuid equals
                    // the new validity's, so SaveToDb inserts it.
                    foreach (StichtagZuordnung<AfaArtGueltigkeit> gv in artFind.Eigenschaft.Gueltigkeiten)
                    {
                        if (gueltig.Eigenschaft.BerechnungEStG != null && gv.Eigenschaft.BerechnungEStG != null)
                        {
                            if (gv.Eigenschaft.BerechnungEStG.BerechnungGuid.Equals(gueltig.Eigenschaft.BerechnungEStG.BerechnungGuid))
                            {
                                gv.Eigenschaft.BerechnungEStG.Id = 0;
                                gv.Eigenschaft.BerechnungEStG.ErstelltVonFirmaId = 0;
                                gv.Eigenschaft.BerechnungEStG.Changed = true;
                                // The cycles reset here are those of the file calculation, not
                                // those reached through the matched stored validity.
                                foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungEStG.Zyklen)
                                {
                                    zyklus.Eigenschaft.Id = 0;
                                    zyklus.Eigenschaft.ErstelltVonFirmaId = 0;
                                    zyklus.Eigenschaft.Changed = true;
                                }
                            }
                        }

                        if (gueltig.Eigenschaft.BerechnungHGB != null && gv.Eigenschaft.BerechnungHGB != null)
                        {
                            if (gv.Eigenschaft.BerechnungHGB.BerechnungGuid.Equals(gueltig.Eigenschaft.BerechnungHGB.BerechnungGuid))
                            {
                                gv.Eigenschaft.BerechnungHGB.Id = 0;
                                gv.Eigenschaft.BerechnungHGB.ErstelltVonFirmaId = 0;
                                gv.Eigenschaft.BerechnungHGB.Changed = true;
                                foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungHGB.Zyklen)
                                {
                                    zyklus.Eigenschaft.Id = 0;
                                    zyklus.Eigenschaft.Changed = true;
                                }
                            }
                        }
                    }

                    // The continue skips the field copy below, which applies only to validities
                    // that already existed on the stored type.
                    continue;
                }

                // Dates and deleted flag come from the file; both the assignment entry and the
                // validity are flagged Changed so SaveToDb updates them.
                gueltigFind.Eigenschaft.AfaArtGueltigBis = gueltig.Eigenschaft.AfaArtGueltigBis;
                gueltigFind.Eigenschaft.AfaArtGueltigVon = gueltig.Eigenschaft.AfaArtGueltigVon;
                gueltigFind.Eigenschaft.Geloescht = gueltig.Eigenschaft.Geloescht;
                gueltigFind.Changed = true;
                if (gueltigFind.Eigenschaft != null)
                {
                    gueltigFind.Eigenschaft.Changed = true;
                    // Fields are copied only when both sides have an EStG calculation; the else
                    // branch covers the case where only the file has one.
                    if (gueltigFind.Eigenschaft.BerechnungEStG != null && gueltig.Eigenschaft.BerechnungEStG != null)
                    {
                        // When the stored type itself is new, its calculation is zeroed so it is
                        // inserted along with the type rather than updated.
                        if (artFind.Eigenschaft.Id == 0)
                        {
                            gueltigFind.Eigenschaft.BerechnungEStG.Id = 0;
                        }

                        gueltigFind.Eigenschaft.BerechnungEStG.Changed = true;
                        gueltigFind.Eigenschaft.BerechnungEStG.Abschreibungsdauer = gueltig.Eigenschaft.BerechnungEStG.Abschreibungsdauer;
                        gueltigFind.Eigenschaft.BerechnungEStG.DegAfaMaxProzent = gueltig.Eigenschaft.BerechnungEStG.DegAfaMaxProzent;
                        gueltigFind.Eigenschaft.BerechnungEStG.ErstesJahr = gueltig.Eigenschaft.BerechnungEStG.ErstesJahr;
                        gueltigFind.Eigenschaft.BerechnungEStG.Folgejahre = gueltig.Eigenschaft.BerechnungEStG.Folgejahre;
                        gueltigFind.Eigenschaft.BerechnungEStG.Geloescht = gueltig.Eigenschaft.BerechnungEStG.Geloescht;
                        gueltigFind.Eigenschaft.BerechnungEStG.Gesetzestext = gueltig.Eigenschaft.BerechnungEStG.Gesetzestext;
                        gueltigFind.Eigenschaft.BerechnungEStG.LetztesJahr = gueltig.Eigenschaft.BerechnungEStG.LetztesJahr;
                        gueltigFind.Eigenschaft.BerechnungEStG.Satz = gueltig.Eigenschaft.BerechnungEStG.Satz;
                        // SondAfaJahre is copied for EStG only; the HGB block below copies the
                        // same fields without it.
                        gueltigFind.Eigenschaft.BerechnungEStG.SondAfaJahre = gueltig.Eigenschaft.BerechnungEStG.SondAfaJahre;
                        foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungEStG.Zyklen)
                        {
                            // Cycles are matched by ZyklusGuid; unmatched file cycles are attached
                            // with their own GueltigAb and GueltigBis instead of the full range.
                            StichtagZuordnung<AfaBerechnungZyklus> zyklusFind = gueltigFind.Eigenschaft.BerechnungEStG.Zyklen.Find(delegate (StichtagZuordnung<AfaBerechnungZyklus> itm) { return itm.Eigenschaft.ZyklusGuid.Equals(zyklus.Eigenschaft.ZyklusGuid); });
                            if (zyklusFind == null)
                            {
                                zyklus.Eigenschaft.Id = 0;
                                gueltigFind.Eigenschaft.BerechnungEStG.AddZyklen(zyklus.Eigenschaft, zyklus.GueltigAb, zyklus.GueltigBis);
                                continue;
                            }

                            // A matched cycle takes over deleted flag, index, month and
                            // percentage, and is flagged so SaveToDb writes it.
                            zyklusFind.Eigenschaft.Changed = true;
                            zyklusFind.Eigenschaft.Geloescht = zyklus.Eigenschaft.Geloescht;
                            zyklusFind.Eigenschaft.ZyklusIndex = zyklus.Eigenschaft.ZyklusIndex;
                            zyklusFind.Eigenschaft.ZyklusMonat = zyklus.Eigenschaft.ZyklusMonat;
                            zyklusFind.Eigenschaft.ZyklusProzent = zyklus.Eigenschaft.ZyklusProzent;
                        }
                    }
                    else if (gueltig.Eigenschaft.BerechnungEStGId > 0 && gueltigFind.Eigenschaft.BerechnungEStGId == 0)
                    {
                        gueltigFind.Eigenschaft.BerechnungEStG = gueltig.Eigenschaft.BerechnungEStG;
                        gueltigFind.Eigenschaft.BerechnungEStG.Id = 0;
                        gueltigFind.Eigenschaft.BerechnungEStG.Changed = true;
                        gueltigFind.Eigenschaft.Changed = true;
                    }

                    // HGB calculations are handled the same way as EStG above.
                    if (gueltigFind.Eigenschaft.BerechnungHGB != null && gueltig.Eigenschaft.BerechnungHGB != null)
                    {
                        if (artFind.Eigenschaft.Id == 0)
                        {
                            gueltigFind.Eigenschaft.BerechnungHGB.Id = 0;
                        }

                        gueltigFind.Eigenschaft.BerechnungHGB.Changed = true;
                        gueltigFind.Eigenschaft.BerechnungHGB.Abschreibungsdauer = gueltig.Eigenschaft.BerechnungHGB.Abschreibungsdauer;
                        gueltigFind.Eigenschaft.BerechnungHGB.DegAfaMaxProzent = gueltig.Eigenschaft.BerechnungHGB.DegAfaMaxProzent;
                        gueltigFind.Eigenschaft.BerechnungHGB.ErstesJahr = gueltig.Eigenschaft.BerechnungHGB.ErstesJahr;
                        gueltigFind.Eigenschaft.BerechnungHGB.Folgejahre = gueltig.Eigenschaft.BerechnungHGB.Folgejahre;
                        gueltigFind.Eigenschaft.BerechnungHGB.Geloescht = gueltig.Eigenschaft.BerechnungHGB.Geloescht;
                        gueltigFind.Eigenschaft.BerechnungHGB.Gesetzestext = gueltig.Eigenschaft.BerechnungHGB.Gesetzestext;
                        gueltigFind.Eigenschaft.BerechnungHGB.LetztesJahr = gueltig.Eigenschaft.BerechnungHGB.LetztesJahr;
                        gueltigFind.Eigenschaft.BerechnungHGB.Satz = gueltig.Eigenschaft.BerechnungHGB.Satz;
                        foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungHGB.Zyklen)
                        {
                            StichtagZuordnung<AfaBerechnungZyklus> zyklusFind = gueltigFind.Eigenschaft.BerechnungHGB.Zyklen.Find(delegate (StichtagZuordnung<AfaBerechnungZyklus> itm) { return itm.Eigenschaft.ZyklusGuid.Equals(zyklus.Eigenschaft.ZyklusGuid); });
                            if (zyklusFind == null)
                            {
                                zyklus.Eigenschaft.Id = 0;
                                gueltigFind.Eigenschaft.BerechnungHGB.AddZyklen(zyklus.Eigenschaft, zyklus.GueltigAb, zyklus.GueltigBis);
                                continue;
                            }

                            zyklusFind.Eigenschaft.Changed = true;
                            zyklusFind.Eigenschaft.Geloescht = zyklus.Eigenschaft.Geloescht;
                            zyklusFind.Eigenschaft.ZyklusIndex = zyklus.Eigenschaft.ZyklusIndex;
                            zyklusFind.Eigenschaft.ZyklusMonat = zyklus.Eigenschaft.ZyklusMonat;
                            zyklusFind.Eigenschaft.ZyklusProzent = zyklus.Eigenschaft.ZyklusProzent;
                        }
                    }
                    else if (gueltig.Eigenschaft.BerechnungHGBId > 0 && gueltigFind.Eigenschaft.BerechnungHGBId == 0)
                    {
                        gueltigFind.Eigenschaft.BerechnungHGB = gueltig.Eigenschaft.BerechnungHGB;
                        gueltigFind.Eigenschaft.BerechnungHGB.Id = 0;
                        gueltigFind.Eigenschaft.BerechnungHGB.Changed = true;
                        gueltigFind.Eigenschaft.Changed = true;
                    }
                }
            }
        }
        #endregion Public Methods

        #region Public Methods

        /// <summary>
        /// Convenience overload that builds a ManagerPool from the drive root and connection, runs
        /// the pool-based import, and disposes the pool afterwards, even when the import throws.
        /// </summary>
        public static void ImportAfaArtenManuell(string pfad, string laufwerk, VallaliaDbConnection con)
        {
            if (string.IsNullOrEmpty(pfad))
            {
                throw new ArgumentException("pfad");
            }

            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("laufwerk");
            }

            if (con == null)
            {
                throw new ArgumentNullException("con");
            }

            using (ManagerPool pool = new ManagerPool(laufwerk, con))
            {
                ImportAfaArtenManuell(pfad, pool);
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Writes the merged laws and allowed links in one transaction. Each node is inserted when
        /// its Id is 0, removed when it is flagged deleted and already stored, and updated when it
        /// is flagged Changed. Parents are written before children so that link rows can use the
        /// new parent Ids.
        /// </summary>
        private static void SaveToDb(ManagerPool pool, List<AfaGesetz> gesetze, List<AfaAfaArtErlaubteSAfa> erlaubteSAfas)
        {
            // Everything below runs inside this transaction; an exception before the commit at the
            // end leaves it uncommitted when the using block disposes it.
            using (IDbTransaction trans = pool.Connection.BeginTransaction())
            {
                AfaGesetzManager gesetzMan = pool.GetManager<AfaGesetzManager>();
                AfaArtManager afaArtMan = pool.GetManager<AfaArtManager>();
                AfaArtGueltigkeitManager afaArtGueltigkeitMan = pool.GetManager<AfaArtGueltigkeitManager>();
                AfaBerechnungEStGManager afaEstgMan = pool.GetManager<AfaBerechnungEStGManager>();
                AfaBerechnungHGBManager afaHgbMan = pool.GetManager<AfaBerechnungHGBManager>();
                AfaBerechnungZyklusManager afaZyklusMan = pool.GetManager<AfaBerechnungZyklusManager>();
                AfaArtErlaubteSAfaManager erlaubteSafaMan = pool.GetManager<AfaArtErlaubteSAfaManager>();

                foreach (AfaGesetz gesetz in gesetze)
                {
                    // Laws neither flagged Changed nor new are skipped completely, along with all
                    // their types and validities.
                    if (gesetz.Changed || gesetz.Id == 0)
                    {
                        // For a deleted law that was stored, the children are removed first:
                        // calculations, validity, validity link, then type, type link, and finally
                        // the law. A deleted law with Id 0 is not written at all.
                        if (gesetz.Geloescht)
                        {
                            if (gesetz.Id != 0)
                            {
                                foreach (StichtagZuordnung<AfaArt> afaArt in gesetz.GesetzAfaArten)
                                {
                                    foreach (StichtagZuordnung<AfaArtGueltigkeit> gueltig in afaArt.Eigenschaft.Gueltigkeiten)
                                    {
                                        if (gueltig.Eigenschaft.BerechnungEStG != null && gueltig.Eigenschaft.BerechnungEStG.Id != 0)
                                        {
                                            afaEstgMan.RemoveExisting(gueltig.Eigenschaft.BerechnungEStG);
                                        }

                                        if (gueltig.Eigenschaft.BerechnungHGB != null && gueltig.Eigenschaft.BerechnungHGB.Id != 0)
                                        {
                                            afaHgbMan.RemoveExisting(gueltig.Eigenschaft.BerechnungHGB);
                                        }

                                        // The validity record is removed before its link row,
                                        // which is keyed by the assignment entry's Id rather than
                                        // the validity's own Id.
                                        afaArtGueltigkeitMan.RemoveExisting(gueltig.Eigenschaft);
                                        afaArtMan.RemoveGueltigkeiten(gueltig.Id);
                                    }

                                    afaArtMan.RemoveExisting(afaArt.Eigenschaft);
                                    gesetzMan.RemoveGesetzAfaArten(afaArt.Id);
                                }

                                gesetzMan.RemoveExisting(gesetz);
                            }
                        }
                        else
                        {
                            // The law is written before its types because the type link rows
                            // created below need gesetz.Id.
                            if (gesetz.Id == 0)
                            {
                                gesetzMan.InsertNew(gesetz);
                            }
                            else
                            {
                                gesetzMan.UpdateExisting(gesetz);
                            }

                            foreach (StichtagZuordnung<AfaArt> afaArt in gesetz.GesetzAfaArten)
                            {
                                // A type is written when its assignment entry is flagged, new, or
                                // when the type itself is flagged, which matches both paths used
                                // by the merge.
                                if (afaArt.Changed || afaArt.Id == 0 || afaArt.Eigenschaft.Changed)
                                {
                                    // Removing a deleted type follows the same child-first order
                                    // as removing a deleted law; a deleted type that was never
                                    // stored is skipped.
                                    if (afaArt.Eigenschaft.Geloescht)
                                    {
                                        if (afaArt.Id != 0)
                                        {
                                            foreach (StichtagZuordnung<AfaArtGueltigkeit> gueltig in afaArt.Eigenschaft.Gueltigkeiten)
                                            {
                                                if (gueltig.Eigenschaft.BerechnungEStG != null && gueltig.Eigenschaft.BerechnungEStG.Id != 0)
                                                {
                                                    afaEstgMan.RemoveExisting(gueltig.Eigenschaft.BerechnungEStG);
                                                }

                                                if (gueltig.Eigenschaft.BerechnungHGB != null && gueltig.Eigenschaft.BerechnungHGB.Id != 0)
                                                {
                                                    afaHgbMan.RemoveExisting(gueltig.Eigenschaft.BerechnungHGB);
                                                }

                                                afaArtGueltigkeitMan.RemoveExisting(gueltig.Eigenschaft);
                                                afaArtMan.RemoveGueltigkeiten(gueltig.Id);
                                            }

                                            afaArtMan.RemoveExisting(afaArt.Eigenschaft);
                                            gesetzMan.RemoveGesetzAfaArten(afaArt.Id);
                                        }
                                    }
                                    else
                                    {
                                        // The type record is inserted first so that its new Id can
                                        // be passed to AddGesetzAfaArten; the returned link Id is
                                        // then stored on the assignment entry.
                                        if (afaArt.EigenschaftId == 0)
                                        {
                                            afaArtMan.InsertNew(afaArt.Eigenschaft);
                                            afaArt.Id = gesetzMan.AddGesetzAfaArten(afaArt.GueltigAb, afaArt.GueltigBis, gesetz.Id, afaArt.Eigenschaft.Id);
                                        }

                                        // For each validity the HGB and EStG calculations are
                                        // written first, then the validity record, then its link
                                        // row to the type.
                                        foreach (StichtagZuordnung<AfaArtGueltigkeit> gueltig in afaArt.Eigenschaft.Gueltigkeiten)
                                        {
                                            // A calculation is written only if it is flagged
                                            // Changed; the merge sets that flag on every
                                            // calculation it resets or edits.
                                            if (gueltig.Eigenschaft.BerechnungHGB != null && gueltig.Eigenschaft.BerechnungHGB.Changed)
                                            {
                                                if (gueltig.Eigenschaft.BerechnungHGB.Id != 0)
                                                {
                                                    // Deleting a stored HGB calculation removes each
                                                    // cycle record and its link row before the
                                                    // calculation itself.
                                                    if (gueltig.Eigenschaft.BerechnungHGB.Geloescht)
                                                    {
                                                        foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungHGB.Zyklen)
                                                        {
                                                            afaZyklusMan.RemoveExisting(zyklus.Eigenschaft);
                                                            afaHgbMan.RemoveZyklen(zyklus.Id);
                                                        }

                                                        afaHgbMan.RemoveExisting(gueltig.Eigenschaft.BerechnungHGB);
                                                    }
                                                    else
                                                    {
                                                        // In an update, cycles are written only if the cycle
                                                        // or its entry is flagged; stored ones are removed
                                                        // or updated, and unstored ones are inserted and
                                                        // linked to the calculation's Id.
                                                        foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungHGB.Zyklen)
                                                        {
                                                            if (zyklus.Changed || zyklus.Eigenschaft.Changed)
                                                            {
                                                                // For HGB cycles the stored check reads
                                                                // zyklus.Eigenschaft.Id, while the EStG branch below
                                                                // reads zyklus.EigenschaftId.
                                                                if (zyklus.Eigenschaft.Id != 0)
                                                                {
                                                                    if (zyklus.Geloescht || zyklus.Eigenschaft.Geloescht)
                                                                    {
                                                                        afaZyklusMan.RemoveExisting(zyklus.Eigenschaft);
                                                                        afaHgbMan.RemoveZyklen(zyklus.Id);
                                                                    }
                                                                    else
                                                                    {
                                                                        afaZyklusMan.UpdateExisting(zyklus.Eigenschaft);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    afaZyklusMan.InsertNew(zyklus.Eigenschaft);
                                                                    afaHgbMan.AddZyklen(zyklus.GueltigAb, zyklus.GueltigBis, gueltig.Eigenschaft.BerechnungHGB.Id, zyklus.Eigenschaft.Id);
                                                                }
                                                            }
                                                        }

                                                        // The calculation record is updated after its cycles
                                                        // have been processed.
                                                        afaHgbMan.UpdateExisting(gueltig.Eigenschaft.BerechnungHGB);
                                                    }
                                                }
                                                else
                                                {
                                                    // A new calculation is inserted first so that its Id
                                                    // exists when the cycle link rows are added; cycles
                                                    // whose EigenschaftId is not 0 are updated instead
                                                    // of inserted.
                                                    afaHgbMan.InsertNew(gueltig.Eigenschaft.BerechnungHGB);
                                                    foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungHGB.Zyklen)
                                                    {
                                                        if (zyklus.EigenschaftId == 0)
                                                        {
                                                            afaZyklusMan.InsertNew(zyklus.Eigenschaft);
                                                            afaHgbMan.AddZyklen(zyklus.GueltigAb, zyklus.GueltigBis, gueltig.Eigenschaft.BerechnungHGB.Id, zyklus.Eigenschaft.Id);
                                                        }
                                                        else
                                                        {
                                                            afaZyklusMan.UpdateExisting(zyklus.Eigenschaft);
                                                        }
                                                    }
                                                }
                                            }

                                            // EStG calculations follow the same rules as HGB
                                            // above.
                                            if (gueltig.Eigenschaft.BerechnungEStG != null && gueltig.Eigenschaft.BerechnungEStG.Changed)
                                            {
                                                if (gueltig.Eigenschaft.BerechnungEStG.Id != 0)
                                                {
                                                    if (gueltig.Eigenschaft.BerechnungEStG.Geloescht)
                                                    {
                                                        foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungEStG.Zyklen)
                                                        {
                                                            afaZyklusMan.RemoveExisting(zyklus.Eigenschaft);
                                                            afaEstgMan.RemoveZyklen(zyklus.Id);
                                                        }

                                                        afaEstgMan.RemoveExisting(gueltig.Eigenschaft.BerechnungEStG);
                                                    }
                                                    else
                                                    {
                                                        foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungEStG.Zyklen)
                                                        {
                                                            if (zyklus.Changed || zyklus.Eigenschaft.Changed)
                                                            {
                                                                if (zyklus.EigenschaftId != 0)
                                                                {
                                                                    if (zyklus.Geloescht || zyklus.Eigenschaft.Geloescht)
                                                                    {
                                                                        afaZyklusMan.RemoveExisting(zyklus.Eigenschaft);
                                                                        afaEstgMan.RemoveZyklen(zyklus.Id);
                                                                    }
                                                                    else
                                                                    {
                                                                        afaZyklusMan.UpdateExisting(zyklus.Eigenschaft);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    afaZyklusMan.InsertNew(zyklus.Eigenschaft);
                                                                    afaEstgMan.AddZyklen(zyklus.GueltigAb, zyklus.GueltigBis, gueltig.Eigenschaft.BerechnungEStG.Id, zyklus.Eigenschaft.Id);
                                                                }
                                                            }
                                                        }

                                                        afaEstgMan.UpdateExisting(gueltig.Eigenschaft.BerechnungEStG);
                                                    }
                                                }
                                                else
                                                {
                                                    afaEstgMan.InsertNew(gueltig.Eigenschaft.BerechnungEStG);
                                                    foreach (StichtagZuordnung<AfaBerechnungZyklus> zyklus in gueltig.Eigenschaft.BerechnungEStG.Zyklen)
                                                    {
                                                        if (zyklus.EigenschaftId == 0)
                                                        {
                                                            afaZyklusMan.InsertNew(zyklus.Eigenschaft);
                                                            afaEstgMan.AddZyklen(zyklus.GueltigAb, zyklus.GueltigBis, gueltig.Eigenschaft.BerechnungEStG.Id, zyklus.Eigenschaft.Id);
                                                        }
                                                        else
                                                        {
                                                            afaZyklusMan.UpdateExisting(zyklus.Eigenschaft);
                                                        }
                                                    }
                                                }
                                            }

                                            // A stored validity flagged deleted loses its link row
                                            // first and then its record; an unstored deleted
                                            // validity is never inserted.
                                            if (gueltig.Eigenschaft.Id != 0)
                                            {
                                                if (gueltig.Eigenschaft.Geloescht)
                                                {
                                                    afaArtMan.RemoveGueltigkeiten(gueltig.Id);
                                                    afaArtGueltigkeitMan.RemoveExisting(gueltig.Eigenschaft);
                                                }
                                                else
                                                {
                                                    afaArtGueltigkeitMan.UpdateExisting(gueltig.Eigenschaft);
                                                }
                                            }
                                            else if (!gueltig.Eigenschaft.Geloescht)
                                            {
                                                afaArtGueltigkeitMan.InsertNew(gueltig.Eigenschaft);
                                            }

                                            // The link row is created only for entries without an
                                            // Id that are not deleted, using the type's Id and the
                                            // validity's Id after the writes above.
                                            if (gueltig.Id == 0 && !gueltig.Geloescht)
                                            {
                                                gueltig.Id = afaArtMan.AddGueltigkeiten(gueltig.GueltigAb, gueltig.GueltigBis, afaArt.Eigenschaft.Id, gueltig.Eigenschaft.Id);
                                            }
                                        }

                                        // A type that was just inserted also reaches this update,
                                        // because its assignment entry received an Id from
                                        // AddGesetzAfaArten above.
                                        if (afaArt.Id != 0)
                                        {
                                            afaArtMan.UpdateExisting(afaArt.Eigenschaft);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Allowed links are written after all laws and types, so links to newly inserted
                // types can use their assigned records.
                foreach (AfaAfaArtErlaubteSAfa erlaubteSAfa in erlaubteSAfas)
                {
                    if (erlaubteSAfa.Changed || erlaubteSAfa.Id == 0)
                    {
                        // A deleted link is removed only if it was stored; a deleted link with Id
                        // 0 is skipped, and in both cases the insert and update below are
                        // bypassed.
                        if (erlaubteSAfa.Geloescht)
                        {
                            if (erlaubteSAfa.Id != 0)
                            {
                                erlaubteSafaMan.RemoveExisting(erlaubteSAfa);
                            }
                            continue;
                        }

                        if (erlaubteSAfa.Id == 0)
                        {
                            erlaubteSafaMan.InsertNew(erlaubteSAfa);
                        }
                        else
                        {
                            erlaubteSafaMan.UpdateExisting(erlaubteSAfa);
                        }
                    }
                }

                // Commits all inserts, updates and deletes of both loops together.
                trans.Commit();
            }
        }
        #endregion Private Methods

        /// <summary>
        /// Exports the AfA data read through the connection into the archive file under the given
        /// drive root and saves it.
        /// </summary>
        public static void SaveAfaArten(string laufwerk, VallaliaDbConnection con)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("laufwerk");
            }

            if (con == null)
            {
                throw new ArgumentNullException("con");
            }

            // Path.Combine appends the relative archive path to the drive root; for example a root
            // of D:\ gives D:\WINHMD\DATEN\Archiv\AfaArten.hbf.
            string pathName = Path.Combine(laufwerk, pfad);
            // OpenOrCreate lets the export create the file when it does not yet exist;
            // SetContentData fills the content before Save writes it.
            using (AfaArtenFile export = new AfaArtenFile(laufwerk, pathName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read | FileShare.Delete))
            {
                export.SetContentData(con);
                export.Save();
            }
        }
        #endregion ImportAfaArtenManuell

        #region Gliederung importieren

        /// <summary>
        /// Imports the position structure for one mandant, chosen by Id when mandId is positive and
        /// otherwise by number. The archive file is used, or a CSV fallback when the file is empty.
        /// New positions and their AfA type links are inserted only when the stored positions are
        /// missing or differ in count. The stored collection, extended by the inserted positions,
        /// is returned.
        /// </summary>
        public static AfaWgPositionCollection ImportGliederung(ManagerPool pool, long mandId, int mandNr)
        {
            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            // Only the case where both values are 0 is rejected; a non-positive mandId with a
            // non-zero number falls through to the lookup by number.
            if (mandId == 0 && mandNr == 0)
            {
                throw new ArgumentException("MandantenId UND Mandantennummer darf nicht 0 sein");
            }

            // The Gliederung archive path is built from the pool's drive root, not from the static
            // AfA path field.
            string pathFilename = System.IO.Path.Combine(pool.Laufwerk, @"winhmd\daten\archiv\AfaGliederung.hbf");
            AfaWgPositionCollection importCol = null;
            AfaWgPositionCollection existingCol = null;

            // OpenOrCreate means a missing archive is created as an empty file, which then leads
            // into the CSV fallback below.
            using (AfaGliederungFile import = new AfaGliederungFile(pool.Laufwerk, pathFilename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read | FileShare.Delete))
            {
                FileInfo pathinfo = new FileInfo(pathFilename);
                // A zero-length archive, new or existing, is treated as having no content and the
                // positions are read from the CSV instead.
                if (pathinfo.Length == 0)
                {
                    importCol = new AfaWgPositionCollection();

                    // The CSV path is built by appending a folder string directly to the drive
                    // root and then combining it with the file name, so the result depends on how
                    // the root ends.
                    if (!File.Exists(Path.Combine(pool.Laufwerk + @"winhmd\daten\kan\", "WirtschaftsGutPositionen.csv")))
                    {
                        throw new ArgumentException("Die Datei der Gliederungsdefinition wurden nicht gefunden.");
                    }

                    // Each CSV line yields one position: the first semicolon-separated field is
                    // parsed as a Guid and the second becomes the name. A line with fewer than two
                    // fields throws IndexOutOfRangeException, and a first field that is not a Guid
                    // throws FormatException.
                    string[] datei = File.ReadAllLines(Path.Combine(pool.Laufwerk + @"winhmd\daten\kan\", "WirtschaftsGutPositionen.csv"), Encoding.Default);
                    AfaWgPosition row = null;
                    // The line index becomes the sort index, so the third line, at i = 2, gets
                    // SortierIndex 2; every CSV position is marked as archive and visible.
                    for (short i = 0; i < datei.Length; i++)
                    {
                        row = new AfaWgPosition();
                        string[] items = datei[i].Split(';');
                        row.PosGuid = new Guid(items[0]);
                        row.Bezeichnung = items[1];
                        row.SortierIndex = i;
                        row.IsArchiv = true;
                        row.Sichtbar = true;
                        importCol.Add(row);
                    }
                }
                else
                {
                    importCol = import.GetContentData();
                }
            }

            // The managers are fetched after the file is closed; all later reads and writes go
            // through the pool.
            AfaPositionenManager positions = pool.GetManager<AfaPositionenManager>();
            WgPositionAfaArtManager posAfaArtMan = pool.GetManager<WgPositionAfaArtManager>();
            AfaGesetzeManager afaGesetzMan = pool.GetManager<AfaGesetzeManager>();

            if (mandId > 0)
            {
                existingCol = positions.GetPositionen(mandId, GliederungsdatenEnum.AfABasisKlein2024, false);
            }
            else
            {
                existingCol = positions.GetPositionen(mandNr, GliederungsdatenEnum.AfABasisKlein2024, false);
            }

            // The import runs only when no positions are stored or the counts differ; for example,
            // 40 stored against 42 imported runs it and inserts the 2 whose Guid is missing, while
            // equal counts skip the import even if the Guids differ.
            if (existingCol == null || existingCol.Count == 0 || existingCol.Count != importCol.Count)
            {
                AfaAfaGesetzCollection gesetze = afaGesetzMan.LoadGesetze();
                // Without loaded laws that contain at least one AfA type, nothing is inserted, and
                // a null stored collection is returned as null.
                if (gesetze != null && gesetze.CountAfaArten > 0)
                {
                    if (existingCol == null)
                    {
                        existingCol = new AfaWgPositionCollection();
                    }

                    foreach (AfaWgPosition item in importCol)
                    {
                        // The mandant fields are set on every imported item, including those
                        // skipped below because they already exist.
                        item.MandantId = mandId;
                        item.MandId = mandId;
                        item.MandantenNummer = mandNr;
                        // Positions already stored are recognised by PosGuid and are not changed
                        // by this method.
                        if (existingCol.ExistsPosition(item.PosGuid))
                        {
                            continue;
                        }

                        // The position is inserted before its links so that each link refers to a
                        // stored position.
                        positions.InsertNew(item);

                        // Each AfA type of the position is matched by Guid against the loaded laws
                        // and takes over the stored type's Id; types with no match are skipped
                        // without a link.
                        foreach (AfaAfaArt afaArt in item.AfaArten)
                        {
                            WgPositionAfaArt posAfa = new WgPositionAfaArt();
                            AfaAfaArt gesetzAfa = gesetze.FindAfaArt(afaArt.AfaArtGuid);
                            if (gesetzAfa != null)
                            {
                                afaArt.Id = gesetzAfa.Id;
                                posAfa.AfaArt = afaArt;
                                posAfa.WgPosition = item;
                                posAfaArtMan.InsertNew(posAfa);
                            }
                        }

                        // Adding the inserted item makes the returned collection reflect the
                        // stored state, and later Guid checks in this loop see it.
                        existingCol.Add(item);
                    }
                }
            }

            // The result can still be the stored collection unchanged, when counts matched or no
            // laws with AfA types were found.
            return existingCol;
        }

        /// <summary>
        /// Overload that validates the drive root, connection and mandant keys, then runs the
        /// pool-based import with a pool that is disposed afterwards.
        /// </summary>
        public static AfaWgPositionCollection ImportGliederung(string laufwerk, VallaliaDbConnection con, long mandId, int mandNr)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("laufwerk");
            }

            if (con == null)
            {
                throw new ArgumentNullException("con");
            }

            if (mandId == 0 && mandNr == 0)
            {
                throw new ArgumentException("MandantenId UND Mandantennummer darf nicht 0 sein");
            }

            using (ManagerPool pool = new ManagerPool(laufwerk, con))
            {
                return ImportGliederung(pool, mandId, mandNr);
            }
        }

        /// <summary>
        /// Updates a mandant's positions from the Gliederung archive when the file's version stamp
        /// differs from the one stored for the mandant. Unknown positions are inserted and added to
        /// the given collection, known ones are overwritten field by field and receive any missing
        /// AfA type links, and finally the new stamp is saved.
        /// </summary>
        public static void UpdateGliederung(ManagerPool pool, AfaWgPositionCollection existingPosCollection, Mandant stammMand)
        {
            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            if (stammMand == null)
            {
                throw new ArgumentException("stammMand");
            }

            // The file stamp and the stored stamp are compared as strings to decide whether an
            // import is needed.
            string impGliederungDate = string.Empty;
            string exiGliederungDate = string.Empty;

            AfaAfaWerteSpeicherCollection werteSpeicher = new AfaAfaWerteSpeicherCollection();
            AfaWerteSpeicher estlWertSpeicher = null;

            AfaAfaWerteSpeicherManager werteSpeicherMan = pool.GetManager<AfaAfaWerteSpeicherManager>();
            // All stored values of the mandant are loaded into one collection, from which the
            // Gliederung stamp is picked by type.
            werteSpeicher.AddAfaWerteSpeicherRange(werteSpeicherMan.LoadMandantenWerteSpeicher<AfaWerteSpeicher>(stammMand.Id, false));

            // When a stamp record exists its text is the comparison value; otherwise a new record
            // for this mandant is prepared and saved only if an import runs.
            if (werteSpeicher.GetWertByType(AfaWerteSpeicherWerteTyp.GliederungTimeStamp2024) != null)
            {
                estlWertSpeicher = werteSpeicher.GetWertByType(AfaWerteSpeicherWerteTyp.GliederungTimeStamp2024);
                exiGliederungDate = estlWertSpeicher.WertString;
            }
            else
            {
                estlWertSpeicher = new AfaWerteSpeicher
                {
                    WertTyp = (short)AfaWerteSpeicherWerteTyp.GliederungTimeStamp2024,
                    Mandant = stammMand
                };
            }

            AfaWgPositionCollection importCol = null;
            bool isImport = false;
            // Same archive path as in ImportGliederung; here the file is opened for reading only.
            string pathFilename = System.IO.Path.Combine(pool.Laufwerk, @"winhmd\daten\archiv\AfaGliederung.hbf");
            using (AfaGliederungFile impGliederungFile = new AfaGliederungFile(pool.Laufwerk, pathFilename, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read | FileShare.Delete))
            {
                // The file's FileVersion, turned into text, serves as the stamp that is stored
                // after a successful import.
                impGliederungDate = impGliederungFile.FileVersion.ToString();
                // The comparison ignores case, and the content is loaded only when the stamps
                // differ, so an unchanged file costs just the version read.
                if (!string.Equals(impGliederungDate, exiGliederungDate, StringComparison.OrdinalIgnoreCase))
                {
                    importCol = impGliederungFile.GetContentData();
                    isImport = true;
                }
            }

            //wenn Timestamp der Datei unterschiedlich dann imporieren!
            //da Guid für Datei keine Veränderung in den Positionen aufzeigt
            //wird der Timestamp genommen.
            if (isImport)
            {
                // A differing stamp with no loadable content is treated as an error naming the
                // archive path.
                if (importCol == null)
                {
                    throw new Exception(string.Format("Archivdatei: {0} konnte nicht geladen werden!", pathFilename));
                }

                // Laws are loaded once here and used to resolve every AfA type Guid to its stored
                // Id.
                var posAfaArtMan = pool.GetManager<WgPositionAfaArtManager>();
                var gesetze = pool.GetManager<AfaGesetzeManager>().LoadGesetze();
                var positions = pool.GetManager<AfaPositionenManager>();

                foreach (var item in importCol)
                {
                    // Positions are matched by PosGuid in the caller's collection, so that
                    // collection decides what counts as new.
                    AfaWgPosition posIndex = existingPosCollection.FindPosition(item.PosGuid);
                    if (posIndex == null)
                    {
                        // A new position is assigned to the stammMand, marked as archive,
                        // inserted, linked to its resolvable AfA types and appended to the
                        // caller's collection.
                        item.Mandant = stammMand;
                        item.MandantenNummer = stammMand.Nummer;
                        item.IsArchiv = true;
                        positions.InsertNew(item);

                        foreach (AfaAfaArt afaArt in item.AfaArten)
                        {
                            WgPositionAfaArt posAfa = new WgPositionAfaArt();
                            AfaAfaArt gesetzAfa = gesetze.FindAfaArt(afaArt.AfaArtGuid);
                            if (gesetzAfa != null)
                            {
                                afaArt.Id = gesetzAfa.Id;
                                posAfa.AfaArt = afaArt;
                                posAfa.WgPosition = item;
                                posAfaArtMan.InsertNew(posAfa);
                            }
                        }

                        existingPosCollection.Add(item);
                    }
                    else
                    {
                        // An existing position is moved to the stammMand and marked as archive
                        // before its display and classification fields are copied from the file.
                        posIndex.Mandant = stammMand;
                        posIndex.MandantenNummer = stammMand.Nummer;
                        posIndex.IsArchiv = true;

                        posIndex.PositionsTyp = item.PositionsTyp;
                        posIndex.Bezeichnung = item.Bezeichnung;
                        posIndex.FoerdermittelSichtbar = item.FoerdermittelSichtbar;
                        posIndex.GebaeudeDatenSichtbar = item.GebaeudeDatenSichtbar;
                        posIndex.GrundstueckDatenSichtbar = item.GrundstueckDatenSichtbar;
                        posIndex.IsBeweglich = item.IsBeweglich;
                        posIndex.IsEinkommensteuer = item.IsEinkommensteuer;
                        posIndex.KfzDatenSichtbar = item.KfzDatenSichtbar;
                        posIndex.SortierIndex = item.SortierIndex;
                        posIndex.IabSichtbar = item.IabSichtbar;

                        // Only AfA types not yet linked to the position are added; links for types
                        // absent from the file are not removed.
                        foreach (AfaAfaArt afaArt in item.AfaArten)
                        {
                            // The check is by AfaArtGuid on the stored position, and the new link
                            // points to the stored position rather than the file item.
                            if (!posIndex.ExistAfaArt(afaArt.AfaArtGuid))
                            {
                                WgPositionAfaArt posAfa = new WgPositionAfaArt();
                                AfaAfaArt gesetzAfa = gesetze.FindAfaArt(afaArt.AfaArtGuid);
                                if (gesetzAfa != null)
                                {
                                    afaArt.Id = gesetzAfa.Id;
                                    posAfa.AfaArt = afaArt;
                                    posAfa.WgPosition = posIndex;
                                    posAfaArtMan.InsertNew(posAfa);
                                }
                            }
                        }

                        // The position record is updated after its new links have been inserted.
                        positions.UpdateExisting(posIndex);
                    }
                }

                //saveDate
                estlWertSpeicher.WertString = impGliederungDate;
                // The stamp record is inserted if it was created above with Id 0 and updated
                // otherwise, so the next call with the same file skips the import.
                if (estlWertSpeicher.Id == 0)
                {
                    werteSpeicherMan.InsertNew(estlWertSpeicher);
                }
                else
                {
                    werteSpeicherMan.UpdateExisting(estlWertSpeicher);
                }
            }
        }
        #endregion Gliederung importieren
    }
}
