using Vallalia.Common.OsTools.Diagnostics;
using DrariRia.UI.Controls;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Text;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Dialogs;
using Vallalia.Data.Stammdaten.Repositories;

namespace DrariRia.UI.ViewModels
{
   /// <summary>
   /// Base for edit dialogs that validate through IDataErrorInfo. The indexer checks a field and
   /// must record the result with SetValidationError, because HasValidationErrors only reads the
   /// dictionary.
   /// </summary>
   internal abstract class DialogEditViewModelBase : WindowViewModelBase, System.ComponentModel.IDataErrorInfo
   {
      /// <summary>
      /// Überprüfung auf Eingabefehler.
      /// Bei jeder Änderung der Fehler muss SetValidationError aufgerufen werden.
      /// </summary>
      public IDictionary<string, string> ValidationErrors { get; } = new Dictionary<string, string>();




      /// <summary>
      /// Überprüft und setzt den Validations-Fehler.
      /// </summary>
      /// <param name="columnName"></param>
      /// <returns></returns>
      public abstract string this[string columnName] { get; }


      /// <summary>
      /// Gibt an, ob ein Validationsfehler vorliegt.
      /// </summary>
      public virtual bool HasValidationErrors => (ValidationErrors.Count > 0);


      /// <summary>
      /// Gibt ggf. einen Fehlertext für ein Objekt zurück
      /// (nicht bei Member-Variablen).
      /// </summary>
      public virtual string Error { get; } = null;


      /// <summary>
      /// Command zum Speichern der Änderungen.
      /// BusyFlag darf dabei nicht gesetzt sein.
      /// </summary>
      public ICommand ApplyCommand { get; protected set; }


      /// <summary>
      /// Command zum Speichern der Änderungen und schließen des Fensters.
      /// BusyFlag darf dabei nicht gesetzt sein.
      /// </summary>
      public ICommand SaveCommand { get; protected set; }


      /// <summary>
      /// Command zum Schließen des Fensters.
      /// BusyFlag darf dabei nicht gesetzt sein.
      /// </summary>
      public ICommand AbortCommand { get; protected set; }


      /// <summary>
      /// Gibt an, dass bereits Änderungen gespeichert wurden.
      /// Der Wert wird über HasSavedChanges.Value von ShowDialog zurückgegeben.
      /// </summary>
      protected bool HasSavedChanges { get; set; }


      /// <summary>
      /// Gibt an, dass der aktuelle Datensatz neu ist.
      /// </summary>
      public bool IsNew { get; protected set; }




      protected DialogEditViewModelBase()
      {
         Initialize();
      }



      private void Initialize()
      {
         // Apply is called without waiting for its task; its result is only used by Saving.
         ApplyCommand = new DelegateCommand(o => Applying(false), o => !HasValidationErrors);
         SaveCommand = new DelegateCommand(o => Saving(), o => !HasValidationErrors);
         AbortCommand = new DelegateCommand(o => Aborting());
      }


      /// <summary>
      /// Setzt den Titel des Fensters.
      /// </summary>
      protected abstract void SetTitle();


      /// <summary>
      /// Speichert die Änderungen.
      /// </summary>
      /// <returns></returns>
      protected abstract Task<bool> Applying(bool wantsToClose);


      /// <summary>
      /// Speichert die Änderungen und schließt das Fenster.
      /// </summary>
      protected virtual void Saving()
      {
         Task.Run(() =>
         {
            // Runs on a worker thread and blocks there until Applying has finished, so the window
            // closes only after a successful save.
            if (Applying(true).AwaitedResult()) Aborting();
         });
      }


      /// <summary>
      /// Schließt das Fenster.
      /// </summary>
      protected virtual void Aborting()
      {
         Close(HasSavedChanges);
      }


      /// <summary>
      /// Setzt bzw. entfernt ein ValidationError.
      /// </summary>
      /// <param name="columnName"></param>
      /// <param name="errorText"></param>
      /// <param name="onlyRemove">Wenn false, wird der Fehler der Error-Collection
      /// hinzugefügt bzw. bereits vorhandene Werte werden überschrieben, wenn true,
      /// wird der Fehlertext nur entfernt, aber nicht hinzugefügt.</param>
      protected void SetValidationError(string columnName, string errorText, bool onlyRemove = false)
      {
         SetValidationError(ValidationErrors, columnName, errorText, onlyRemove);
      }


      /// <summary>
      /// Setzt bzw. entfernt ein ValidationError.
      /// </summary>
      /// <param name="dic">Error-Auflistung</param>
      /// <param name="columnName"></param>
      /// <param name="errorText"></param>
      /// <param name="onlyRemove">Wenn false, wird der Fehler der Error-Collection
      /// hinzugefügt bzw. bereits vorhandene Werte werden überschrieben, wenn true,
      /// wird der Fehlertext nur entfernt, aber nicht hinzugefügt.</param>
      protected void SetValidationError(IDictionary<string, string> dic, string columnName, string errorText, bool onlyRemove = false)
      {
         // Blank keys are ignored, so the dictionary never holds an empty column name.
         if (string.IsNullOrWhiteSpace(columnName)) return;

         // Any existing entry is removed first. A null or blank errorText therefore clears the
         // error, and a new text replaces the old one instead of making Add throw on a duplicate
         // key.
         if (dic.ContainsKey(columnName))
         {
            dic.Remove(columnName);
         }

         if (!onlyRemove && !string.IsNullOrWhiteSpace(errorText))
         {
            dic.Add(columnName, errorText);
         }

         // Raised on every call, even when nothing changed, so the bindings and the enabled state
         // of the commands are refreshed.
         OnPropertyChanged(nameof(HasValidationErrors));
      }
   }
}
