/*
 * Filters Kostenstelle rows of a BindingListView by a search text. A row is kept when its Nummer,
 * written as a decimal string, starts with the text, or when its Bezeichnung contains the text,
 * ignoring case. Setting SearchText clears the list's filter and installs this one again only for
 * non-empty text.
 */
namespace DrariRia.ComponentModel
{
    using System;
    using Vallalia.ComponentModel;
    using Vallalia.Rechnungswesen;

    public class KostenstelleFilter : BindingListView<Kostenstelle>.ICustomFilter
    {
        private readonly BindingListView<Kostenstelle> list;
        private string searchText;

        public KostenstelleFilter(BindingListView<Kostenstelle> list)
        {
            this.list = list;
        }

        /// <summary>
        /// This constructor leaves the list null, so later SearchText changes do not touch any
        /// list.
        /// </summary>
        public KostenstelleFilter(string searchText)
        {
            this.searchText = searchText;
        }

        public string SearchText
        {
            get => this.searchText;
            set
            {
                if (this.searchText != value)
                {
                    this.searchText = value;
                    if (list != null)
                    {
                        list.RemoveFilter();
                        if (!string.IsNullOrEmpty(this.searchText))
                        {
                            list.ApplyCustomFilter(this);
                        }
                    }
                }
            }
        }

        public bool Include(Kostenstelle item)
        {
            if (item == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.searchText))
            {
                return true;
            }

            // Prefix match on the number: the text "12" keeps 12, 120 and 1234 but not 312.
            if (item.Nummer.ToString().StartsWith(this.searchText))
            {
                return true;
            }

            if (item.Bezeichnung != null && item.Bezeichnung.IndexOf(this.searchText, StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return true;
            }

            return false;
        }

        string BindingListView<Kostenstelle>.ICustomFilter.Description => string.Empty;
    }
}
