/*
 * Filters a BindingListView of HandbuchID entries down to those that list the chosen Kontenplan. A
 * Kontenplan of zero lets every entry through.
 */
using Vallalia.Security;
using System;
using Vallalia.ComponentModel;
using System.Linq;

namespace Vallalia.Stamm.Gliederungen.UI
{
    internal class TextIDZuordnungFilter : BindingListView<HandbuchID>.ICustomFilter
    {
        private uint kontenplan;

        public TextIDZuordnungFilter(uint kontenplan)
        {
            this.kontenplan = kontenplan;
        }

        public uint Kontenplan
        {
            get { return this.kontenplan; }
            set { this.kontenplan = value; }
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public bool Include(HandbuchID item)
        {
            if (this.kontenplan == 0)
            {
                return true;
            }
            // A linear search through the entry's own list of Kontenplan numbers.
            return item.ValidKontenplaene.Contains(this.kontenplan); 
        }
    }
}
