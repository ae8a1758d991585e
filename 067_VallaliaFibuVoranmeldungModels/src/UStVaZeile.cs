/*
 * Holds one line of the advance return: its number, its parent line, its texts, its Kennziffern
 * and the lines it depends on, all fixed at construction except Container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    [DebuggerDisplay("Parent: {ParentZeile}, Zeile: {Zeile}")]
    [Serializable]
    public class UStVaZeile
    {
        public UStVaZeile(int parentZeile, int zeile, string beschreibung, string displayText, IEnumerable<UStVaKennziffer> kennziffern, IEnumerable<(long kz, bool isPositiv, bool takefromSumme)> dependsOnZeilen, bool isSumme = false)
        {
            ParentZeile = parentZeile;
            Zeile = zeile;
            Beschreibung = beschreibung;
            DisplayText = displayText;
            Kennziffern = kennziffern?.ToList() ?? new List<UStVaKennziffer>();
            // Flattens the 13b Sachverhalte of all 13b Kennziffern on the line, skipping those
            // without a list. Duplicates are kept, and null Kennziffern give an empty list.
            Kz13bSachverhalte = kennziffern?.Where(x => x.Is13b && x.Sachverhalte13b != null)?.SelectMany(x => x.Sachverhalte13b)?.ToList() ?? new List<short>();
            DependsOnZeilen = dependsOnZeilen?.ToList() ?? new List<(long kz, bool isPositiv, bool takefromSumme)>();
            IsSumme = isSumme;
        }

        public bool IsSumme { get; }

        /// <summary>
        /// A line is a parent when it names itself as its parent and is not a sum line.
        /// </summary>
        public bool IsParent => ParentZeile == Zeile && !IsSumme;

        public List<UStVaKennziffer> Kennziffern { get; }
        public List<short> Kz13bSachverhalte { get; }

        public int ParentZeile { get; }

        public int Zeile { get; }

        /// <summary>
        /// Line numbers of 1000 or more get an empty label: 1000 gives "", while 999 gives "999".
        /// </summary>
        public string DisplayZeileNr => Zeile < 1000 ? $"{Zeile}" : string.Empty;

        public string Beschreibung { get; }

        public string DisplayText { get; }

        public List<(long kz, bool isPositiv, bool takefromSumme)> DependsOnZeilen { get; }

        public UStVaZeilen Container { get; internal set; }
    }
}
