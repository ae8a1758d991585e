/*
 * Company list that adds lookup by import key and a filtered view to the id-indexed company
 * collection. Its constructor is internal; GetNotDeleted uses it to wrap the filtered items in a
 * new collection with its own index.
 */
using System;
using System.Collections.Generic;

namespace DrariRia
{
    [Serializable()]
    public class FirmaCollection : FirmaDatenCollection<Firma>
     {
         internal FirmaCollection(IEnumerable<Firma> items)
             : base(items)
         {
         }

         public bool TryGetFirma(Guid pfadKennung, out Firma firma)
         {
             if (pfadKennung == Guid.Empty)
             {
                 throw new ArgumentException("Keine Kennung angegeben.", "pfadKennung");
             }

             // Nicht gelöschte Firma mit Kennung suchen.
             foreach (var item in List)
             {
                 if (!item.Geloescht && item.ImportKennung == pfadKennung)
                 {
                     firma = item;
                     return true;
                 }
             }

             // zur Sicherheit nach Firma mit Kennung suchen, 
             // auch wenn diese gelöscht ist.
             foreach(var item in List)
             {
                 // This second pass runs only when no undeleted company has the key, so an
                 // undeleted match always wins over a deleted one with the same key.
                 if (item.ImportKennung == pfadKennung)
                 {
                     firma = item;
                     return true;
                 }
             }

             firma = null;
             return false;
         }

         public IEnumerable<Firma> NotDeleted
         {
             get
             {
                 // Yields the entries whose Aktiv flag is set, as computed by the base Aktive; the
                 // Geloescht flag is not checked here.
                 return base.Aktive;
             }
         }

         public bool ContainsNotDeleted
         {
             get
             {
                 foreach(var item in this.NotDeleted)
                 {
                     return true;
                 }

                 return false;
             }
         }

         public FirmaCollection GetNotDeleted()
         {
             return new FirmaCollection(this.NotDeleted);
         }
     }
}
