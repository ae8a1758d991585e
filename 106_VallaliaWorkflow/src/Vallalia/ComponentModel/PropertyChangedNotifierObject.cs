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
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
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
