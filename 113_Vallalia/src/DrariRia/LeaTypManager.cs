/*
 * Links service types to old service types (Leistungstyp), which are stored per area (Bereich).
 * ImportOldLea finds the LeaTypBase row for an area and old number, then inserts it, undeletes it
 * or keeps it as found, and returns its id. LoadLeaTypen loads the current list and can hand it to
 * LoadOldLea. LoadOldLea groups the items by area and loads each reachable area's definitions once
 * through a VallaliaConnectionPool. It then sets OldLeaTyp on every item of that area, using a
 * placeholder when the old number is missing.
 */
using Vallalia;
using Vallalia.Kanzlei;
using System;
using System.Collections.Generic;
using Vallalia.Stamm.Kanzlei;
using System.Data.Common;
using Vallalia.Data;
using System.Threading;

namespace DrariRia
{
     /// <summary>
     /// Stellt die Basisklasse für die Speicheroperationen bereit.
     /// </summary>
     public class LeaTypManager : LeaTypBaseManager
     {
          /// <summary>
          /// Erstellt eine neue Instanz
          /// </summary>
          /// <param name="laufwerk">Laufwerk</param>
          public LeaTypManager(string laufwerk)
               : base(laufwerk) { }

          /// <summary>
          /// Erstellt eine neue Instanz
          /// </summary>
          /// <param name="pool">ManagerPool</param>
          public LeaTypManager(ManagerPool pool)
               : base(pool) { }

          /// <summary>
          /// Erstellt eine neue Instanz
          /// </summary>
          /// <param name="laufwerk">Laufwerk</param>
          /// <param name="connection">Verbindung</param>
          [System.Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.")]
          [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
          public LeaTypManager(string laufwerk, VallaliaDbConnection connection)
               : base(laufwerk, connection) { }

          /// <summary>
          /// importiert einen altes Leistungstyp
          /// </summary>
          /// <param name="oldLea"></param>
          /// <param name="bereichNr"></param>
          /// <returns></returns>
          public long ImportOldLea(Leistungstyp oldLea, int bereichNr)
          {
               if (oldLea == null)
                    throw new ArgumentNullException(nameof(oldLea));
               // Zero and negative area numbers are rejected; valid numbers start at 1.
               if (bereichNr < 1)
                    throw new ArgumentException("Keine Bereichsnummer angegeben.", nameof(bereichNr));
               bool noEntry = false;
               bool isDeleted = false;
               long id;
               // The values are passed in the order of the parameters in the SQL, bereichNr then
               // oldLea.Id. Column 0 is read as id and column 1 as the deleted flag.
               using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(base.Connection, System.Data.CommandBehavior.SingleResult,
                    "SELECT id, geloescht FROM LeaTypBase WHERE BereichNr = @BereichNr AND OldLeaNr = @OldLeaNr", bereichNr, oldLea.Id))
               {
                    // Only the first row is read, so if several rows match, the first one wins.
                    if (!reader.Read())
                    {
                         noEntry = true;
                         // The id is set here only so that it is assigned on every path; the
                         // insert branch below replaces it.
                         id = 0;
                    }
                    else
                    {
                         id = VallaliaSQLValues.GetLong(reader, 0);
                         isDeleted = VallaliaSQLValues.GetBoolean(reader, 1);
                    }
               }
               // The insert or undelete runs only after the using block has disposed the reader. A
               // row that exists and is not deleted is returned unchanged.
               if (noEntry)
               {
                    LeaTypBase lea = new LeaTypBase()
                    {
                         Bezeichnung = oldLea.Bezeichnung,
                         BereichNr = bereichNr,
                         OldLeaNr = oldLea.Id
                    };
                    GetManager<LeaTypBaseManager>().InsertNew(lea);
                    // The returned id is read from lea after InsertNew, so it is whatever
                    // InsertNew left in lea.Id.
                    id = lea.Id;
               }
               else if (isDeleted)
                    GetManager<LeaTypBaseManager>().Undelete(id);
               return id;
          }

          /// <summary>
          /// Lädt die Leistungstypen für den Kanzleibereich.
          /// </summary>
          /// <param name="loadOldLea">true, wenn der alte Leistungstypen geladen werden soll(bei Vertraege true), ansonsten false.</param>
          /// <returns>Liste der gefunden Leistungstypen</returns>
          public LeaTypCollection LoadLeaTypen(bool loadOldLea)
          {
               var list = LoadList<LeaTyp>(Array.Empty<long>(), DateTime.Now);
               // The old types are only resolved when the caller asks for them and at least one
               // service type was loaded.
               if (loadOldLea && list.Count > 0)
                    LoadOldLea(list.Values);
               return new LeaTypCollection(list.Values);
          }

          /// <summary>
          /// Lädt alle VALLALIA und vallaliaWin LEistunggstypen DE_DATEN->LEA
          /// </summary>
          /// <param name="items">Collection</param>
          public void LoadOldLea<T>(IEnumerable<T> items) where T : LeaTyp
          {
               if (items == null)
                    throw new ArgumentNullException(nameof(items));
               // Grouping by area means each area's definitions are loaded once, not once per
               // item. Example: items in areas 2, 2 and 5 give two entries, 2 with two items and 5
               // with one.
               Dictionary<int, List<T>> getLeas = new Dictionary<int, List<T>>();
               foreach (T lt in items)
               {
                    int bereichNr = lt.BereichNr;
                    // Items without an area are skipped and keep their OldLeaTyp and
                    // OldLeaTypLoaded values.
                    if (bereichNr <= 0)
                         continue;
                    if (!getLeas.TryGetValue(bereichNr, out List<T> leasToGet))
                         getLeas.Add(bereichNr, leasToGet = new List<T>());
                    leasToGet.Add(lt);
               }
               if (getLeas.Count > 0)
               {
                    using (VallaliaConnectionPool pool = new VallaliaConnectionPool(Laufwerk))
                    {
                         foreach (KeyValuePair<int, List<T>> kv in getLeas)
                         {
                              // Items of an area that is not reachable are left untouched,
                              // including OldLeaTypLoaded.
                              if (pool.BereichErreichbar((uint)kv.Key))
                              {
                                   Vallalia.Stamm.Kanzlei.LeaDefinition leaDef =
                                        LeaManager.LoadAll(pool.GetVorg((uint)kv.Key));
                                   foreach (T t in kv.Value)
                                   {
                                        if (leaDef.TryGetLea(t.OldLeaNr, out Leistungstyp ltFound))
                                             t.OldLeaTyp = ltFound;
                                        else
                                        {
                                             // A placeholder with the stored number and a
                                             // "not found" text marks an old number that was not
                                             // found, so OldLeaTyp is never null after loading.
                                             var oldLeaNr = t.OldLeaNr;
                                             // Bezeichnung is saved before OldLeaTyp is assigned
                                             // and written back after it. This way the item keeps
                                             // the value it held before the assignment.
                                             var bezeichnung = t.Bezeichnung;
                                             t.OldLeaTyp = new Leistungstyp()
                                             {
                                                  Id = oldLeaNr,
                                                  Bezeichnung = "Leistungstyp " + oldLeaNr + " wurde nicht gefunden."
                                             };
                                             t.Bezeichnung = bezeichnung;
                                        }
                                        // Set for every item of a reachable area, whether a real
                                        // or a placeholder type was assigned.
                                        t.OldLeaTypLoaded = true;
                                   }
                              }
                         }
                    }
               }
          }
     }
}
