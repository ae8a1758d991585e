/*
 * Base for window view models with a title, a close command and a close-button label, all excluded
 * from dirty tracking; closing goes through the inherited dialog service, if any.
 */
using System;
using System.Windows;
using Vallalia.Core.UI.Attributes;
using Vallalia.Core.UI.Commands;

namespace Vallalia.Core.UI.ViewModels
{
    [Serializable]
    public abstract class WindowViewModel : ViewModel, IWindowViewModel
    {
        protected WindowViewModel(IViewModel parent) : base(parent) {
            this.CloseCommand = new DelegateCommand(this.Close);
        }
        
        private string _title;
        
        [IsDirtyIgnored]
        public string Title
        {
            get => this._title;
            set => this.SetProperty(ref this._title, value);
        }

        [IsDirtyIgnored]
        public IDelegateCommand CloseCommand { get; protected set; }


        [IsDirtyIgnored]
        public string CloseButtonText { get; protected set; } = "Schließen";

        protected virtual void Close() {
            this.DialogService?.CloseDialog(this.DialogId);
        }

        protected virtual void CloseWithSaveRequest() {
            // Unlike Close, passes true to CloseDialog; without a dialog service both do nothing.
            this.DialogService?.CloseDialog(this.DialogId, true);
        }
    }
}
