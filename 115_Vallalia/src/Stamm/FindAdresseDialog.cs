/*
 * Generic address search dialog: the search control's phone, customer-number and name buttons each
 * start a search through an AdressenFinder, and the hits are bound to trefferBindingSource, from
 * which CurrentAdresse reads the selected entry. The finder is either passed in by the caller or
 * created by the dialog, which then owns it and disposes it in Dispose. A non-empty initial search
 * text is put into the control once the form is shown and a search is triggered from there.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Dialog zum Finden von Adressen.
    /// </summary>
    [DesignerCategory("code")]
    internal class FindAdresseDialog<T> : FindAdresseDialog where T : Adresse, new()
    {
        private AdressenFinder finder;
        /// <summary>
        /// True only when the constructor created the finder itself, so Dispose never disposes a
        /// finder supplied by the caller.
        /// </summary>
        private bool ownFinder;
        private string initialSearchText;

        /// <summary>
        /// Both internal constructors chain to this one, so the three button events are always
        /// wired exactly once.
        /// </summary>
        private FindAdresseDialog()
        {
            searchAdrControl.PhoneClick += searchByPhoneButton_Click;
            searchAdrControl.KdNrClick += searchByKdNrButton_Click;
            searchAdrControl.NameClick += searchByNameButton_Click;
        }

        /// <summary>
        /// Erstellt den Dialog mit einem eigenen Adressenfinder.
        /// </summary>
        /// <param name="laufwerk">Name des Laufwerks</param>
        /// <param name="bereichNr">Stammdatenbereich</param>
        /// <param name="details">Adressdefinition</param>
        /// <param name="search">Anfänglicher Suchtext</param>
        internal FindAdresseDialog(string laufwerk, int bereichNr, AdressLoaderFlags details, string search)
            : this(new AdressenFinder(laufwerk, bereichNr, details), search)
        {
            ownFinder = true;
        }

        internal FindAdresseDialog(AdressenFinder finder, string searchText)
            : this()
        {
            // Every search uses the finder without null checks, so a missing finder is rejected
            // here.
            if (finder == null)
                throw new ArgumentNullException("finder");

            this.finder = finder;
            initialSearchText = searchText;
        }

        public T CurrentAdresse
        {
            // Position -1 means no row is selected; the as-cast also yields null when the list
            // holds no T, e.g. after ClearAdrList.
            get { return trefferBindingSource.Position > -1 ? trefferBindingSource.Current as T : null; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (!String.IsNullOrEmpty(initialSearchText))
            {
                searchAdrControl.SearchText = initialSearchText;

                // Repaints the newly shown form with the search text before the search runs.
                Refresh();
                searchAdrControl.PerformSearch();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ownFinder && finder != null)
            {
                finder.Dispose();
                finder = null;
            }

            base.Dispose(disposing);
        }

        private void DisplayAdressen(AdressenList<T> adressenList)
        {
            // Only when T derives from BereichAdresse is each hit stamped with the finder's
            // BereichNummer; for other types the cast would fail.
            if (typeof(BereichAdresse).IsAssignableFrom(typeof(T)))
            {
                foreach (object adr in adressenList)
                    ((BereichAdresse)adr).BereichNr = finder.BereichNummer;
            }

            trefferBindingSource.DataSource = adressenList;
        }

        private void FindByPhone()
        {
            using (GetWorkerStatus("Suche nach Adressen..."))
            {
                ClearAdrList();

                string phone = Kommunikationseintrag.FilterNumber(searchAdrControl.SearchText);
                // An input without digits leaves the list cleared, and the return skips the status
                // update below, so the label stays empty.
                if (String.IsNullOrEmpty(phone))
                    return;

                try
                {
                    DisplayAdressen(finder.FindByPhone<T>(phone));
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                }
            }

            // Set after the worker status is disposed; an exception shown by ExceptionHandler
            // still ends here, with a count of 0.
            statusLabel.Text = trefferBindingSource.Count + " Adressen";
        }

        private void FindByKdNr()
        {
            FindByAdrData(SearchFlags.InKdNr);
        }

        private void FindByName()
        {
            FindByAdrData(SearchFlags.InName | SearchFlags.InAdresscode);
        }

        private void FindByAdrData(SearchFlags flags)
        {
            using (GetWorkerStatus("Suche nach Adressen..."))
            {
                ClearAdrList();

                string text = searchAdrControl.SearchText;
                if (String.IsNullOrEmpty(text))
                    return;

                try
                {
                    AdressenList<T> adrList = finder.FindAdressen<T>(text, flags);
                    DisplayAdressen(adrList);

                    // Exakter Treffer Kundennr
                    int index = trefferBindingSource.Find("Adresscode", text);
                    if (index > -1)
                    {
                        trefferBindingSource.Position = index;
                    }
                    else
                    {
                        // Exakter Treffer Name
                        index = trefferBindingSource.Find("Name", text);
                        if (index > -1)
                            trefferBindingSource.Position = index;
                    }

                    // Falls kein exakter oder gar kein Treffer gemacht wurde, dann Selektion auf 1. Eintrag
                    if (index == -1 && adrList.Count > 0)
                        trefferBindingSource.Position = 0;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                }
            }

            statusLabel.Text = trefferBindingSource.Count + " Adressen";
        }

        private void ClearAdrList()
        {
            // Binding to a type instead of a list empties the source but keeps the BereichAdresse
            // columns for the grid.
            trefferBindingSource.DataSource = typeof(BereichAdresse);
            statusLabel.Text = null;
        }

        private void searchByPhoneButton_Click(object sender, EventArgs e)
        {
            FindByPhone();
        }

        private void searchByNameButton_Click(object sender, EventArgs e)
        {
            FindByName();
        }

        private void searchByKdNrButton_Click(object sender, EventArgs e)
        {
            FindByKdNr();
        }
    }
}
