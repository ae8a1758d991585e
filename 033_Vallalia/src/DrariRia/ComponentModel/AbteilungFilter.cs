/*
 * Decides which Abteilung rows a BindingListView shows. Include drops null rows and, unless
 * IncludeDeleted is set, deleted rows. It then keeps a row whose Nummer equals a positive number
 * parsed from the search text, or whose Bezeichnung contains that text, ignoring case. Changing
 * SearchText or IncludeDeleted calls Apply, which removes the list's filter and installs this one
 * again. The exception is empty text with deleted rows allowed, where Include would keep
 * everything, so no filter is set.
 */
namespace DrariRia.ComponentModel
{
    using System;
    using Vallalia.ComponentModel;

    public class AbteilungFilter : BindingListView<Abteilung>.ICustomFilter
    {
        private readonly BindingListView<Abteilung> list;
        private bool includeDeleted;
        private string searchText;
        /// <summary>
        /// Number parsed from SearchText; it is 0 when the text is not an integer, which turns
        /// number matching off. Example: "42" gives 42, "Abt" gives 0.
        /// </summary>
        private int nummer;

        public AbteilungFilter(BindingListView<Abteilung> list)
        {
            this.list = list ?? throw new ArgumentNullException(nameof(list));
        }

        /// <summary>
        /// This constructor leaves the list null, so Apply does nothing and the instance only
        /// serves direct Include calls.
        /// </summary>
        public AbteilungFilter(string searchText, bool includeDeleted)
        {              
            this.SearchText = searchText;
            this.includeDeleted = includeDeleted;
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
                    this.Apply();
                }
            }
        }

        public bool IncludeDeleted
        {
            get => includeDeleted;
            set
            {
                if (includeDeleted != value)
                {
                    includeDeleted = value; this.Apply();
                }
            }
        }

        string BindingListView<Abteilung>.ICustomFilter.Description => string.Empty;

        public bool Include(Abteilung item)
        {
            if (item == null)
            {
                return false;
            }

            if (item.Geloescht && !this.includeDeleted)
            {
                return false;
            }

            // A number match wins even when the name does not contain the text: for "7", a row
            // named "Einkauf" with Nummer 7 is kept.
            if (this.nummer > 0 && item.Nummer == this.nummer)
            {
                return true;
            }

            if (string.IsNullOrEmpty(this.searchText))
            {
                return true;
            }

            if (!string.IsNullOrEmpty(item.Bezeichnung) && item.Bezeichnung.IndexOf(this.searchText, StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return true;
            }

            return false;
        }

        public void Apply()
        {
            if (this.list != null)
            {
                this.list.RemoveFilter();
                if (!string.IsNullOrEmpty(this.searchText) || !includeDeleted)
                {
                    this.list.ApplyCustomFilter(this);
                }
            }
        }
    }
}
