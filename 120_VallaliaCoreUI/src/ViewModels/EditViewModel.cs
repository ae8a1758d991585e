namespace Vallalia.Core.UI.ViewModels;

#region

using Attributes;
using Commands;
using Core.Abstractions.Mapping;
using Core.Extensions;
using Dialogs;
using Environments;
using Presenters;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Threading;

#endregion

/// <summary>
/// Viewmodel, das von der Basis <see cref="WindowViewModel"/> ableitet und
/// Funktionalitäten zum Anlegen (<see cref="SaveCommand"/> &amp;  <see cref="IsCreateMode"/>)
/// und Ändern von Datensätzen zur Verfügung stellt (<see cref="SaveCommand"/> &amp; <see cref="IsEditMode"/>).
/// Viewmodel hat immer die Datensituation für ein einziges Objekt.
/// </summary>
[Serializable]
[SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling")]
[SuppressMessage("Major Code Smell", "S1200:Classes should not be coupled to too many other classes (Single Responsibility Principle)")]
[SuppressMessage("Major Code Smell", "S1079:Comments should be located outside of code blocks")]
[SuppressMessage("Major Code Smell", "S138:Files should not have too many lines of code", Justification = "Jaja")]
public abstract class EditViewModel : WindowViewModel, IEditViewModel
{
    private bool _isReadOnly;
    private string _subtitle;

    /// <summary>
    /// Methode, die überschrieben werden muss, hier sollen wirklich alle <see cref="ValidatableViewModel.ValidatableProperty{TProperty,TValue,TCorrelatedEntity,TPresenter}"/>
    /// einmalig durchgegangen und mit <see cref="ValidatableViewModel.Validate{TProperty,TValue}"/> validiert werden.
    /// Wird vom <see cref="SaveCommand"/> vor dem Speicher aufgerufen, um das Kommando erst zu ermöglichen,
    /// wenn alles gültig ist.
    /// </summary>
    protected abstract void ValidateAll();

    /// <summary>
    /// Muss überschrieben werden, speichert überlicherweise mit Hilfe von <see cref="Mapper.MergeValuesTo{TEntity,TCModel}(TEntity,TCModel)"/> die
    /// berechneten Werte in die Property <see cref="ValidatableViewModel.ValidatableProperty{TProperty,TValue,TCorrelatedEntity,TPresenter}.Entity"/> des 
    /// <see cref="ValidatableProperty{TProperty,TValue,TCorrelatedEntity,TPresenter}"/>-Objekts, dessen Wert
    /// zu speichern ist.
    /// <para>
    /// Wenn etwas während der Speicherung nicht geht, wird ein Fehlschlag mit einer Meldung zurückgegeben,
    /// die dem Anwender angezeigt wird, damit er danach im UI weiter bearbeiten kann.
    /// </para></summary>
    /// <returns>Erfolg und ggf. eine Meldung</returns>
    protected abstract Task<(bool success, string message)> SavingAsync(CancellationTokenSource token);

    /// <summary>
    /// Phrase, die angezeigt wird, wenn ein Savevorgang fehlschlägt.
    /// </summary>
    protected string DefaultSaveFailedText { set; get; } = "Die Änderungen konnten nicht erfolgreich gespeichert werden.";
    /// <summary>
    /// Creates a view model without a parent. createNew decides between create and edit mode for
    /// the whole lifetime of the instance.
    /// </summary>
    protected EditViewModel(bool createNew) : this((IViewModel) null, createNew)
    {
    }

    protected EditViewModel(IViewModel parent, bool createNew) : base(parent)
	{
	    SaveRequestCloseAndSaveCommand = new DelegateCommand(SaveRequestCloseAndSaveCommandCallback);
	    SaveRequestCloseWithoutSaveCommand = new DelegateCommand(SaveRequestCloseWithoutSaveCommandCallback);
	    SaveRequestCancelCommand = new DelegateCommand(SaveRequestCancelCommandCallback);
	    // SaveCommand is only executable while CanBeSaved returns true, which by default means not
	    // read-only.
	    SaveCommand = new DelegateCommandAsync(SaveAsync, CanBeSaved);
	    CancelCommand = new DelegateCommand(CloseWithSaveRequest);
	    // IsCreateMode must be assigned before the caption below is chosen, because IsEditMode is
	    // derived from it.
	    IsCreateMode = createNew;
	    // The caption is fixed here and never follows later changes. The underscore marks the WPF
	    // access key.
	    SaveButtonText = IsEditMode ? "_Speichern" : "A_nlegen";
	}

	/// <summary>
	/// Kommando, um eine Anfrage zu erstellen, ob plötzlich Änderungen gespeichert werden sollen und zu speichern.
	/// </summary>
	[IsDirtyIgnored]
	public IDelegateCommand SaveRequestCloseAndSaveCommand { get; }

	/// <summary>
	/// Kommando, um eine Anfrage zu erstellen, ob plötzlich Änderungen gespeichert werden sollen und nicht zu speichern.
	/// </summary>
	[IsDirtyIgnored]
	public IDelegateCommand SaveRequestCloseWithoutSaveCommand { get; }

	/// <summary>
	/// Kommando, um eine Anfrage zu erstellen, ob plötzlich Änderungen gespeichert werden sollen und dann doch nicht zu schließen.
	/// </summary>
	[IsDirtyIgnored]
	public IDelegateCommand SaveRequestCancelCommand { get; }

	/// <summary>
	/// Kommando zum Speichern, das danach ggf. schließt.
	/// </summary>
	[IsDirtyIgnored]
	public IDelegateCommandAsync SaveCommand { get; protected set; }

	/// <summary>
	/// Kommando zum Schließen mit vorheriger Abfrage, ob gespeichert werden soll.
	/// </summary>
	[IsDirtyIgnored]
	public IDelegateCommand CancelCommand { get; protected set; }

    /// <summary>
    /// Set only in the constructor ("Speichern" in edit mode, "Anlegen" in create mode).
    /// </summary>
    [IsDirtyIgnored]
    public string SaveButtonText { get; }

    /// <summary>
    /// Read-only screens have nothing to discard, so the button reads "Schließen" instead of
    /// "Abbrechen".
    /// </summary>
    [PropertySource(nameof(IsReadOnly))]
    [IsDirtyIgnored]
    public string AbortButtonText => this.IsReadOnly ? "S_chließen" : "_Abbrechen";

    [IsDirtyIgnored]
    public bool IsEditMode => !this.IsCreateMode;

    [IsDirtyIgnored]
    public bool IsCreateMode { get; }

    /// <summary>
    /// Ist diese Instanz des ViewModels nur zur Betrachtung oder auch zum Ändern.
    /// </summary>
    [IsDirtyIgnored]
    public bool IsReadOnly
    {
        get => this._isReadOnly;
        set => base.SetProperty(ref this._isReadOnly, value);
    }

    /// <summary>
    /// Ist diese Instanz des ViewModels bearbeitbar.
    /// </summary>
    [PropertySource(nameof(IsReadOnly))]
    [IsDirtyIgnored]
    public bool IsEditable => !this.IsReadOnly;

    /// <summary>
    /// Untertitel, der im <see cref="IVallaliaWindow"/> angezeigt wird.
    /// </summary>
    [IsDirtyIgnored]
    public string? Subtitle
    {
        get => this._subtitle;
        set => SetProperty(ref _subtitle, value);
    }

    /// <summary>
    /// Set to true only after SavingAsync reports success. It stays true even if the user edits
    /// again afterwards.
    /// </summary>
    [IsDirtyIgnored]
    public bool HasSavedChanges { get; protected set; }

    /// <summary>
    /// Definiert das Verhalten des <see cref="SaveCommand"/>.
    /// </summary>
    protected EditSaveBehaviour SaveBehaviour { set; get; }

    /// <summary>
    /// SaveCommand is listed because its executability depends on IsReadOnly via CanBeSaved.
    /// </summary>
    public override IEnumerable<IDelegateCommand> GetNotifyRequiredCommands()
    {
        yield return SaveCommand;
    }

    /// <summary>
    /// Prüft, ob gespeichert werden kann.
    /// </summary>
    /// <returns>true, wenn das Viewmodel bearbeitbar ist.</returns>
    protected virtual bool CanBeSaved() => this.IsEditable;

    /// <summary>
    /// Frage von <see cref="WindowViewModel"/>, ob gespeichert werden soll, VOR dem Schließen.
    /// </summary>
    public virtual void SaveRequest()
    {
        // A read-only instance has nothing to save, so no question is shown.
        if (IsReadOnly)
        {
            return;
        }

        // Button1 (the default) is the first wrapper, "Speichern". Button3 (cancel) is the third,
        // "Abbrechen". Keep the wrapper order in step with these indices.
        DialogService.ShowDialogVallaliaMessageBox(
            this,
            "Es wurden Änderungen vorgenommen. Möchten Sie diese speichern?",
            "Hinweis",
            VallaliaDialogIcon.Question,
            VallaliaDialogDefaultButton.Button1,
            VallaliaDialogCancelButton.Button3,
            new VallaliaDialogCommandWrapper
            {
                ButtonCommand = this.SaveRequestCloseAndSaveCommand,
                ButtonText = "Speichern",
                ButtonTooltip = "Änderungen werden gespeichert und der Dialog schließt sich.",
                ButtonStyle = VallaliaDialogButtonStyleType.PrimaryButton
            },
            new VallaliaDialogCommandWrapper
            {
                ButtonCommand = this.SaveRequestCloseWithoutSaveCommand,
                ButtonText = "Nicht speichern",
                ButtonTooltip = "Änderungen werden nicht gespeichert und der Dialog schließt sich."
            },
            new VallaliaDialogCommandWrapper
            {
                ButtonCommand = this.SaveRequestCancelCommand,
                ButtonText = "Abbrechen",
                ButtonTooltip = "Der Schließvorgang wird abgebrochen und die Änderungen werden nicht gespeichert."
            });
    }

    /// <summary>
    /// Wird von <see cref="SaveRequestCloseAndSaveCommand"/> aufgerufen, und speichert und schließt dann dieses Viewmodel.
    /// </summary>
    private void SaveRequestCloseAndSaveCommandCallback()
    {
        // The question box is closed first, so that error or success boxes from the save can
        // appear.
        DialogService?.CloseMessageBox();
        // The save itself decides whether to close. If validation fails the window stays open. If
        // saving is not possible, the window closes and the changes are discarded.
        if (this.SaveCommand != null && this.SaveCommand.CanExecute())
        {
            this.SaveCommand.Execute();
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Wird von <see cref="SaveRequestCloseWithoutSaveCommand"/> aufgerufen, und schließt dieses Viewmodel ohne zu speichern.
    /// </summary>
    private void SaveRequestCloseWithoutSaveCommandCallback()
    {
        // The dirty state is reset before closing, so a reloaded navigating view model does not
        // ask again.
        DialogService?.CloseMessageBox();

        // Insbesondere für navigierende Viewmodels wichtig, damit nach dem Neuladen des ViewModels
        // beim Navigieren beim nächsten mal nicht wieder eine SaveAbfrage kommt.
        ResetIsDirtyWithChildren();

        Close();
    }

    /// <summary>
    /// Wird von <see cref="SaveRequestCancelCommand"/> aufgerufen, und macht mit dieser Instanz des Viewmodels wieder weiter.
    /// </summary>
    private void SaveRequestCancelCommandCallback() => DialogService?.CloseMessageBox();

    /// <summary>
    /// Uses the SaveBehaviour currently set on the instance.
    /// </summary>
    protected async Task SaveAsync(CancellationTokenSource token)
        => await this.SaveAsync(token, this.SaveBehaviour);

    /// <summary>
    /// Wird vom Kommando <see cref="ISaveable.SaveCommand"/> aufgerufen und führt das eigentliche Speichern durch:
    /// <para>
    /// - Es wird <see cref="EditViewModel.ValidateAll"/> aufgerufen.
    /// </para>
    /// <para>
    /// - Wenn Gültigkeitsprobleme da sind, wird das Speichern abgebrochen.
    /// </para>
    /// <para>
    /// - Wenn keine Änderungen vorliegen, wird ohne Speichern geschlossen, sofern <paramref name="behaviour"/> dies nicht unterbindet.
    /// </para>
    /// <para>
    /// - Sonst wird die überschreibbare Methode
    /// <see cref="EditViewModel.SavingAsync(CancellationTokenSource)"/> aufgerufen.
    /// </para>
    /// <para>
    /// ¡ACHTUNG!! In der zu überschribenden Methode muss der Zustand der Eigenschaften mit den Properties
    /// <see cref="ValidatableViewModel.ValidatableProperty{TProperty,TValue,TCorrelatedEntity,TPresenter}"/>
    /// vergleichen und nur die Datensätze tatsächlich ändern, bei denen sich was verändert hat!
    /// Ein erneutes Setzen gleicher Werte würde trotzdem eine Änderung erzeugen.
    /// </para>
    /// <para>
    /// - Wenn das Speichern erfolgreich war, wird der <see cref="EditViewModel.IsDirty"/>-Flag zurückgesetzt,
    /// sonst nicht.
    /// </para>
    /// <para>
    /// - Die Meldung aus <see cref="EditViewModel.SavingAsync(CancellationTokenSource)"/>
    /// wird (falls es eine gibt) per Message Box ausgegeben.
    /// </para>
    /// </summary>
    protected virtual async Task SaveAsync(CancellationTokenSource token, EditSaveBehaviour behaviour)
    {
        if (IsReadOnly)
        {
            return;
        }

        // Clearing focus lets the focused editor commit its pending value before ValidateAll reads
        // it. This is skipped if no WPF Window is found.
        var windowForService = DialogService.GetWindowByViewModel(this);
        if (windowForService is Window window)
        {
            FocusManager.SetFocusedElement(window, null);
        }

        // Validation errors cancel the save silently. The window stays open and the properties
        // show the errors.
        ValidateAll();
        if (GetHasErrorsWithChildren())
        {
            return;
        }

        // Without changes SavingAsync is not called and HasSavedChanges stays unchanged. The
        // window closes unless IgnoreCloseOnNoChanges is set.
        if (!GetIsDirtyWithChildren())
        {
            if ((behaviour & EditSaveBehaviour.IgnoreCloseOnNoChanges) == 0)
            {
                Close();
            }
            return;
        }

        // Exceptions from SavingAsync or the dialogs are logged and shown. The dirty state is
        // kept, so the user can try again.
        try
        {
            bool success;
            string? message;
            // The finally block resets IsBusy even if SavingAsync throws.
            try {
                IsBusy = true;
                (success, message) = await SavingAsync(token);
            } finally {
                IsBusy = false;
            }

            // Es trat ein Fehler beim Speichern auf.
            if (!success)
            {
                // A null or blank message falls back to DefaultSaveFailedText. The dirty state is
                // not reset and the window stays open.
                DialogService.ShowDialogVallaliaMessageBox(
                    this,
                    !string.IsNullOrWhiteSpace(message) ? message : DefaultSaveFailedText,
                    "Speichern",
                    VallaliaDialogIcon.Hand);
                return;
            }

            // The dirty state is reset only after success, so an unsuccessful save still triggers
            // the close question.
            HasSavedChanges = true;
            ResetIsDirtyWithChildren();

            // A success box appears only when ShowMsgOnSuccess is set and the message is not
            // blank. In that case closing is postponed until "Ok" is pressed. ShowMsgOnSuccess
            // with an empty message closes immediately instead.
            if (((int) behaviour & (int) EditSaveBehaviour.ShowMessageOnSuccess) > 0 && !string.IsNullOrWhiteSpace(message))
            {
                ShowMessageOnSuccess(message!, behaviour);
            }
            else if ((behaviour & EditSaveBehaviour.IgnoreCloseOnSuccess) == 0)
            {
                Close();
            }
        }
        catch (Exception e)
        {
            e.LogUnhandledException(nameof(EditViewModel));
            DialogService.ShowDialogVallaliaException(this, e);
        }
    }

    /// <summary>
    /// Shows the success message. Its only button closes the box and then the view model, unless
    /// IgnoreCloseOnSuccess is set.
    /// </summary>
    protected virtual void ShowMessageOnSuccess(string message, EditSaveBehaviour behaviour)
    {
        DialogService.ShowDialogVallaliaMessageBox(
            this,
            message,
            "Speichern",
            VallaliaDialogIcon.Asterisk,
            DialogId,
            new VallaliaDialogCommandWrapper
            {
                ButtonText = "Ok",
                ButtonStyle = VallaliaDialogButtonStyleType.PrimaryButton,
                ButtonCommand = new DelegateCommand(() =>
                                                    {
                                                        DialogService.CloseMessageBox();
                                                        // The same flag as in SaveAsync, so with and without
                                                        // the message box the closing behaviour is the same.
                                                        if ((behaviour & EditSaveBehaviour.IgnoreCloseOnSuccess) == 0)
                                                        {
                                                            Close();
                                                        }
                                                    })
            });
    }
}
