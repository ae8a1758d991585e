using Vallalia.Rechnungswesen;
using System.Collections.Generic;

namespace DrariRia
{
     /// <summary>
     /// Klasse zum Bedienen der Daten aus MDDBSTN.
     /// </summary>
     public class MandantBestaende
     {
          /// <summary>
          /// Interner Konstruktor, um Instanzen von Außen zu vermeiden.
          /// </summary>
          /// <param name="mandant"></param>
          internal MandantBestaende(Mandant mandant) { this.mandant = mandant; }

          /// <summary>
          /// Liste der Darlehen
          /// </summary>
          public List<MdBestandDarlehen> Darlehen { get; internal set; }
          /// <summary>
          /// Liste der Grundstücke
          /// </summary>
          public List<MdBestandGrundstueck> Grundstueck { get;internal set; }

          /// <summary>
          /// Mandant, der hier bearbeitet wird
          /// </summary>
          public Mandant Mandant => mandant;
          private readonly Mandant mandant;
          /// <summary>
          /// gibt true, falls die Daten geändert worden sind.
          /// </summary>
          public bool Changed
          {
               get
               {
                    // Darlehen and Grundstueck must be set, as Load does, or this throws. Changes
                    // in sub-lists count as well as changes on the item itself.
                    foreach (MdBestandDarlehen darlehen in Darlehen)
                    {
                         if (darlehen.Changed)
                              return true;
                         if (darlehen.Zinsintervall.Changed)
                              return true;
                         if (darlehen.Sondertilgung.Changed)
                              return true;
                         if (darlehen.Sicherheiten.Changed)
                              return true;
                         if (darlehen.Erfassungskorrekturen.Changed)
                              return true;
                         if (darlehen.Kostenstellen.Changed)
                              return true;
                    }
                    // Removing an item from the list is not detected here.
                    foreach (MdBestandGrundstueck grundstueck in Grundstueck)
                    {
                         if (grundstueck.Changed)
                              return true;
                         if (grundstueck.Sicherheiten.Changed)
                              return true;
                         if (grundstueck.Versicherungen.Changed)
                              return true;
                    }
                    return false;
               }
          }

          /// <summary>
          /// Füge ein neues <see cref="MdBestandDarlehen"/> hinzu.
          /// </summary>
          /// <returns>neue Instanz</returns>
          public MdBestandDarlehen AddNewDarlehen()
          {
               // New items get this client, so a later save can assign them.
               MdBestandDarlehen darlehen = new MdBestandDarlehen() { Mandant = mandant };
               Darlehen.Add(darlehen);
               return darlehen;
          }
          /// <summary>
          /// Füge ein neues <see cref="MdBestandGrundstueck"/> hinzu.
          /// </summary>
          /// <returns>neue Instanz</returns>
          public MdBestandGrundstueck AddNewGrundstueck()
          {
               MdBestandGrundstueck g = new MdBestandGrundstueck() { Mandant = mandant };
               Grundstueck.Add(g);
               return g;
          }

          /// <summary>
          /// Entferne eine Instanz
          /// </summary>
          /// <param name="bestandBase"></param>
          /// <returns></returns>
          public bool Remove(MdBestandBase bestandBase)
          {
               // Any other subtype of MdBestandBase gives false.
               if (bestandBase is MdBestandDarlehen b)
                    return Darlehen.Remove(b);
               else
                    return bestandBase is MdBestandGrundstueck g && Grundstueck.Remove(g);
          }
     }
}
