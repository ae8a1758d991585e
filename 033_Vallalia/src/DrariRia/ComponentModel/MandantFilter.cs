/*
 * Filters Mandant rows of a BindingListView by a search text that may be a client number or part
 * of a Bezeichnung. Setting SearchText parses the text into nummer, clears the list's filter and
 * reapplies this one when the text is non-empty. Include keeps every row when there is no text,
 * and otherwise keeps rows with an exact number match or a case-insensitive name match.
 */
using System;
using Vallalia.ComponentModel;
using DrariRia;

namespace DrariRia.ComponentModel
{
    public class MandantFilter : BindingListView<Mandant>.ICustomFilter
    {
        private readonly BindingListView<Mandant> list;
        private string searchText;
        private int nummer;

        public MandantFilter(BindingListView<Mandant> list)
        {
            this.list = list ?? throw new ArgumentNullException(nameof(list));
        }

        /// <summary>
        /// Goes through the SearchText setter, but with no list only searchText and nummer are set.
        /// </summary>
        public MandantFilter(string searchText)
        {
            SearchText = searchText;
        }

        public string SearchText
        {
            get => this.searchText;
            set
            {
                if (this.searchText != value)
                {
                    this.searchText = value;
                    int.TryParse(value, out nummer);
                    if (list != null)
                    {
                        list.RemoveFilter();
                        if ( nummer > 0 || !string.IsNullOrEmpty(this.searchText))
                        {
                            list.ApplyCustomFilter(this);
                        }
                    }
                }
            }
        }

        public bool Include(Mandant item)
        {
            if (string.IsNullOrEmpty(this.searchText) && nummer < 1)
            {
                return true;
            }

            // For "15", a row with Nummer 15 is kept here; rows whose Bezeichnung contains "15"
            // are also kept by the next check.
            if (nummer > 0 && item.Nummer == nummer)
            {
                return true;
            }

            if (item.Bezeichnung != null && item.Bezeichnung.IndexOf(this.searchText, StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return true;
            }

            return false;
        }

        string BindingListView<Mandant>.ICustomFilter.Description => string.Empty;
    }
}
