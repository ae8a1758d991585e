/*
 * Filters Sachbearbeiter rows of a BindingListView. Rows marked IsAusgeschieden are hidden unless
 * IncludeAusgeschiedene is set. The rest are kept when there is no search text, when SBNummer
 * equals a positive number parsed from the text, or when NameVorname contains the text, ignoring
 * case. SearchText and IncludeAusgeschiedene both call Apply on change, which clears the list's
 * filter and reinstalls this one unless the text is empty and departed staff are shown.
 */
using System;
using Vallalia.ComponentModel;
using DrariRia;

namespace DrariRia.ComponentModel
{
    public class SachbearbeiterFilter : BindingListView<Sachbearbeiter>.ICustomFilter
    {
        private readonly BindingListView<Sachbearbeiter> list;
        private string searchText;
        /// <summary>
        /// This is 0 when SearchText is not an integer, which turns number matching off.
        /// </summary>
        private int nummer;
        private bool includeAusgeschiedene;

        public SachbearbeiterFilter(BindingListView<Sachbearbeiter> list)
        {
            this.list = list ?? throw new ArgumentNullException(nameof(list));
        }

        public SachbearbeiterFilter(string searchText)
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
                    Apply();
                }
            }
        }

        public bool Include(Sachbearbeiter item)
        {
            // Checked first, so a departed staff member stays hidden even when its number matches
            // exactly.
            if (item.IsAusgeschieden && !includeAusgeschiedene)
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.searchText) && nummer < 1)
            {
                return true;
            }

            if (nummer > 0 && item.SBNummer == nummer)
            {
                return true;
            }

            if (item.NameVorname != null && item.NameVorname.IndexOf(this.searchText, StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return true;
            }

            return false;
        }

        public bool IncludeAusgeschiedene
        {
            get => includeAusgeschiedene;
            set
            {
                if (includeAusgeschiedene != value)
                {
                    includeAusgeschiedene = value;
                    Apply();
                }
            }
        }

        public void Apply()
        {
            if (this.list == null)
            {
                return;
            }

            this.list.RemoveFilter();
            // With empty text and departed staff shown, Include would keep every row, so the
            // filter is left off.
            if (!string.IsNullOrEmpty(this.searchText) || !includeAusgeschiedene)
            {
                this.list.ApplyCustomFilter(this);
            }
        }

        string BindingListView<Sachbearbeiter>.ICustomFilter.Description => string.Empty;
    }
}
