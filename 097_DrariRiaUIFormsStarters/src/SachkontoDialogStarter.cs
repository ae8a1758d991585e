/*
 * Opens the Sachkonto editor for an account given by id or by object. The id overload loads the
 * account and throws when it is missing. The Window overload converts the owner to an
 * IWin32Window. The last overload requires the central drive path from Winmenue and then calls
 * SachkontoEditor.Edit.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Vallalia.Common.Ui.Utils;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.Design;

namespace DrariRia.UI.Forms.Starters
{
    /// <summary>
    /// Dialogstarter für den erfassungsdialog
    /// </summary>
    public static class SachkontoDialogStarter
    {
        /// <summary>Starter für die Erfassung eines Sachkontos
        /// </summary>
        public static Boolean? EditSachkonto(Window owner, Int64 sachkontoId)
        {
            Sachkonto sachkonto;
            using (IKontoRepository repository = DataFactoryRegistrar.ResolveRepository<IKontoRepository>(null))
            {
                sachkonto = repository.GetSachkonto(sachkontoId);
            }

            if (sachkonto == null)
            {
                // A missing account is an error here, while KontoDialogStarter returns false for
                // an unknown id.
                throw new ArgumentException("Das Sachkonto kann für die Id nicht ermittelt werden: " + sachkontoId, "sachkontoId");
            }

            Boolean? result = EditSachkonto(owner, sachkonto);
            return result;
        }

        /// <summary>Dialog zum Erfassen eines Sachkontos
        /// </summary>
        public static Boolean? EditSachkonto(Window owner, Sachkonto sachkonto)
        {
            // ToWin32Window adapts the WPF owner so the editor can be parented to it.
            return EditSachkonto(owner.ToWin32Window(), sachkonto);
        }

        public static Boolean? EditSachkonto(IWin32Window owner, Sachkonto sachkonto)
        {
            String sharedDirectory = Winmenue.ZentralesLaufwerk;
            // An empty or whitespace path stops the call before any editor opens.
            if (String.IsNullOrWhiteSpace(sharedDirectory)) { throw new InvalidOperationException("Das zentrale Laufwerk konnte nicht ermittelt werden."); }

            // With "as", an owner that does not implement the Forms interface arrives as null, and
            // any account replaced through ref stays local.
            Boolean result = SachkontoEditor.Edit(owner as System.Windows.Forms.IWin32Window, sharedDirectory, ref sachkonto, null);
            // The result is always true or false, never null.
            return result as Boolean?;
        }
    }
}
