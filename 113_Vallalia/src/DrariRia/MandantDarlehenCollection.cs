using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vallalia.Rechnungswesen;
using Vallalia.Util;

namespace DrariRia
{
     /// <summary>
     /// Enthält eine Liste von TilgungsdarlehenItems
     /// </summary>
     public class TilgungsdarlehenCollection : Collection<TilgungsdarlehenItem>
     {
          private readonly int vbMandantennummer;
          private readonly MdBestandDarlehen darlehen;

          /// <summary>
          /// Die Collection wird aus einem Darlehen erstellt. Das <see cref="CollectionTyp"/> kann nur <see cref="DarlehenCollectionTyp.Erfassung"/> oder <see cref="DarlehenCollectionTyp.Mischmasch"/> werden.
          /// </summary>
          /// <param name="darlehen">Das Darlehen in welchen dessen Erfassungen dies Collection enthalten soll.</param>
          internal TilgungsdarlehenCollection(MdBestandDarlehen darlehen)
          {
               if (darlehen == null)
                    throw new ArgumentNullException(nameof(darlehen));
               this.darlehen = darlehen;
          }

          /// <summary>
          /// Erstellt den Collectiontyp Planung. Die Collection ist für den Planungsbrief bestimmt.
          /// </summary>
          /// <param name="darlehen">Das Darlehen welches ausgewertet werden soll und dessen planung in der einen Darlehensitem ausgedrückt wird</param>
          /// <param name="vbMandantennummer">Vbmandantennummer von dem dieses Darlehen kommt, wenn es aus dem Bestand des Planungsbrief kommt.</param>
          internal TilgungsdarlehenCollection(MdBestandDarlehen darlehen, int vbMandantennummer)
          {
               if (darlehen == null)
                    throw new ArgumentNullException(nameof(darlehen));
               this.darlehen = darlehen;
               this.vbMandantennummer = vbMandantennummer;
          }

          /// <summary>
          /// Gibt der Collection an, mit welcher Methode sie erstellt worden ist.
          /// </summary>
          public DarlehenCollectionTyp CollectionTyp
          {
               get
               {
                    int countPlan = 0, countErf = 0;
                    foreach (var item in this)
                    {
                         if (item.IsPlanungsitem)
                              countPlan++;
                         else
                              countErf++;
                    }
                    // The type comes from the items the collection holds now, not from the
                    // constructor used. An empty collection is Unbekannt.
                    if (countPlan > 0 && countErf == 0)
                         return DarlehenCollectionTyp.Planung;
                    if (countErf > 0 && countPlan == 0)
                         return DarlehenCollectionTyp.Erfassung;
                    if (countErf > 0 && countPlan > 0)
                         return DarlehenCollectionTyp.Mischmasch;
                    return DarlehenCollectionTyp.Unbekannt;
               }
          }

          /// <summary>
          /// Das Darlehen, an welchen die Collection gebunden ist.
          /// </summary>
          public MdBestandDarlehen Darlehen => darlehen;
          /// <summary>
          /// Vbmandantennummer von dem dieses Darlehen kommt, wenn es aus dem Bestand des Planungsbrief kommt, ansonsten 0
          /// </summary>
          public int VbMandantennummer => vbMandantennummer;
          /// <summary>
          /// Beginn der Darlehenauszahlungen
          /// </summary>
          public DateTime Darlehensbeginn => darlehen.Beginndatum;
          /// <summary>
          /// Die Summe der Sondertilgungen.
          /// </summary>
          public decimal SummeSondertilgung
          {
               get
               {
                    decimal summe = new decimal();
                    foreach (TilgungsdarlehenItem item in this)
                    {
                         if (item.Typ == DarlehenItemTyp.Sondertilgung)
                              summe += item.Betrag;
                    }
                    return summe;
               }
          }

          /// <summary>
          /// Überschreibt die Methode, um den Index, falls Darlehen eingegegben wird, bei 0 reinstellt. Ansonsten wird die liste nach angegebenem Datum und Typ reinstellt.
          /// </summary>
          /// <param name="index">INtervallindex, könnte auch dynamisch ab kommen sein, dies wird aber verworfen.</param>
          /// <param name="item">Item</param>
          protected override void InsertItem(int index, TilgungsdarlehenItem item)
          {
               if (item == null)
                    throw new ArgumentNullException(nameof(item));
               // A loan item always goes to index 0, whatever index was passed. Adding several
               // loan items puts the most recent one first.
               if (item.Typ == DarlehenItemTyp.Darlehen)
               {
                    base.InsertItem(0, item);
                    return;
               }
               // Other items are placed in ascending order of date, and within the same date by
               // ascending type value. Equal keys go after the existing items.
               for (int i = 0; i < Count; i++)
               {
                    TilgungsdarlehenItem t = this[i];
                    if (item.Datum < t.Datum )
                    {
                         base.InsertItem(i, item);
                         return;
                    }
                    else if (item.Datum == t.Datum && item.Typ < t.Typ)
                    {
                         base.InsertItem(i, item);
                         return;
                    }
               }
               base.InsertItem(Count, item);
          }

          /// <summary>
          /// Ermittlung der Jahre für die Zeilennamen im Darlehensplaner
          /// </summary>
          /// <returns></returns>
          public List<int> GetYears()
          {
               List<int> years = new List<int>();
               foreach (var item in this)
               {
                    // Example: dates in 2021, 2020 and 2021 give [2020, 2021].
                    if (!years.Contains(item.Datum.Year))
                         years.Add(item.Datum.Year);
               }
               years.Sort();
               return years;
          }

          /// <summary>
          /// Hole, ob das Jahr sich verändert im nächsten Eintrag
          /// </summary>
          /// <param name="item">Eintrag</param>
          /// <returns>true, falls sich geändert wird</returns>
          public bool YearChangedOnNextItem(TilgungsdarlehenItem item)
          {
               for (int i = 0; i < Count; i++)
               {
                    TilgungsdarlehenItem t = this[i];
                    // Items are compared by reference. The last item never reports a change.
                    if (t == item && i + 1 < Count)
                    {
                         if (t.Datum.Year != this[i + 1].Datum.Year)
                              return true;
                    }
               }
               return false;
          }

          /// <summary>
          /// Hole, ob das jahr sich im vorherigen Eintrag
          /// </summary>
          /// <param name="item">EIntrag</param>
          /// <returns>true, falls sich geändert wird</returns>
          public bool YearChangedOnPreviousItem(TilgungsdarlehenItem item)
          {
               for (int i = 0; i < Count; i++)
               {
                    TilgungsdarlehenItem t = this[i];
                    // The first item never reports a change.
                    if (t == item && i - 1 >= 0)
                    {
                         if (t.Datum.Year != this[i - 1].Datum.Year)
                              return true;
                    }
               }
               return false;
          }
          /// <summary>
          /// Liste alle nicht Zinserträge.
          /// </summary>
          /// <returns></returns>
          public TilgungsdarlehenItem GetLastItemNichtZins()
          {
               for (int i = this.Count-1; i >= 0; i--)
               {
                    // This returns the last entry that is not of type Zins, or null if there are
                    // only interest entries.
                    if (this[i].Typ != DarlehenItemTyp.Zins)
                         return this[i];
               }
               return null;
          }
          /// <summary>
          /// Gibt den Zinsbetrag einens angebenen Monats zurück, ansonsten 0, falls kein Zins gemacht worden ist.
          /// </summary>
          /// <param name="stichtag">Monat des zu ermittelnden Zinsbetrags</param>
          /// <returns>Summe, falls es ihn gibt. ansonsten 0.</returns>
          internal decimal GetZinsbetrag(DateTime stichtag)
          {
               foreach (var item in this)
               {
                    // Only the first interest entry in the month counts. Several entries in the
                    // same month are not added up.
                    if (item.Typ == DarlehenItemTyp.Zins && item.Datum.Month == stichtag.Month && item.Datum.Year == stichtag.Year)
                         return item.Betrag;
               }
               return 0;
          }
     }

     /// <summary>
     /// Wie wurde die <see cref="TilgungsdarlehenCollection"/> erstellt.
     /// </summary>
     public enum DarlehenCollectionTyp
     {
          /// <summary>
          /// Erstellung mit Erfassungen, die in der Collection aufgelistet sind.
          /// </summary>
          Erfassung,
          /// <summary>
          /// Erstellung mit allen Planungen des Darlehens die auf Darlehensitem-Typen und Betrag zurückgesetzt worden sind.
          /// </summary>
          Planung,
          /// <summary>
          /// Erstellung mit allen Erfasssungen des Darlehen, die in der Collection aufgelistet sind, wo Planungen danach fortgeführt werden.
          /// </summary>
          Mischmasch,
          /// <summary>
          /// Es ist nicht gelungen die zu erstellen
          /// </summary>
          Unbekannt
     }
}
