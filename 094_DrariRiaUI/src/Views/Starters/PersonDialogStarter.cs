using System.Windows;
using System.Windows.Interop;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.ViewModels;
using DrariRia.UI.Views;

namespace DrariRia.UI.Views.Starters
{
    public static class PersonDialogStarter
    {
        /// <summary>
        /// Zeigt den Personen bearbeiten Dialog an.
        /// </summary>
        /// <param name="owner">Das übergeordnete Window.</param>
        /// <param name="isNatuerlich">Gibt an, ob es sich um eine natürliche oder juristische Person handelt.</param>
        /// <param name="mandantId">Die Mandantennummer der Person.</param>
        /// <param name="personArt">Die Personenart der Person.</param>
        /// <param name="personId">Die Personennummer, wenn die Person erfolgreich angelegt wurde.</param>
        /// <param name="name">Der Name der Person.</param>
        public static bool? ShowPersonCreateDialog(Window owner, bool isNatuerlich, long? mandantId, PersonArt personArt, out long personId, string name = null)
        {
            return ShowPersonCreateDialog(owner.ToWin32Window(), new PersonEditViewModel(isNatuerlich, personArt, mandantId, name), out personId);
        }

        /// <summary>
        /// Zeigt den Personen bearbeiten Dialog an.
        /// </summary>
        /// <param name="owner">Das übergeordnete Window.</param>
        /// <param name="isNatuerlich">Gibt an, ob es sich um eine natürliche oder juristische Person handelt.</param>
        /// <param name="mandantId">Die Mandantennummer der Person.</param>
        /// <param name="personArt">Die Personenart der Person.</param>
        /// <param name="personId">Die Personennummer, wenn die Person erfolgreich angelegt wurde.</param>
        /// <param name="name">Der Name der Person.</param>
        public static bool? ShowPersonCreateDialog(IWin32Window owner, bool isNatuerlich, long? mandantId, PersonArt personArt, out long personId, string name = null)
        {
            return ShowPersonCreateDialog(owner, new PersonEditViewModel(isNatuerlich, personArt, mandantId, name), out personId);
        }

        /// <summary>
        /// personId stays 0 unless the dialog returned true; the nullable result is passed through
        /// unchanged, so callers can tell false from null.
        /// </summary>
        private static bool? ShowPersonCreateDialog(IWin32Window owner, PersonEditViewModel model, out long personId)
        {
            personId = 0;

            var dlg = new PersonEditDialog
            {
                DataContext = model
            };

            var result = dlg.ShowDialog(owner);
            if (result == true)
            {
                personId = model.Id;
            }

            return result;
        }

        public static bool? ShowPersonEditDialog(Window owner, long personId)
        {
            return ShowPersonEditDialog(owner.ToWin32Window(), new PersonEditViewModel(personId, null));
        }

        public static bool? ShowPersonEditDialog(IWin32Window owner, long personId)
        {
            return ShowPersonEditDialog(owner, new PersonEditViewModel(personId, null));
        }

        /// <summary>
        /// Unlike the account editors, this returns the raw ShowDialog result instead of a
        /// saved-changes flag.
        /// </summary>
        private static bool? ShowPersonEditDialog(IWin32Window owner, PersonEditViewModel model)
        {
            var dlg = new PersonEditDialog
            {
                DataContext = model
            };

            return dlg.ShowDialog(owner);
        }

    }
}
