/*
 * Base for item picker dialogs that keep the workflow model, besides title and preselected item,
 * for derived dialogs to use.
 */
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3.ui.Dialogs;

internal abstract class ItemAuswahlDialogEx<T> : Vallalia.Common.Ui.Dialogs.ItemAuswahlDialog<T> where T : class
{
    protected ItemAuswahlDialogEx(WorkflowModel workflowModel, string title, T selectedItem) : base(title, selectedItem)
    {
        WorkflowModel = workflowModel;
    }

    protected WorkflowModel WorkflowModel { get; }
}
