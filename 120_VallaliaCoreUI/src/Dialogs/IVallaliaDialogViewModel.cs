/*
 * Declares a dialog view model's editable Title and its read-only DialogId Guid.
 */
using System;
using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Core.UI.Dialogs
{
    public interface IVallaliaDialogViewModel
    {
        string Title { get; set; }

        Guid DialogId { get; }
    }
}
