using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.ComponentModel {
	/// <summary>
	/// Base of the models and view models: raises PropertyChanged for the properties it is told of,
	/// and SetProperty stores a new value and raises it only when the value really changed.
	/// </summary>
	public abstract class PropertyChangedNotifierObject : INotifyPropertyChanged {

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		// WorkflowItemModel overrides this one to raise the event on the UI dispatcher.
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
			this.PropertyChanged?.Invoke(this, e);
		}

		protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null) {
			if (EqualityComparer<T>.Default.Equals(field, value)) {
				return false;
			}
			field = value;
			this.OnPropertyChanged(propertyName);
			return true;
		}
	}
}
