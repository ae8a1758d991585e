/*
 * Loads and saves a client's loans (Darlehen) and properties (Grundstueck) through managers taken
 * from one ManagerPool. The overloads that take a drive create their own pool and dispose it when
 * the call returns. Load first fills the loan list and loads each loan's accounts and related
 * data, then does the same for the properties. Save hands both lists to their managers, loans
 * first.
 */
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using Vallalia;

namespace DrariRia
{
     /// <summary>
     /// Stellt die Basisklasse für die Speicheroperationen bereit.
     /// </summary>
     public class MandantBestaendeManager
     {
          /// <summary>
          /// Lädt die Bestände des Mandanten
          /// </summary>
          /// <param name="laufwerk">Laufwerk</param>
          public static MandantBestaende Load(string laufwerk, Mandant mandant)
          {
               using (ManagerPool pool = new ManagerPool(laufwerk))
                    return Load(pool, mandant);
          }

          /// <summary>
          /// Lädt die Bestände des Mandanten
          /// </summary>
          /// <param name="pool">ManagerPool</param>
          public static MandantBestaende Load(ManagerPool pool, Mandant mandant)
          {
               // A null client and a client with Id 0 are both rejected with
               // ArgumentNullException.
               if (mandant == null || mandant.Id == 0)
                    throw new ArgumentNullException(nameof(mandant));
               MandantBestaende bestaende = new MandantBestaende(mandant);
               // The loan manager is fetched once and used for the list and for every per-loan
               // load below.
               var darlehenManager = pool.GetManager<MdBestandDarlehenManager>();
               bestaende.Darlehen = darlehenManager.Load(mandant.Id);
               var skManager = pool.GetManager<SachkontenManager>();
               foreach (MdBestandDarlehen d in bestaende.Darlehen)
               {
                    // The loan account must be loaded before the null check. Account assignments
                    // are then loaded only for an account that exists.
                    darlehenManager.LoadDarlehenskonto(d, false);
                    if (d.Darlehenskonto != null)
                         skManager.LoadKontenzuordnungen(new List<Sachkonto>() { d.Darlehenskonto }, false);
                    // The same order applies to the interest account: load the account, then its
                    // assignments only if it is not null.
                    darlehenManager.LoadZinskonto(d, false);
                    if (d.Zinskonto != null)
                         skManager.LoadKontenzuordnungen(new List<Sachkonto>() { d.Zinskonto }, false);
                    darlehenManager.LoadZugangVon(d, false);
                    darlehenManager.LoadZugangVonOeffEinrichtung(d, false);
                    darlehenManager.LoadZustaendig(d, false);
                    darlehenManager.LoadKostenstelle(d, false);
                    darlehenManager.LoadZinsintervall(d);
                    darlehenManager.LoadSondertilgung(d);
                    darlehenManager.LoadSicherheiten(d);
                    darlehenManager.LoadErfassungskorrekturen(d);
                    darlehenManager.LoadKostenstellen(d);
               }
               var grundstueckManager = pool.GetManager<MdBestandGrundstueckManager>();
               // Properties are loaded only after all loans are complete.
               bestaende.Grundstueck = grundstueckManager.Load(mandant.Id);
               foreach (MdBestandGrundstueck g in bestaende.Grundstueck)
               {
                    grundstueckManager.LoadZugangVon(g, false);
                    grundstueckManager.LoadNotar(g, false);
                    grundstueckManager.LoadGemeinde(g, false);
                    grundstueckManager.LoadSicherheiten(g);
                    grundstueckManager.LoadVersicherung(g);
               }
               return bestaende;
          }

          /// <summary>
          /// Speichert die Bestände des Mandanten
          /// </summary>
          /// <param name="laufwerk">Laufwerk</param>
          public static void Save(string laufwerk, MandantBestaende bestaende)
          {
               // The check runs before the pool is created, so null input never opens a pool.
               if (bestaende == null)
                    throw new ArgumentNullException(nameof(bestaende));
               using (ManagerPool pool = new ManagerPool(laufwerk))
                    Save(pool, bestaende);
          }

          /// <summary>
          /// Speichert die Bestände des Mandanten
          /// </summary>
          /// <param name="pool">ManagerPool</param>
          public static void Save(ManagerPool pool, MandantBestaende bestaende)
          {
               if (bestaende == null)
                    throw new ArgumentNullException(nameof(bestaende));
               // Each whole list is passed to its manager; loans are saved before properties.
               pool.GetManager<MdBestandDarlehenManager>().Save(bestaende.Darlehen);
               pool.GetManager<MdBestandGrundstueckManager>().Save(bestaende.Grundstueck);
          }
     }
}
