using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Vallalia.Workflow;
using Vallalia.ComponentModel;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// The model of the workflow window that the documents (WorkflowItemModel) and the pickers hang on.
    /// Only what the callers in this part use: the busy state, the window that owns dialogs, the clients and the messages.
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

        /// <summary>
        /// The messages the window lists for the user.
        /// </summary>
        public ObservableCollection<SystemMessage> SystemMessages { get; } = new ObservableCollection<SystemMessage>();

        /// <summary>
        /// Lists a message once: one whose id is already listed is not added again. Callers on other
        /// threads are passed to the window's thread.
        /// </summary>
        public void AddSystemMessage(Guid guid, string title, string remedy, string message, string helptopic, bool displayHideCheckbox)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => AddSystemMessage(guid, title, remedy, message, helptopic, displayHideCheckbox)));
                return;
            }
            if (SystemMessages.Any(m => m.Guid == guid))
                return;
            SystemMessages.Add(new SystemMessage(guid, title, remedy, message, helptopic, displayHideCheckbox));
        }
    }
}
