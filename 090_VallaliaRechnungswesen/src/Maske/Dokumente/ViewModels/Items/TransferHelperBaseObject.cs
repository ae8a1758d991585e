/*
 * Wraps one value of type T; storing a value that object.Equals deems different sets Changed and
 * raises PropertyChanged for Wert, and ToString shows the value or falls back to the base text
 * when the value is null.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
	internal class TransferHelperBaseObject<T> : BaseObject
	{
		private T wert;

		public T Wert
		{
			get => this.wert;
			set
			{
				// An equal value, including null over null, changes nothing, and no code here sets
				// Changed back to false.
				if (!object.Equals(this.wert, value))
				{
					this.wert = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Wert)));
				}
			}
		}

		public override string ToString()
		{
			if (this.Wert == null)
				return base.ToString();
			else
				return this.Wert.ToString();
		}
	}
}
