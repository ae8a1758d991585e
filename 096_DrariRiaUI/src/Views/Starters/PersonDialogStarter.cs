/*
 * Opens the person dialog, either for creating a person from preset values or for editing one by
 * id. Both cases use the same PersonEditDialog and differ only in how the PersonEditViewModel is
 * constructed. The create path also reports the new id through an out parameter.
 */
using System.Windows;
using Vallalia.Common.Ui.Utils;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views.Starters
{
    public static class PersonDialogStarter
    {
        #region Create Dialog

        /// <summary>
        /// The Window overload builds its own model instead of calling the IWin32Window overload
        /// below, so both constructor calls must be kept in step.
        /// </summary>
        public static bool? ShowPersonCreateDialog(Window owner, bool isNatuerlich, long? mandantId, Vallalia.PersonArt personArt, out long personId, string name = null)
        {
            var model = new PersonEditViewModel(isNatuerlich, personArt, mandantId, name);
            return ShowPersonCreateDialog(owner.ToWin32Window(), model, out personId);
        }

        public static bool? ShowPersonCreateDialog(System.Windows.Interop.IWin32Window owner, bool isNatuerlich, long? mandantId, Vallalia.PersonArt personArt, out long personId, string name = null)
        {
            var model = new PersonEditViewModel(isNatuerlich, personArt, mandantId, name);
            return ShowPersonCreateDialog(owner, model, out personId);
        }

        /// <summary>
        /// personId starts at 0 and is overwritten from model.Id only when the dialog returns true.
        /// The raw bool? result is passed on, so callers can tell false from null.
        /// </summary>
        static bool? ShowPersonCreateDialog(System.Windows.Interop.IWin32Window owner, PersonEditViewModel model, out long personId)
        {
            personId = 0;

            var dialog = new PersonEditDialog { DataContext = model };
            var active = dialog.ShowDialog(owner);

            if (active == true)
                personId = model.Id;

            return active;
        }

        #endregion Create Dialog

        #region Edit Dialog

        /// <summary>
        /// Loads the person by id into a new view model; the returned value is the dialog's own
        /// result.
        /// </summary>
        public static bool? ShowPersonEditDialog(Window owner, long personId)
        {
            var model = new PersonEditViewModel(personId);
            return ShowPersonEditDialog(owner.ToWin32Window(), model);
        }

        public static bool? ShowPersonEditDialog(System.Windows.Interop.IWin32Window owner, long personId)
        {
            var model = new PersonEditViewModel(personId);
            return ShowPersonEditDialog(owner, model);
        }

        /// <summary>
        /// No result is read back from the model here; only the dialog result reaches the caller.
        /// </summary>
        static bool? ShowPersonEditDialog(System.Windows.Interop.IWin32Window owner, PersonEditViewModel model)
        {
            var dialog = new PersonEditDialog { DataContext = model };
            return dialog.ShowDialog(owner);
        }

        #endregion Edit Dialog
    }
}
