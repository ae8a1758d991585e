/*
 * Edits one cost centre or cost unit record of a Mandant in a dialog, either a new one or one
 * loaded by id, with the IstKtr flag deciding which of the two it is. The constructors load or
 * create the entity into _item, and Initialize copies its fields into bindable properties on a
 * background task. The IDataErrorInfo indexer checks each bound property and records the result
 * through SetValidationError, which drives HasValidationErrors and so whether Apply and Save can
 * run. Applying copies the properties back onto _item and saves it through the repository, while
 * DeleteItem asks for confirmation before deleting and closing the window.
 */
using Vallalia.BusinessObjects.Stammdaten;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Providers;
using Vallalia.Common.Ui.Converter;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Text;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Vallalia.Common.Ui.Controls;

namespace DrariRia.UI.ViewModels
{
   internal sealed class KostenstelleEditViewModel : DialogEditViewModelBase
   {
      /// <summary>
      /// Scopes the new entity and every number-uniqueness check; both constructors set it only
      /// after checking that it is positive.
      /// </summary>
      private readonly long _mandantId;
      /// <summary>
      /// The entity being edited; the property setters change only the backing fields below, and
      /// values reach _item only in Applying.
      /// </summary>
      private Kostenstelle _item;

      /// <summary>
      /// These fields hold the edited values apart from _item, so closing without Applying leaves
      /// the entity as it was loaded.
      /// </summary>
      private long? _number;
      private string _name;
      private string _nameFremd;
      private ISearchResult _kostenstellengruppe;
      private bool _isBuchungssperre;
      private bool _ignoreVortrag;
      private DateTime? _validFrom;
      private DateTime? _validTo;
      private string _selektion;

      /// <summary>
      /// A plain auto-property without change notification; SetTitle rewrites the wording for cost
      /// units and raises PropertyChanged for it explicitly.
      /// </summary>
      public string IsBuchungssperreText { get; private set; } = "Die Kostenstelle darf nicht gebucht werden";
      /// <summary>
      /// Starts as true, so deletion is allowed until a caller sets HasEditRights to false.
      /// </summary>
      private bool _hasEditRights = true;



      /// <summary>
      /// Neue Kostenstelle bzw. neuer Kostenträger.
      /// </summary>
      /// <param name="mandantId">MandantId</param>
      /// <param name="isKtr"><c>False</c> für Kostenstelle, <c>true</c> für Kostenträger</param>
      public KostenstelleEditViewModel(long mandantId, bool isKtr)
      {
         // A Mandant id of 0 or below is rejected before anything is created.
         if (mandantId <= 0) throw new ArgumentException("Die Mandanten-Id muss größer als 0 sein.", nameof(mandantId));
         _mandantId = mandantId;
         InitializeNew(isKtr);
      }


      /// <summary>
      /// Vorhandene Kostenstelle bzw. vorhandener Kostenträger zum Ändern bzw. Ansehen.
      /// </summary>
      /// <param name="mandantId">MandantId</param>
      /// <param name="id">Id der Kostenstelle bzw. des Kostenträgers</param>
      public KostenstelleEditViewModel(long mandantId, long id)
      {
         if (mandantId <= 0) throw new ArgumentException("Die Mandanten-Id muss größer als 0 sein.", nameof(mandantId));
         _mandantId = mandantId;
         InitializeExisting(id);
      }



      /// <summary>
      /// Initialisiert die Instanz mit bestehenden Stammdaten.
      /// </summary>
      /// <param name="id">Id des Stammsatzes</param>
      /// <exception cref="Exception"></exception>
      private void InitializeExisting(long id)
      {
         using (var repository = ResolveRepository<IKostenstelleRepository>())
         {
            // A missing id throws here, so the constructor fails instead of opening an empty
            // dialog.
            _item = repository.GetKostenstelle(id);
            if (_item == null) throw new Exception("Es existiert keine Kostenstelle bzw. kein Kostenträger mit der Id " + id);
            // Initialize runs while the repository is still open but does not use it; the field
            // copying happens on its own task.
            Initialize();
         }
      }


      /// <summary>
      /// Initialisiert die Instanz mit neuen Stammdaten.
      /// </summary>
      /// <param name="isKtr"></param>
      private void InitializeNew(bool isKtr)
      {
         // IsNew enables the number checks in Applying and in the indexer and keeps
         // DeleteItemCommand disabled.
         IsNew = true;
         // The new entity carries the Mandant and the IstKtr flag; the flag selects the number
         // space ExistsNumber queries and the wording of the title.
         _item = new Kostenstelle { MandantId = _mandantId, IstKtr = isKtr };
         Initialize();
      }


      /// <summary>
      /// Setzt das Control auf die Werte des Stammsatzes.
      /// </summary>
      private void Initialize()
      {
         // The provider must exist before the background task, because SearchById depends on it;
         // it is scoped to the same Mandant and the same IstKtr flag.
         KostenstellengruppeAutoCompleteProvider = new KostenstellengruppeAutoCompleteProvider(_mandantId, _item.IstKtr);
         // Deletion can only execute for saved records; IsNew turns false after the first
         // successful Applying.
         DeleteItemCommand = new DelegateCommand(o => DeleteItem(false), o => !IsNew);

         // The field copy runs on a thread-pool thread, so the constructor returns before the
         // properties are filled; each setter raises PropertyChanged as it is reached, and while
         // IsBusy is true Applying returns false at once.
         Task.Run(() =>
         {
            try
            {
               IsBusy = true;
               Number = _item.Nummer;
               Name = _item.Bezeichnung;
               NameFremd = _item.BezeichnungFremd;
               // The stored group id is turned into the ISearchResult that the auto-complete binds
               // to.
               Kostenstellengruppe = KostenstellengruppeAutoCompleteProvider.SearchById(_item.KostenstellengruppeId);
               IsBuchungssperre = _item.Buchungssperre;
               // The flag is stored inverted, and Applying inverts it again when writing back.
               IgnoreVortrag = !_item.Jahresuebergreifend;
               // A start whose date part equals DateTime.MinValue means no start, so it shows as
               // empty; an empty ValidFrom is saved as MinValue, so it reloads as empty again.
               ValidFrom = (_item.BeginnSolmerex.Date == DateTime.MinValue.Date) ? (DateTime?)null : _item.BeginnSolmerex;
               // Both MinValue and MaxValue read as an open end, matching Applying, which stores
               // an empty ValidTo as MaxValue; only the date part is compared.
               ValidTo = (_item.EndeSolmerex.Date == DateTime.MinValue.Date || _item.EndeSolmerex.Date == DateTime.MaxValue.Date) ? (DateTime?)null : _item.EndeSolmerex;
               Selektion = _item.Selektion;
               SetTitle();
               // Raised unconditionally, even when the setter saw the same reference and stayed
               // silent.
               OnPropertyChanged(nameof(Kostenstellengruppe));
            }
            catch (Exception e)
            {
               // Load errors are traced and shown; properties set before the failure keep their
               // values.
               Trace.TraceError("KostenstelleEditViewModel.Initialize: " + e.Formatted());
               ShowMessageBox(e);
            }
            finally
            {
               // Runs after both success and failure, so the dialog never stays busy after
               // loading.
               IsBusy = false;
            }
         });
      }


      /// <summary>
      /// Gibt an, ob es sich um eine Kostenstelle oder um einen Kostenträger handelt.
      /// </summary>
      public bool IsKostentraeger => (_item?.IstKtr == true);


      /// <summary>
      /// Stellt die Kostenstellengruppen zur AutoComplete-Suche bereit.
      /// </summary>
      public KostenstellengruppeAutoCompleteProvider KostenstellengruppeAutoCompleteProvider { get; private set; }


      /// <summary>
      /// Command zum Löschen des Stammsatzes.
      /// </summary>
      public ICommand DeleteItemCommand { get; private set; }


      /// <summary>
      /// Überprüft bzw. setzt, ob der Anwender ein Recht zum Löschen des Stammsatzes hat.
      /// </summary>
      public bool HasEditRights
      {
         get => _hasEditRights;
         set
         {
            if (_hasEditRights != value)
            {
               _hasEditRights = value;
               OnPropertyChanged(nameof(HasEditRights));
            }
         }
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

      /// <summary>
      /// Überprüft bzw. setzt den Fremdnamen.
      /// </summary>
      public string NameFremd
      {
         get => _nameFremd;
         set
         {
            if (_nameFremd != value)
            {
               _nameFremd = value;
               OnPropertyChanged(nameof(NameFremd));
            }
         }
      }

      /// <summary>
      /// Überprüft bzw. setzt die Gruppenzugehörigkeit.
      /// </summary>
      public ISearchResult Kostenstellengruppe
      {
         get => _kostenstellengruppe;
         set
         {
            if (!ReferenceEquals(_kostenstellengruppe, value))
            {
               _kostenstellengruppe = value;
               OnPropertyChanged(nameof(Kostenstellengruppe));
            }
         }
      }

      /// <summary>
      /// Überprüft bzw. setzt, ob die Kostenstelle gesperrt ist.
      /// </summary>
      public bool IsBuchungssperre
      {
         get => _isBuchungssperre;
         set
         {
            if (_isBuchungssperre != value)
            {
               _isBuchungssperre = value;
               OnPropertyChanged(nameof(IsBuchungssperre));
            }
         }
      }

      /// <summary>
      /// Überprüft bzw. setzt, ob der Saldo vorgetragen wird.
      /// </summary>
      public bool IgnoreVortrag
      {
         get => _ignoreVortrag;
         set
         {
            if (_ignoreVortrag != value)
            {
               _ignoreVortrag = value;
               OnPropertyChanged(nameof(IgnoreVortrag));
            }
         }
      }

      /// <summary>
      /// Überprüft bzw. setzt, ab wann der Stammsatz gültig ist.
      /// </summary>
      public DateTime? ValidFrom
      {
         get => _validFrom;
         set
         {
            if (_validFrom != value)
            {
               _validFrom = value;
               OnPropertyChanged(nameof(ValidFrom));
               // Announcing both dates makes bindings re-query the indexer for each, so the
               // ordering error appears on or clears from both fields together.
               OnPropertyChanged(nameof(ValidTo));
            }
         }
      }

      /// <summary>
      /// Überprüft bzw. setzt, wann der Stammsatz ungültig wird.
      /// </summary>
      public DateTime? ValidTo
      {
         get => _validTo;
         set
         {
            if (_validTo != value)
            {
               _validTo = value;
               OnPropertyChanged(nameof(ValidTo));
               OnPropertyChanged(nameof(ValidFrom));
            }
         }
      }

      /// <summary>
      /// Überprüft bzw. setzt das Selektionskennzeichen.
      /// </summary>
      public string Selektion
      {
         get => _selektion;
         set
         {
            if (_selektion != value)
            {
               _selektion = value;
               OnPropertyChanged(nameof(Selektion));
            }
         }
      }

      #endregion


      override protected void SetTitle()
      {
         // Built from IstKtr and IsNew; it is set from Initialize and is not recomputed after the
         // first save turns IsNew off.
         Title = (_item.IstKtr ? "Kostenträger" : "Kostenstelle")
               + " "
               + (IsNew ? "erstellen" : "bearbeiten");
         IsBuchungssperreText = (_item.IstKtr ? "Der Kostenträger" : "Die Kostenstelle")
                              + " darf nicht gebucht werden";
         OnPropertyChanged(nameof(IsBuchungssperreText));
      }




      /// <summary>
      /// Überprüft, ob die aktuelle Kostenstelle bzw. der aktuelle Kostenträger
      /// bereits existiert.
      /// </summary>
      /// <param name="repository"></param>
      /// <returns></returns>
      private bool ExistsNumber(IKostenstelleRepository repository = null)
      {
         // Without a number nothing can collide, so this counts as not existing.
         if (!_number.HasValue) return false;

         // A repository created here is disposed after the check.
         if (repository == null)
         {
            // When called without a repository, as from the indexer, a repository is opened and
            // disposed around the recursive call.
            using (var ownRepository = ResolveRepository<IKostenstelleRepository>())
            {
               return ExistsNumber(ownRepository);
            }
         }
         long number = _number.GetValueOrDefault();
         // Cost centre and cost unit numbers are checked in separate spaces per Mandant, so the
         // same number can exist once in each.
         if (!_item.IstKtr)
         {
            return repository.ExistsKostenstellenNumber(_mandantId, number);
         }
         else
         {
            return repository.ExistsKostentraegerNumber(_mandantId, number);
         }
      }


      private void DeleteItem(bool isConfirmed)
      {
         // Without edit rights the call returns silently, with no message.
         if (!HasEditRights) return;

         if (IsNew) return;  // Sicherheitshalber

         if (!isConfirmed)
         {
            // Nothing is deleted at this point; the first button's callback calls
            // DeleteItem(true), while the second has no action and ends the attempt.
            ShowMessageBox(
               "Soll der Stammsatz unwiederbringlich gelöscht werden?",
               "Löschen des Stammsatzes",
               MbIcons.Question,
               null,
               new MessageBoxButton(MbButtons.BtnA, "Ja, wenn möglich Stammsatz löschen", b => DeleteItem(true),
                                    "Der Stammsatz wird dabei unwiederbringlich gelöscht, sofern der Stammsatz bisher nicht verwendet worden sind."),
               new MessageBoxButton(MbButtons.BtnC, "Nein, um Gottes Willen!", null,
                                    "Das Löschen des Stammsatzes wird abgebrochen.", true)
            );
            return;
         }

         // The confirmed deletion runs on a background task with IsBusy set until it ends.
         Task.Run(() =>
         {
            try
            {
               IsBusy = true;
               using (var repository = ResolveRepository<IKostenstelleRepository>())
               {
                  string errorText;
                  // Failure comes back as false with errorText rather than as an exception, and
                  // that text is shown unchanged.
                  if (repository.DeleteKostenstelle(_item.Id, out errorText))
                  {
                     ShowMessageBox("Der Stammsatz wurde erfolgreich gelöscht",
                        b =>
                        {
                           // The window closes with true only after the user dismisses the success
                           // message.
                           Close(true);
                        },
                        "Löschen des Stammsatzes",
                        MbButtons.BtnB, MbButtons.BtnB,
                        MbIcons.Info);
                  }
                  else
                  {
                     ShowMessageBox(errorText, "Löschen des Stammsatzes");
                  }
               }
            }
            catch (Exception e)
            {
               Trace.TraceError("KostenstelleEditViewModel.DeleteItem: " + e.Formatted());
               ShowMessageBox(e);
            }
            finally
            {
               IsBusy = false;
            }         });

      }


      /// <summary>
      /// Speichert die Änderungen.
      /// </summary>
      /// <returns></returns>
      protected override Task<bool> Applying(bool wantsToClose)
      {
         // While a load, delete or save is running, a completed false task is returned and no work
         // starts.
         if (IsBusy) return Task.FromResult(false);

         return Task.Run(() =>
         {
            try
            {
               // Errors recorded by the indexer so far stop the save without a message.
               if (HasValidationErrors) return false;

               IsBusy = true;
               using (var repository = ResolveRepository<IKostenstelleRepository>())
               {
                  if (IsNew)
                  {
                     // For a new record, a taken, missing or non-positive number each ends with
                     // false and no message; existing records skip this block and keep their
                     // stored number.
                     if (ExistsNumber()) return false;
                     if (_number == null || _number <= 0) return false;
                     _item.Nummer = _number.Value;
                  }

                  _item.Bezeichnung = Name;
                  _item.BezeichnungFremd = NameFremd;
                  // No group selected is stored as id 0.
                  _item.KostenstellengruppeId = Kostenstellengruppe?.Id ?? 0;
                  _item.Buchungssperre = IsBuchungssperre;
                  _item.Jahresuebergreifend = !IgnoreVortrag;
                  // Empty dates become the MinValue and MaxValue sentinels that Initialize maps
                  // back to empty.
                  _item.BeginnSolmerex = ValidFrom ?? DateTime.MinValue;
                  _item.EndeSolmerex = ValidTo ?? DateTime.MaxValue;
                  // The value goes through AsMaxLength(50), which uses the same 50 that the
                  // indexer enforces for Selektion.
                  _item.Selektion = Selektion.AsMaxLength(50);

                  repository.SaveKostenstelle(_item);
               }
               // From here the record counts as existing: DeleteItemCommand becomes executable and
               // later saves skip the number checks.
               IsNew = false;
               // Aborting passes this flag to Close as the dialog result.
               HasSavedChanges = true;
               return true;
            }
            catch (Exception e)
            {
               Trace.TraceError("KostenstelleEditViewModel.Applying: " + e.Formatted());
               // The original exception stays as the inner exception, and its message is appended
               // to the German text shown to the user.
               var ex = new Exception("Es ist ein Fehler beim Speichern aufgetreten.\n" + e.Message, e);
               ShowMessageBox(ex);
               return false;
            }
            finally
            {
               // Also runs on the early returns above, so IsBusy is reset on every path.
               IsBusy = false;
            }
         });
      }


      /// <summary>
      /// Überprüft, ob die Daten des ViewModels korrekt sind.
      /// </summary>
      /// <param name="columnName"></param>
      /// <returns></returns>
      public override string this[string columnName]
      {
         get
         {
            // A null error means the column is valid.
            string error = null;

            switch (columnName)
            {
               case nameof(Number):
                  // Only new records are checked; in order: missing, non-positive, then duplicate,
                  // so the repository is queried only for a positive number.
                  if (IsNew)
                  {
                     if (!Number.HasValue)
                        error = "Es muss eine Nummer angegeben werden";
                     else if (Number <= 0)
                        error = "Die Nummer muss größer als 0 sein";
                     else if (ExistsNumber())
                        error = "Die Nummer wurde bereits vergeben";
                  }
                  break;


               case nameof(Name):
                  if (string.IsNullOrWhiteSpace(Name))
                     error = "Es muss ein Name angegeben werden";
                  break;


               case nameof(ValidFrom):
                  // Either date being empty means an open range, which is valid.
                  if (ValidFrom != null && ValidTo != null && ValidFrom > ValidTo)
                     error = "Der Beginn der Gültigkeit darf nicht nach dem Ende der Gültigkeit liegen";
                  break;


               case nameof(ValidTo):
                  if (ValidFrom != null && ValidTo != null && ValidTo < ValidFrom)
                     error = "Der Ende der Gültigkeit darf nicht vor dem Beginn der Gültigkeit liegen";
                  break;


               case nameof(Selektion):
                  // A null Selektion passes, because the lifted comparison of a null length with
                  // 50 is false.
                  if (Selektion?.Length > 50)
                     error = "Das Selektionskennzeichen darf maximal 50 Zeichen lang sein";
                  break;
            }

            // A null error removes the column's entry, while a text replaces it, so
            // HasValidationErrors follows the latest result of each column; a column not in the
            // switch clears any entry it had.
            SetValidationError(columnName, error);
            return error;
         }
      }
   }
}
