/*
 * Opens the edit dialog for an account, given either by id or as a loaded object. The id overload
 * loads the account through a repository resolved from DataFactoryRegistrar and passes it to the
 * object overload. That overload picks a dialog by the account's Typ: Sachkonto goes to
 * SachkontoDialogStarter, while Debitor and Kreditor go to the Personenkonto dialog. Any other
 * type throws NotSupportedException.
 */
using System;
using System.Windows;
using Vallalia;
using Vallalia.Common.Ui.Utils;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.Design;
using DrariRia.UI.Views.Starters;

namespace DrariRia.UI.Forms.Starters
{
    /// <summary>
    /// Allgemeiner Dialog für Sach- und Personenkonten
    /// </summary>
    public static class KontoDialogStarter
    {
        public static Boolean EditKonto(Window owner, Int64 kontoId)
        {
            // Da wir nicht wissen, ob es ein Saldenkonto ist, müssen wir es ermitteln
            Konto konto;
            // The repository is disposed as soon as the lookup ends, so no connection is held
            // while the dialog is open.
            using (IKontoRepository repository = DataFactoryRegistrar.ResolveRepository<IKontoRepository>(null))
            { konto = repository.GetKonto(kontoId); }

            // An id with no account returns false without opening a dialog, because && skips the
            // call.
            return konto != null && EditKonto(owner, konto);
        }

        /// <summary>
        /// Öffnet einen Dialog zum Editieren eines Sach- oder Personenkontos.
        /// </summary>
        public static Boolean EditKonto(Window owner, Konto konto)
        {
            if (konto == null) { throw new ArgumentNullException("konto"); }

            switch (konto.Typ)
            {
                case KontenTypen.Sachkonto:
                    Sachkonto sachkonto = konto as Sachkonto;
                    // The Typ can say Sachkonto while the object is another Konto subtype; it is
                    // then reloaded by id, which throws ArgumentException if no Sachkonto exists.
                    if (sachkonto == null)
                    {
                        return (SachkontoDialogStarter.EditSachkonto(owner, konto.Id) == true);
                    }
                    return (SachkontoDialogStarter.EditSachkonto(owner, sachkonto) == true);
                case KontenTypen.Debitor:
                case KontenTypen.Kreditor:
                    // The full namespace is needed because this class shares its name with the
                    // Views starter; only the ids are passed.
                    Boolean? result = DrariRia.UI.Views.Starters.KontoDialogStarter.ShowPersonenkontoEditDialog(owner, konto.MandantId, konto.Id);
                    // A null result and a false result both count as not saved.
                    return (result == true);
                default:
                    String message = String.Format("Der Kontotyp wird nicht unterstützt: {0}", konto.Typ);
                    throw new NotSupportedException(message);
            }
        }
    }
}
