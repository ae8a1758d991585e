/*
 * Edits one cost centre group or cost unit group of a Mandant in a dialog, either a new one or one
 * loaded by id, with only a number and a name. The constructors copy the entity into the
 * properties synchronously, so they are filled when construction ends. The indexer validates
 * Number and Name and records results through SetValidationError, which drives HasValidationErrors
 * and thereby Apply and Save. Applying writes the name, and for new groups the number, back onto
 * the entity and saves it on a background task.
 */
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Rechnungswesen;
using Vallalia.Common.Ui.Converter;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Text;
using System;
using System.Windows;
using System.Diagnostics;
using System.Threading.Tasks;
using Vallalia.Common.Ui.Controls;

namespace DrariRia.UI.ViewModels
{
   internal class KostenstellenGruppeEditViewModel : DialogEditViewModelBase
   {
      private readonly long _mandantId;
      private Kostenstellengruppe _group;

      private long? _number;
      private string _name;


      /// <summary>
      /// Neue Kostenstellengruppe bzw. neue Kostenträgergruppe.
      /// </summary>
      /// <param name="mandantId">MandantId</param>
      /// <param name="isKtr"><c>False</c> für Kostenstellengruppe, <c>true</c> für
      /// Kostenträgergruppe</param>
      public KostenstellenGruppeEditViewModel(long mandantId, bool isKtr)
      {
         // A Mandant id of 0 or below is rejected before anything is created.
         if (mandantId <= 0) throw new ArgumentException("Die Mandanten-Id muss größer als 0 sein.", nameof(mandantId));

         _mandantId = mandantId;
         InitializeNew(isKtr);
      }


      /// <summary>
      /// Vorhandene Kostenstellengruppe bzw. vorhandener Kostenträgergruppe zum
      /// Ändern bzw. Ansehen.
      /// </summary>
      /// <param name="mandantId">MandantId</param>
      /// <param name="groupId">Id der Kostenstellengruppe bzw. Kostenträgergruppe</param>
      public KostenstellenGruppeEditViewModel(long mandantId, long groupId)
      {
         if (mandantId <= 0) throw new ArgumentException("Die Mandanten-Id muss größer als 0 sein.", nameof(mandantId));

         _mandantId = mandantId;
         InitializeExisting(groupId);
      }


      /// <summary>
      /// Initialisiert die Anzeige für eine vorhandene Kostenstellengruppe oder Kostenträgergruppe.
      /// </summary>
      /// <param name="groupId">Id der Kostenstellengruppe/Kostenträgergruppe</param>
      private void InitializeExisting(long groupId)
      {
         using (var repository = ResolveRepository<IKostenstelleRepository>())
         {
            // The repository is disposed before the null check, and a missing id makes the
            // constructor throw.
            _group = repository.GetKostenstellengruppe(groupId);
         }

         if (_group == null)
            throw new Exception("Es existiert keine Gruppe mit der Id " + groupId);

         InitializeItem();
      }


      /// <summary>
      /// Initialisiert die Anzeige für eine neue Kostenstellengruppe oder Kostenträgergruppe.
      /// </summary>
      /// <param name="isKtr"></param>
      private void InitializeNew(bool isKtr)
      {
         IsNew = true;
         // IstKtr selects the wording of the title and the number space that ExistsNumber queries.
         _group = new Kostenstellengruppe { MandantId = _mandantId, IstKtr = isKtr };
         InitializeItem();
      }


      /// <summary>
      /// Runs synchronously inside the constructor, unlike the cost centre dialog, so the title and
      /// values are set before the view binds.
      /// </summary>
      private void InitializeItem()
      {
         Number = _group.Nummer;
         Name = _group.Bezeichnung;
         SetTitle();
      }


      #region ----------  Properties  ----------

      /// <summary>
      /// Überprüft bzw. setzt die Nummer.
      /// </summary>
      public long? Number
      {
         get => _number;
         set
         {
            if (_number != value)
            {
               _number = value;
               OnPropertyChanged(nameof(Number));
            }
         }
      }

      /// <summary>
      /// Überprüft bzw. setzt den Namen.
      /// </summary>
      public string Name
      {
         get => _name;
         set
         {
            if (_name != value)
            {
               _name = value;
               OnPropertyChanged(nameof(Name));
            }
         }
      }

      #endregion



      override protected void SetTitle()
      {
         Title = (_group.IstKtr ? "Kostenträgergruppe" : "Kostenstellengruppe")
               + " "
               + (IsNew ? "erstellen" : "bearbeiten");
      }




      /// <summary>
      /// Überprüft, ob die Nummer der Gruppe bereits existiert.
      /// </summary>
      /// <param name="repository"></param>
      /// <returns></returns>
      private bool ExistsNumber(IKostenstelleRepository repository = null)
      {
         // An empty number becomes 0 and, like any non-positive number, counts as not existing;
         // the indexer reports those cases itself.
         long number = _number.GetValueOrDefault();
         if (number <= 0) return false;

         if (repository == null)
         {
            // Without a passed repository, one is opened and disposed around the recursive call.
            using (var ownRepository = ResolveRepository<IKostenstelleRepository>())
               return ExistsNumber(ownRepository);
         }
         // Cost centre group and cost unit group numbers are checked in separate spaces per
         // Mandant.
         if (!_group.IstKtr)
         {
            return repository.ExistsKostenstellengruppeNumber(_mandantId, number);
         }
         else
         {
            return repository.ExistsKostentraegergruppeNumber(_mandantId, number);
         }
      }


      /// <summary>
      /// Speichert die Änderungen.
      /// </summary>
      /// <returns></returns>
      protected override Task<bool> Applying(bool wantsToClose)
      {
         if (IsBusy) return Task.FromResult(false);
         // IsBusy is set on the calling thread before the task starts, so a second call in between
         // returns a completed false.
         IsBusy = true;

         return Task.Run(() =>
         {
            try
            {
               if (HasValidationErrors) return false;

               using (var repository = ResolveRepository<IKostenstelleRepository>())
               {
                  if (IsNew)
                  {
                     // For a new group, a missing, non-positive or already taken number ends with
                     // false and no message; existing groups keep their stored number.
                     if (_number == null || _number <= 0) return false;
                     if (ExistsNumber(repository)) return false;
                     _group.Nummer = _number.GetValueOrDefault();
                  }

                  _group.Bezeichnung = Name;
                  repository.SaveKostenstellengruppe(_group);
               }
               // After the first save, later saves skip the number checks, and Aborting passes
               // HasSavedChanges as the dialog result.
               IsNew = false;
               HasSavedChanges = true;
               return true;
            }
            catch (Exception e)
            {
               Trace.TraceError("KostenstellenGruppeEditViewModel.Applying: " + e.Formatted());
               var ex = new Exception("Es ist ein Fehler beim Speichern aufgetreten.\n" + e.Message, e);
               ShowMessageBox(ex);
               return false;
            }
            finally
            {
               // Runs on every path, including the early returns, so the busy flag set before the
               // task is always cleared.
               IsBusy = false;
            }
         });
      }


      /// <summary>
      /// Überprüft, ob das Create- bzw. Edit-Control korrekte Daten enthält.
      /// Sollten Fehler gefunden werden, wird die Save-Methode abgebrochen.
      /// </summary>
      /// <param name="columnName"></param>
      /// <returns></returns>
      public override string this[string columnName]
      {
         get
         {
            string error = null;

            switch (columnName)
            {
               case nameof(Number):
                  // Only new groups are checked, in the order missing, non-positive, then
                  // duplicate, so the repository is queried only for a positive number.
                  if (IsNew)
                  {
                     if (!Number.HasValue)
                        error = "Es muss eine Nummer angegeben werden";
                     else if (Number <= 0)
                        error = "Die Nummer muss größer als 0 sein";
                     else if (ExistsNumber())
                        error = "Es existiert bereits eine Gruppe mit dieser Nummer";
                  }
                  break;


               case nameof(Name):
                  if (string.IsNullOrWhiteSpace(Name))
                     error = "Es muss ein Name für die Gruppe angegeben werden";
                  break;
            }

            // A null error removes the column's entry and a text replaces it, keeping
            // HasValidationErrors in step with the latest check.
            SetValidationError(columnName, error);
            return error;
         }
      }
   }
}
