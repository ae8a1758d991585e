/*
 * View model for the edit window of a single SEPA mandate. The mandate is either loaded by id from
 * the bank repository or taken as given, in which case a missing Bankverbindung or Bank is filled
 * in from the repository. Each time the mandate changes, BankName is rebuilt as the window
 * heading. Apply runs an optional control hook and then saves. Save applies and closes on success.
 * Abort closes with HasSavedChanges as the dialog result. Apply and Save are enabled only while
 * the externally set ValidationErrors is 0.
 */
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;

namespace DrariRia.UI.ViewModels;

internal class SepaMandatEditViewModel : WindowViewModelBase
{
    private SepaMandat? _editableSepaMandat;
    private string? _bankName;
    private int _validationErrors;

    public SepaMandatEditViewModel(long id)
    {
        // Loading comes before command setup. The commands read state only when invoked.
        Initialize(id);
        InitializeCommands();
    }

    public SepaMandatEditViewModel(SepaMandat item)
    {
        if (item == null) { throw new ArgumentNullException(nameof(item)); }
        Initialize(item);
        InitializeCommands();
    }

    private void Initialize(long id)
    {
        using (var repo = ResolveRepository<IBankRepository>())
        {
            EditableSepaMandat = repo.GetSepaMandat(id, true);
        }
    }

    private void Initialize(SepaMandat item)
    {
        // The repository is opened only when the Bankverbindung or its Bank is missing.
        if (item.Bankverbindung == null || item.Bankverbindung.Bank == null)
        {
            using (var repo = ResolveRepository<IBankRepository>())
            {
                var bankverbindung = repo.GetBankverbindung(item.BankverbindungId);
                // A missing Bankverbindung is attached whole. If only its Bank is missing, just
                // the Bank is copied over. If the repository returns null, the item stays
                // incomplete and the heading falls back to its default text.
                if (bankverbindung != null && item.Bankverbindung == null)
                {
                    item.Bankverbindung = bankverbindung;
                }
                else if (bankverbindung != null && item.Bankverbindung.Bank == null)
                {
                    item.Bankverbindung.Bank = bankverbindung.Bank;
                }
            }
        }
        // This is assigned after the completion step so that the setter's InitializeTitle sees the
        // bank data.
        EditableSepaMandat = item;
    }

    private void InitializeTitle()
    {
        var bv = EditableSepaMandat?.Bankverbindung;
        // The result is "name, IBAN" when a bank name exists, the IBAN alone when the name is
        // blank, and a fixed fallback text when there is no Bankverbindung.
        BankName = bv != null
            ? string.IsNullOrWhiteSpace(bv.BankName) ? bv.IBAN : bv.BankName + ", " + bv.IBAN
            : "Unbekannte Bankverbindung";
    }

    private void InitializeCommands()
    {
        ApplyCommand = new DelegateCommand(o => Applying(), o => ValidationErrors == 0);
        SaveCommand = new DelegateCommand(o => Saving(), o => ValidationErrors == 0);
        AbortCommand = new DelegateCommand(o => Aborting());
    }

    public ICommand ApplyCommand { get; private set; }
    public ICommand SaveCommand { get; private set; }
    public ICommand AbortCommand { get; private set; }

    /// <summary>
    /// Becomes true after the first successful Apply, and stays true even if a later Apply fails.
    /// Aborting passes it as the dialog result.
    /// </summary>
    public bool HasSavedChanges { get; private set; }

    /// <summary>
    /// An optional hook that pushes pending control edits into the mandate. Returning false cancels
    /// the save.
    /// </summary>
    public Func<bool>? ApplyChangesInControl { get; set; }

    public SepaMandat? EditableSepaMandat
    {
        get => _editableSepaMandat;
        set
        {
            // Uses a reference comparison: assigning the same instance again neither raises the
            // event nor rebuilds the heading.
            if (_editableSepaMandat != value)
            {
                _editableSepaMandat = value;
                OnPropertyChanged(nameof(EditableSepaMandat));
                InitializeTitle();
            }
        }
    }

    public string? BankName
    {
        get => _bankName;
        set
        {
            if (_bankName != value)
            {
                _bankName = value;
                OnPropertyChanged(nameof(BankName));
            }
        }
    }

    public int ValidationErrors
    {
        get => _validationErrors;
        set
        {
            if (_validationErrors != value)
            {
                _validationErrors = value;
                OnPropertyChanged(nameof(ValidationErrors));
            }
        }
    }

    private bool Applying()
    {
        try
        {
            // Only an explicit false stops the save. A missing hook or a true result lets the save
            // proceed.
            if (ApplyChangesInControl?.Invoke() == false)
            {
                return false;
            }

            using (var repo = ResolveRepository<IBankRepository>())
            {
                // The single mandate is wrapped in a list for the repository's batch save.
                repo.SaveSepaMandat(new List<SepaMandat> { EditableSepaMandat! });
            }

            HasSavedChanges = true;
            return true;
        }
        catch (Exception ex)
        {
            // The original exception is logged in full, while the user sees a German message with
            // the inner message appended. Returning false keeps Saving from closing the window.
            var err = new Exception("Es ist ein Fehler beim Speichern des Sepamandats aufgetreten.\n" + ex.Message, ex);
            Trace.TraceError($"{nameof(SepaMandatEditViewModel)}.{nameof(Applying)}: {ex.Formatted()}");
            ShowMessageBox(err);
            return false;
        }
    }

    private void Saving()
    {
        // The window closes only when Apply succeeded.
        if (Applying())
        {
            Aborting();
        }
    }

    private void Aborting()
    {
        Close(HasSavedChanges, false);
    }
}
