/*
 * A selectable entry with old and new display strings, which raises PropertyChanged for Selected,
 * the two complete displays and HasDifferentValues. Subclasses fill the displays and implement
 * RemoveFromDisconnectedProperty and AssignPropertyValue. HasDifferentValues is computed lazily
 * through CheckHasDifferentValues and discarded whenever a complete display changes.
 */
using Vallalia.Rechnungswesen;
using System;
using System.ComponentModel;

namespace DrariRia.Update.Abgleich.Objects
{
	[System.Serializable]
	internal abstract class PropertyGliederungBase : System.ComponentModel.INotifyPropertyChanged
	{
		#region fields
		private readonly PackageGliederung packageGliederung;
		private bool selected;
		private bool selectedDisabled;
		private string bezeichnung;
		private string valueOldSimpleDisplay;
		private string valueNewSimpleDisplay;
		private string valueOldCompleteDisplay;
		private string valueNewCompleteDisplay;
		/// <summary>
		/// Null means not yet computed or invalidated.
		/// </summary>
		private bool? hasDifferentValues;
		#endregion

		#region Constructor
		protected PropertyGliederungBase(PackageGliederung packageGliederung)
		{
			if (packageGliederung == null)
			{
				throw new ArgumentNullException(nameof(packageGliederung));
			}
			this.packageGliederung = packageGliederung;
		}
		#endregion

		#region members
		public PackageGliederung PackageGliederung
		{
			get { return this.packageGliederung; }
		}

		internal abstract Enum PropertyEnum { get; }

		public abstract void RemoveFromDisconnectedProperty();

		public abstract bool AssignPropertyValue();

		public virtual bool Selected
		{
			// A disabled entry reads as unselected while the stored flag is kept; the event fires
			// only when the stored flag changes, not when SelectedDisabled does.
			get { return selected && !SelectedDisabled; }
			set
			{
				if (this.selected != value)
				{
					this.selected = value;
					OnPropertyChanged("Selected");
				}
			}
		}

		public bool SelectedDisabled
		{
			get { return this.selectedDisabled; }
			// No change event is raised here, so bound views do not learn that Selected now reads
			// differently.
			internal set { this.selectedDisabled = value; }
		}

		public string Bezeichnung
		{
			get { return bezeichnung; }
			protected set { bezeichnung = value; }
		}

		/// <summary>
		/// The simple displays raise no event and do not invalidate HasDifferentValues.
		/// </summary>
		public string ValueOldSimpleDisplay
		{
			get { return valueOldSimpleDisplay; }
			protected set { valueOldSimpleDisplay = value; }
		}

		public string ValueNewSimpleDisplay
		{
			get { return valueNewSimpleDisplay; }
			protected set { valueNewSimpleDisplay = value; }
		}

		public string ValueOldCompleteDisplay
		{
			get { return valueOldCompleteDisplay; }
			protected set
			{
				if (this.valueOldCompleteDisplay != value)
				{
					this.valueOldCompleteDisplay = value;
					this.ResetHasDifferentValues();
					OnPropertyChanged("ValueOldCompleteDisplay");
				}
			}
		}

		public string ValueNewCompleteDisplay
		{
			get { return valueNewCompleteDisplay; }
			protected set
			{
				if (this.valueNewCompleteDisplay != value)
				{
					this.valueNewCompleteDisplay = value;
					this.ResetHasDifferentValues();
					OnPropertyChanged("ValueNewCompleteDisplay");
				}
			}
		}

		public bool HasDifferentValues
		{
			get
			{
				if (!this.hasDifferentValues.HasValue)
				{
					this.hasDifferentValues = CheckHasDifferentValues();
				}
				return this.hasDifferentValues.Value;
			}
		}

		/// <summary>
		/// Notifies only if a cached value was actually discarded, so setting displays before the
		/// first read raises no HasDifferentValues event.
		/// </summary>
		protected void ResetHasDifferentValues()
		{
			if (this.hasDifferentValues.HasValue)
			{
				this.hasDifferentValues = null;
				OnPropertyChanged("HasDifferentValues");
			}
		}

		/// <summary>
		/// Plain string comparison of the complete displays; two nulls count as equal.
		/// </summary>
		protected virtual bool CheckHasDifferentValues()
		{
			return this.ValueNewCompleteDisplay != this.ValueOldCompleteDisplay;
		}
		#endregion

		#region INotifyPropertyChanged Member

		/// <summary>
		/// Keeps subscribers out of the serialized data of this Serializable class.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
