using System;
using System.Collections.Generic;
using Vallalia.Messaging.Base;
using Vallalia.Messaging.Stamm;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Zeilenbau;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Bilanzpositionenauflistung.
    /// </summary>
    [Serializable]
    public class PositionBilanzCollection : PositionBaseCollection<PositionBilanz>
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="auswertung">Referenz auf übergeordnete Auswertung.</param>
        [CLSCompliant(false)]
        public PositionBilanzCollection(AuswertungBilanz auswertung) : base(auswertung) { }

        /// <summary>
        /// Es wird geprüft, ob die Position mit der angegebenen
        /// <see cref="Gliederungsposition"/> existiert.
        /// </summary>
        /// <param name="Gliederungposition">Die Bilanzposition.</param>
        /// <returns>Gibt <c>true</c> zurück, wenn die Position existiert.</returns>
        [CLSCompliant(false)]
        public bool ExistsGliederungposition(uint Gliederungposition)
        {
            return (IndexOfGliederungposition(Gliederungposition) > -1);
        }

        /// <summary>
        /// Gibt die Bilanzposition der angegebenen
        /// <see cref="Gliederungsposition"/> zurück.
        /// </summary>
        /// <param name="Gliederungposition">Die Bilanzposition.</param>
        /// <returns>Eine vorhandene Bilanzposition, ansonsten <c>null</c>.</returns>
        [CLSCompliant(false)]
        public PositionBilanz GetGliederungposition(uint Gliederungposition)
        {
            int index = IndexOfGliederungposition(Gliederungposition);
            if (index > -1)
                return this[index];
            else
                return null;
        }

        /// <summary>
        /// Gibt den Index der Bilanzposition der angegebenen
        /// <see cref="Gliederungsposition"/> zurück.
        /// </summary>
        /// <param name="Gliederungposition">Die Bilanzposition.</param>
        /// <returns>Gibt den Index einer vorhandenen Bilanzposition, ansonsten -1.</returns>
        [CLSCompliant(false)]
        public int IndexOfGliederungposition(uint Gliederungposition)
        {
            // Returns the index of the first position with that number, or -1 if none has it.
            // Later duplicates are never found.
            Predicate<PositionBilanz> pred =
                              delegate(PositionBilanz pb) { return pb.Gliederungsposition == Gliederungposition; };

            return FindIndex(pred);
            
        }

        /// <summary>
        /// Gibt alle Positionen zurück, welche unterhalb der übergebenen Position liegen.
        /// </summary>
        /// <param name="pb">Die Bilanzposition.</param>
        public List<PositionBilanz> GetChildrens(PositionBilanz pb)
        {
            // Collects only the direct children of pb. The first deeper row after pb sets the
            // child level in lastChildNumber. Deeper rows after that are skipped. The walk ends at
            // the next row of pb's level or higher, or at a row in another balance area. Example:
            // pb at level 1, followed by levels 2, 3, 2, 1, yields both level-2 rows.
            int lastChildNumber = -1;
            List<PositionBilanz> childrens = new List<PositionBilanz>();
            for (int i = IndexOf(pb) + 1; i < Count; i++)
            {
                // The list is ordered so that a subtree directly follows its head. Leaving the
                // area or getting back to pb's level therefore ends the subtree.
                if (this[i].BilanzBereich != pb.BilanzBereich || ((this[i].Numerierung <= pb.Numerierung)))
                {
                    break;
                }
                else if ((this[i].Numerierung > pb.Numerierung && lastChildNumber == -1)
                          || (lastChildNumber != -1 && this[i].Numerierung == lastChildNumber))
                {
                    lastChildNumber = (int)this[i].Numerierung;
                    childrens.Add(this[i]);
                }
            }
            return childrens;
        }

        /// <summary>
        /// Gibt alle Positionen zurück, welche oberhalb der übergebenen Position liegen.
        /// </summary>
        /// <param name="pb">Die Bilanzposition.</param>
        public IEnumerable<PositionBilanz> GetParents(PositionBilanz pb)
        {
            // Runs lazily and returns the nearest parent first. pb moves to each parent found, so
            // the next match must again be exactly one level higher. Example: levels 1, 2, 3
            // before a level-4 row yield 3, then 2, then 1.
            int index = IndexOf(pb);
            for (int i = index - 1; i >= 0; i--)
            {
                // Only rows in the same balance area can be parents.
                if (this[i].BilanzBereich != pb.BilanzBereich)
                    break;      // Ende des Bilanzbereichs                
                else if ((this[i].Numerierung + 1) == pb.Numerierung)
                {
                    pb = this[i];
                    yield return this[i];
                }
            }
        }

        /// <summary>
        /// Versuch, die BilanzId zur Gliederungsposition zu bestimmen.
        /// </summary>
        /// <param name="gliederungsposition">Gliederungsposition.</param>
        /// <param name="id">Die Bilanz-Id, bzw. null, wenn die Position nicht gefunden wird.</param>
        /// <returns>Gibt <c>true</c> zurück, wenn die BilanzId ermittelt werden konnte.</returns>
        [CLSCompliant(false)]
        public bool TryGetBilanzID(uint gliederungsposition, out int id)
        {
            // The number is first taken as a Gliederungsposition. If no position has it, it is
            // tried as an ID. That match is accepted only when the position found has
            // Gliederungsposition 0.
            PositionBilanz pb = GetGliederungposition(gliederungsposition);
            if (pb != null)
                id = (int)pb.ID;
            else
            {
                pb = GetID(gliederungsposition);
                if (pb != null)
                {
                    if (pb.Gliederungsposition == 0)
                        id = (int)gliederungsposition;
                    else
                        id = 0;
                }
                else
                    id = 0;
            }
            // An id of 0 always counts as failure, so a match whose ID is 0 also returns false.
            return (id != 0);
        }

        /// <summary>
        /// Ermittelt die Position, die Beginn der Aktivseite angegeben hat.
        /// </summary>
        /// <returns>Eine gefundene Position oder <c>null</c>.</returns>
        public PositionBilanz GetBeginnAktiva()
        {
            // Find returns the first position with this flag, and any further ones are ignored.
            // The same holds for the other Summenzeile lookups below.
            Predicate<PositionBilanz> pred =
                              delegate(PositionBilanz pb) { return pb.Summenzeile == BilanzSummenzeile.BEGINN_AKTIVA; };

            return Find(pred);
        }

        /// <summary>
        /// Ermittelt die Position, die Beginn der Passivseite angegeben hat.
        /// </summary>
        /// <returns>Eine gefundene Position oder <c>null</c>.</returns>
        public PositionBilanz GetBeginnPassiva()
        {
            Predicate<PositionBilanz> pred =
                              delegate(PositionBilanz pb) { return pb.Summenzeile == BilanzSummenzeile.BEGINN_PASSIVA; };

            return Find(pred);
        }

        /// <summary>
        /// Ermittelt die Position, die eine Summenzeile der Aktivseite ist.
        /// </summary>
        /// <returns>Eine gefundene Position oder <c>null</c>.</returns>
        public PositionBilanz GetSummeAktiva()
        {
            Predicate<PositionBilanz> pred =
                              delegate(PositionBilanz pb) { return pb.Summenzeile == BilanzSummenzeile.SUMME_AKTIVA; };

            return Find(pred);
        }

        /// <summary>
        /// Ermittelt die Position, die eine Summenzeile der Passivseite ist.
        /// </summary>
        /// <returns>Eine gefundene Position oder <c>null</c>.</returns>
        public PositionBilanz GetSummePassiva()
        {
            Predicate<PositionBilanz> pred =
                              delegate(PositionBilanz pb) { return pb.Summenzeile == BilanzSummenzeile.SUMME_PASSIVA; };

            return Find(pred);
        }

        /// <summary>
        /// Ermittelt die Gewinn-Position.
        /// </summary>
        /// <returns>Eine gefundene Position oder <c>null</c>.</returns>
        public PositionBilanz GetZeileGewinn()
        {
            Predicate<PositionBilanz> pred =
                              delegate(PositionBilanz pb) { return pb.Summenzeile == BilanzSummenzeile.ZEILE_GEWINN; };

            return Find(pred);
        }

        /// <summary>
        /// Ermittelt die Verlust-Position.
        /// </summary>
        /// <returns>Eine gefundene Position oder <c>null</c>.</returns>
        public PositionBilanz GetZeileVerlust()
        {
            Predicate<PositionBilanz> pred =
                              delegate(PositionBilanz pb) { return pb.Summenzeile == BilanzSummenzeile.ZEILE_VERLUST; };

            return Find(pred);
        }
    }
}
