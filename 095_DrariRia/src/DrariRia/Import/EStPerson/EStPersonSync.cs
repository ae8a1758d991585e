/*
 * Copies a natural person's personal data, residential address, income-tax liabilities and
 * children from a source person onto a target person, then saves both. Sync opens a ManagerPool
 * for the given drive path and runs three steps in a fixed order: it loads every collection the
 * copy reads, copies in memory, and saves both persons in one transaction. The copy replaces
 * rather than merges. Target entries are flagged deleted before live source entries are added
 * again, and the source's child links are flagged deleted as well. The pool is disposed right
 * after saving.
 */
using Vallalia;
using Vallalia.Data;
using System;

namespace DrariRia.Import.EStPerson
{
    static class EStPersonSync
    {
        /// <summary>
        /// A null path throws ArgumentNullException before any pool is opened. Loading has to come
        /// before the copy, because the copy step walks DatenAll, Steuerpflichten and Kinder of
        /// both persons and also the spouses' DatenAll.
        /// </summary>
        internal static void Sync(String laufwerk, NatuerlichePerson sourcePerson, NatuerlichePerson targetPerson)
        {
            if(laufwerk == null)
            {
                throw new ArgumentNullException( nameof( laufwerk ) );
            }

            using(var pool = new ManagerPool(laufwerk))
            {
                LoadRequiredData(pool, sourcePerson, targetPerson);
                Sync(sourcePerson, targetPerson);
                Save(pool, sourcePerson, targetPerson);
            }
        }

        /// <summary>
        /// Each part is fetched only while its Loaded flag is false. Collections the caller has
        /// already filled are not reloaded, so any unsaved changes in them are kept.
        /// </summary>
        private static void LoadRequiredData(ManagerPool pool, NatuerlichePerson sourcePerson, NatuerlichePerson targetPerson)
        {
            if(!sourcePerson.DatenAllLoaded)
            {
                sourcePerson.SetDatenAll(pool.GetManager<NatuerlichePersonManager>().LoadAllDaten(sourcePerson.Id, DateTime.MinValue));
            }

            if (!targetPerson.DatenAllLoaded)
            {
                targetPerson.SetDatenAll(pool.GetManager<NatuerlichePersonManager>().LoadAllDaten(targetPerson.Id, DateTime.MinValue));
            }

            // Spouses are loaded only for source entries where neither the entry nor its data
            // object is deleted. The copy step searches the spouse's DatenAll, so that list must
            // be fully loaded here.
            foreach(var dat in sourcePerson.DatenAll)
            {
                if(!dat.Geloescht && !dat.Eigenschaft.Geloescht)
                {
                    if(!dat.Eigenschaft.EhegatteLoaded)
                    {
                        pool.GetManager<NatPersDatenManager>().LoadEhegatte(dat.Eigenschaft, false);
                    }

                    if(dat.Eigenschaft.Ehegatte != null && !dat.Eigenschaft.Ehegatte.DatenAllLoaded)
                    {
                        dat.Eigenschaft.Ehegatte.SetDatenAll(pool.GetManager<NatuerlichePersonManager>().LoadAllDaten(dat.Eigenschaft.Ehegatte.Id, DateTime.MinValue));
                    }
                }
            }

            if(!sourcePerson.AnschriftWohnortLoaded)
            {
                pool.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort(sourcePerson, false);
            }

            if( !targetPerson.AnschriftWohnortLoaded )
            {
                pool.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort( targetPerson, false );
            }

            if(!sourcePerson.SteuerpflichtenLoaded)
            {
                pool.GetManager<NatuerlichePersonManager>().LoadSteuerpflichten(sourcePerson, false);
            }

            if( !targetPerson.SteuerpflichtenLoaded )
            {
                pool.GetManager<NatuerlichePersonManager>().LoadSteuerpflichten( targetPerson, false );
            }

            if(!sourcePerson.KinderLoaded)
            {
                pool.GetManager<NatuerlichePersonManager>().LoadKinder(sourcePerson, false);
            }

            if( !targetPerson.KinderLoaded )
            {
                pool.GetManager<NatuerlichePersonManager>().LoadKinder( targetPerson, false );
            }
        }

        private static void Sync(NatuerlichePerson sourcePerson, NatuerlichePerson targetPerson)
        {
            targetPerson.Geburtsdatum = sourcePerson.Geburtsdatum;
            targetPerson.SteuerIDNr   = sourcePerson.SteuerIDNr;

            // Every target data entry and its data object is flagged deleted, including entries
            // that were already deleted. After the copy, the only live entries the target has are
            // the ones rebuilt from the source.
            foreach(var dat in targetPerson.DatenAll)
            {
                dat.Geloescht             = true;
                dat.Eigenschaft.Geloescht = true;
            }

            foreach(var dat in sourcePerson.DatenAll)
            {
                if(!dat.Geloescht)
                {
                    // Only source entries whose entry and NatPersDaten both exist and are not
                    // deleted get copied. Each copy gets a new NatPersDaten, so the target's entry
                    // does not hold the source's data object.
                    if(dat.Eigenschaft != null && !dat.Eigenschaft.Geloescht)
                    {
                        var eigenschaft = new NatPersDaten()
                        {
                            Geschlecht          = dat.Eigenschaft.Geschlecht,
                            Vorname1            = dat.Eigenschaft.Vorname1,
                            Vorname2            = dat.Eigenschaft.Vorname2,
                            Name1               = dat.Eigenschaft.Name1,
                            Name2               = dat.Eigenschaft.Name2,
                            Konfession          = dat.Eigenschaft.Konfession,
                            Familienstand       = dat.Eigenschaft.Familienstand,
                            FamilienstandSeit   = dat.Eigenschaft.FamilienstandSeit,
                            Ehegatte            = dat.Eigenschaft.Ehegatte,
                            BerufErlernt        = dat.Eigenschaft.BerufErlernt,
                            BerufTaetig         = dat.Eigenschaft.BerufTaetig,
                            StaatsangehoerigId  = dat.Eigenschaft.StaatsangehoerigId,
                            Titel1              = dat.Eigenschaft.Titel1,
                            Titel2              = dat.Eigenschaft.Titel2,
                            Titel3              = dat.Eigenschaft.Titel3,
                            Titel4              = dat.Eigenschaft.Titel4
                        };

                        dat.Eigenschaft.EhegatteId = 0;

                        if( eigenschaft.Ehegatte != null )
                        {
                            // The search stops at the first spouse entry whose GueltigAb lies
                            // within the copied entry's range, bounds included. For an entry valid
                            // from A to B, spouse entries starting at A or at B match. One
                            // starting before A does not match, even if it is still valid at A.
                            foreach( var edat in eigenschaft.Ehegatte.DatenAll )
                            {
                                if( edat.GueltigAb >= dat.GueltigAb
                                    && edat.GueltigAb <= dat.GueltigBis )
                                {
                                    edat.Eigenschaft.Ehegatte = targetPerson;
                                    break;
                                }
                            }
                        }

                        // AddDaten returns the new entry, and it takes over the source entry's
                        // validity range.
                        var neu = targetPerson.AddDaten(eigenschaft);
                        neu.GueltigAb  = dat.GueltigAb;
                        neu.GueltigBis = dat.GueltigBis;
                    }
                }
            }

            // If the source has no address, the target's address is left exactly as it is.
            if( sourcePerson.AnschriftWohnort != null )
            {
                if( targetPerson.AnschriftWohnort == null )
                {
                    // A target without an address receives the source's address object, with a
                    // validity that is open on both ends, from DateTime.MinValue to
                    // DateTime.MaxValue.
                    targetPerson.SetAnschriftWohnort( sourcePerson.AnschriftWohnort.Eigenschaft, DateTime.MinValue, DateTime.MaxValue );
                }
                else
                {
                    // Otherwise the deletion flag is taken over and the fields are copied into the
                    // target's own address object. If that address has no address
                    // object, it first gets a new empty one with the source's validity.
                    if( targetPerson.AnschriftWohnort.Eigenschaft == null )
                    {
                        targetPerson.SetAnschriftWohnort(new StrassenAnschrift(), sourcePerson.AnschriftWohnort.GueltigAb, sourcePerson.AnschriftWohnort.GueltigBis);
                    }
                    targetPerson.AnschriftWohnort.Geloescht = sourcePerson.AnschriftWohnort.Geloescht;
                    targetPerson.AnschriftWohnort.Eigenschaft.AbwName  = sourcePerson.AnschriftWohnort.Eigenschaft.AbwName;
                    targetPerson.AnschriftWohnort.Eigenschaft.Strasse  = sourcePerson.AnschriftWohnort.Eigenschaft.Strasse;
                    targetPerson.AnschriftWohnort.Eigenschaft.Hausnummer = sourcePerson.AnschriftWohnort.Eigenschaft.Hausnummer;
                    targetPerson.AnschriftWohnort.Eigenschaft.HausnummerZusatz = sourcePerson.AnschriftWohnort.Eigenschaft.HausnummerZusatz;
                    targetPerson.AnschriftWohnort.Eigenschaft.Zusatz   = sourcePerson.AnschriftWohnort.Eigenschaft.Zusatz;
                    targetPerson.AnschriftWohnort.Eigenschaft.PLZ      = sourcePerson.AnschriftWohnort.Eigenschaft.PLZ;
                    targetPerson.AnschriftWohnort.Eigenschaft.Ort      = sourcePerson.AnschriftWohnort.Eigenschaft.Ort;
                    targetPerson.AnschriftWohnort.Eigenschaft.LandId   = sourcePerson.AnschriftWohnort.Eigenschaft.LandId;
                    targetPerson.AnschriftWohnort.Eigenschaft.GemeindeId = sourcePerson.AnschriftWohnort.Eigenschaft.GemeindeId;
                    targetPerson.AnschriftWohnort.Eigenschaft.Bundesland = sourcePerson.AnschriftWohnort.Eigenschaft.Bundesland;
                }
            }

            // Only income-tax liabilities are replaced. Target liabilities of other tax types, and
            // ones already deleted, stay as they are.
            foreach(var stpf in targetPerson.Steuerpflichten)
            {
                if(!stpf.Geloescht && stpf.Eigenschaft.Steuerart == Vallalia.Steuerarten.Einkommensteuer) // guess: the other version's Steuerpflichtige read as Einkommensteuer
                {
                    stpf.Geloescht             = true;
                    stpf.Eigenschaft.Geloescht = true;
                }
            }

            foreach(var stpf in sourcePerson.Steuerpflichten)
            {
                if(!stpf.Geloescht && stpf.Eigenschaft.Steuerart == Vallalia.Steuerarten.Einkommensteuer) // guess: the other version's Steuerpflichtige read as Einkommensteuer
                {
                    // The source liability's Eigenschaft object is handed to the target together
                    // with the same validity range.
                    targetPerson.AddSteuerpflichten(stpf.Eigenschaft, stpf.GueltigAb, stpf.GueltigBis);
                }
            }

            // Only the link flag of each live target child is set here. Unlike data entries and
            // liabilities, the child's Eigenschaft is not flagged.
            foreach(var kind in targetPerson.Kinder)
            {
                if(!kind.Geloescht)
                {
                    kind.Geloescht             = true;
                }
            }

            foreach(var kind in sourcePerson.Kinder)
            {
                if(kind.Geloescht)
                {
                    continue;
                }

                // The new Kind takes the source link's EigenschaftId as its Id and points to the
                // same Person, so the target refers to the same child record.
                var eigenschaft = new Kind() 
                {
                    Id                 = kind.EigenschaftId,
                    Person             = kind.Eigenschaft.Person,
                    Erziehungsberechtigt = kind.Eigenschaft.Erziehungsberechtigt,
                    Verhaeltnis = kind.Eigenschaft.Verhaeltnis
                };
                targetPerson.AddKinder(eigenschaft, kind.GueltigAb, kind.GueltigBis);
                // The source link is flagged deleted after its copy is added. Once saved, the
                // children are moved to the target rather than shared by both persons.
                kind.Geloescht = true;
            }
        }

        /// <summary>
        /// The source is saved first, because the copy also changed it through its child links and
        /// EhegatteId. If StartTransaction returns null, both saves run and no commit is made. If a
        /// save throws, Commit is skipped and the using block disposes the transaction.
        /// </summary>
        private static void Save(ManagerPool pool, NatuerlichePerson sourcePerson, NatuerlichePerson targetPerson)
        {
            using(var transaction = pool.StartTransaction())
            {
                pool.GetManager<NatuerlichePersonManager>().SavePerson(sourcePerson);
                pool.GetManager<NatuerlichePersonManager>().SavePerson(targetPerson);
                transaction?.Commit();
            }
        }
    }
}
