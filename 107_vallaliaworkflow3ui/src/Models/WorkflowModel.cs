using System.Collections.Generic;
using System.Windows;
using Vallalia.Workflow;
using Vallalia.ComponentModel;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// The model of the workflow window that the documents (WorkflowItemModel) and the pickers hang on.
    /// Only what the callers in this part use: the busy state, the window that owns dialogs and the clients.
    /// </summary>
    internal sealed class WorkflowModel : PropertyChangedNotifierObject
    {
        private bool _isBusy;

        /// <summary>
        /// Set while a document runs a long action (booking, reload, OCR); the window shows its busy state.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// The window that owns the dialogs the documents open.
        /// </summary>
        public Window ParentWindow { get; set; }

        /// <summary>
        /// The clients the user may work with; the client picker and its auto-complete list read them.
        /// </summary>
        public IList<MandantContainer> Mandanten { get; set; }
    }
}
