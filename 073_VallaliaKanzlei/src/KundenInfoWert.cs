using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>Repräsentiert einen einzelnen Kundeninfo-Wert einer Adresse.</summary>
	[Serializable]
	public class KundenInfoWert : INotifyPropertyChanged
	{
		private object value;
		private string adresscode;
		private KundenInfoType typ;

		/// <summary>
		/// Subscribers are not serialized, so a deserialized instance starts with no listeners.
		/// </summary>
		[NonSerialized]
		private PropertyChangedEventHandler propertyChanged;

		/// <summary>Initialisiert eine neue Instanz der <see cref="KundenInfoWert"/>-Klasse.</summary>
		public KundenInfoWert()
		{

		}

		/// <summary>Ruft den gespeicherten Wert ab.</summary>
		public object Value
		{
			get { return value; }
			set
			{
				// The != on object compares references. Equal strings held in different instances
				// therefore still count as a change and raise the event.
				if (this.value != value)
				{
					this.value = value;
					OnPropertyChanged(nameof(Value));
				}
			}
		}

		/// <summary>Ruft die Kundeninfo-Typbeschreibung der angezeigten Kundeninfo ab.</summary>
		/// <value>Eine <see cref="KundenInfoType"/>-Instanz der angezeigten Kundeninfo.</value>
		[ReadOnly(true)]
		public KundenInfoType KundeninfoTyp
		{
			get { return typ; }
			// Only this assembly can set the type and address code. Both are marked read-only for
			// property grids.
			internal set { typ = value; }
		}

		/// <summary>Ruft den Adresscode der Adresse ab, auf die sich diese Kundeninfo bezieht.</summary>
		[ReadOnly(true)]
		public string Adresscode
		{
			get { return adresscode; }
			internal set { adresscode = value; }
		}

		/// <summary>
		/// Tritt auf, wenn sich der Wert einer Eigenschaft ändert.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				propertyChanged += value;
			}
			remove
			{
				propertyChanged -= value;
			}
		}

		/// <summary>Löst das Ereignis <see cref="PropertyChanged"/> aus.</summary>
		/// <param name="e">Ein <see cref="PropertyChangedEventArgs"/>-Objekt, das die Ereignisdaten für das Ereignis enthält.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// The delegate is copied to a local first so that a concurrent unsubscribe cannot null
			// it between the check and the call.
			PropertyChangedEventHandler handler = propertyChanged;
			handler?.Invoke(this, e);
		}

		/// <summary>Löst das Ereignis <see cref="PropertyChanged"/> aus.</summary>
		/// <param name="propertyName">Ein <see cref="String"/> mit dem Namen der geänderten Eigenschaft.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
	}
}
