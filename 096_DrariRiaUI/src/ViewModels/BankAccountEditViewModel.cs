using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace DrariRia.UI.ViewModels
{
   /// <summary>
   /// Edit dialog for one bank account. Apply saves and keeps the window open, Save saves and
   /// closes, Abort closes; the dialog result is whether anything was saved at all.
   /// </summary>
   internal class BankAccountEditViewModel : WindowViewModelBase
   {
      private Bankverbindung _editableBankAccount;
      private int _validationErrors;

      /// <summary>
      /// Erstellt die Instanz, wenn die Id der zu bearbeitenden Bankverbindung nicht null ist.
      /// </summary>
      /// <param name="id"></param>
      public BankAccountEditViewModel(long id)
      {
         Initialize(id);
         InitializeCommands();
      }

      /// <summary>
      /// Erstellt die Instanz einer vorhandenen Bankverbindung.
      /// </summary>
      /// <param name="item"></param>
      public BankAccountEditViewModel(Bankverbindung item)
      {
         Initialize(item);
         InitializeCommands();
      }


      private void Initialize(long id)
      {
         using (var bankRepository = ResolveRepository<IBankRepository>())
         {
            EditableBankAccount = bankRepository.GetBankverbindung(id);
         }
      }

      private void Initialize(Bankverbindung item)
      {
         EditableBankAccount = item;
      }

      private void InitializeCommands()
      {
         // Apply and Save stay disabled while ValidationErrors is non-zero; the count has to be
         // kept up to date from outside, because this class never changes it itself.
         ApplyCommand = new DelegateCommand(o => Applying(), o => ValidationErrors == 0);
         SaveCommand = new DelegateCommand(o => Saving(), o => ValidationErrors == 0);
         AbortCommand = new DelegateCommand(o => Aborting());
      }


      /// <summary>
      /// Command zum Speichern der Änderungen.
      /// </summary>
      public ICommand ApplyCommand { get; private set; }


      /// <summary>
      /// Command zum Speichern der Änderungen und schließen des Fensters.
      /// </summary>
      public ICommand SaveCommand { get; private set; }


      /// <summary>
      /// Command zum Schließen des Fensters.
      /// </summary>
      public ICommand AbortCommand { get; private set; }


      /// <summary>
      /// Gibt an, dass bereits Änderungen gespeichert wurden.
      /// Der Wert wird über HasSavedChanges.Value von ShowDialog zurückgegeben.
      /// </summary>
      public bool HasSavedChanges { get; private set; }


      /// <summary>
      /// Delegate, um Änderungen aus der verwenden Control zu speichern, falls es
      /// erforderlich ist.
      /// </summary>
      /// <returns>Gibt <c>false</c> zurück, wenn die Werte nicht übernommen wurden
      /// bzw. nicht übernommen werden konnten. Die Methode zum Speichern des ViewModel
      /// wird daraufhin abgebrochen, so dass die Benutzereingaben nicht verloren gehen.</returns>
      public Func<bool> ApplyChangesInControl { get; set; }


      /// <summary>
      /// Die Bankverbindung, welche bearbeitet wird.
      /// </summary>
      public Bankverbindung EditableBankAccount
      {
         get { return _editableBankAccount; }
         set
         {
            if (!ReferenceEquals(_editableBankAccount, value))
            {
               _editableBankAccount = value;
               OnPropertyChanged(nameof(EditableBankAccount));
            }
         }
      }


      /// <summary>
      /// Anzahl der Validationsfehler.
      /// </summary>
      public int ValidationErrors
      {
         get { return _validationErrors; }
         set
         {
            if (_validationErrors != value)
            {
               _validationErrors = value;
               OnPropertyChanged(nameof(ValidationErrors));
            }
         }
      }


      /// <summary>
      /// Speichert die Änderungen.
      /// </summary>
      /// <returns></returns>
      private bool Applying()
      {
         try
         {
            // Only an explicit false from the control cancels the save, so the user's input stays
            // in place. A null delegate or a true result carries on to the save.
            if (ApplyChangesInControl?.Invoke() == false) return false;

            using (var repository = ResolveRepository<IBankRepository>())
            {
               repository.SaveBankverbindung(EditableBankAccount);
            }

            // Set only after a successful save. It stays true even if a later Apply fails, so
            // closing still reports that changes were stored.
            HasSavedChanges = true;
         }
         catch (Exception e)
         {
            // Wraps the original exception so its message is shown to the user while the inner
            // exception stays available.
            var ex = new Exception("Es ist ein Fehler beim Speichern der Bankverbindung aufgetreten.\n" + e.Message, e);
            Trace.TraceError("BankAccountEditViewModel.Applying: " + e.Formatted());
            ShowMessageBox(ex);
            return false;
         }
         return true;
      }


      /// <summary>
      /// Speichert die Änderungen und schließt das Fenster.
      /// </summary>
      private void Saving()
      {
         // Closes only when the save succeeded; otherwise the window stays open with the user's
         // entries.
         if (Applying()) Aborting();
      }


      /// <summary>
      /// Schließt das Fenster.
      /// </summary>
      private void Aborting()
      {
         // Closing passes HasSavedChanges as the result, so aborting after an earlier Apply still
         // reports true.
         Close(HasSavedChanges);
      }
   }
}
