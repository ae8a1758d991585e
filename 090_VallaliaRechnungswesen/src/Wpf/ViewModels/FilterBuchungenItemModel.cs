/*
 * Holds one filter entry with display text, visibility, a current value and a default value, and
 * raises PropertyChanged for each real change. IsValueChanged is computed from the two values, so
 * setters of either value also announce it. The non-generic interface lets callers copy and read
 * entries without knowing TValue.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
	public sealed class FilterBuchungenItemModel<TValue> : IFilterBuchungenItemModel, INotifyPropertyChanged
	{
		private bool visible;
		private string text;
		private string tooltip;
		private TValue filterValue;
		private TValue defaultValue;

		/// <summary>
		/// Fields are written directly, so construction raises no events, and the filter starts
		/// equal to its default.
		/// </summary>
		internal FilterBuchungenItemModel(string identifier, bool visible, string text, string tooltip, TValue defaultValue)
		{
			this.Identifier = identifier;
			this.visible = visible;
			this.text = text;
			this.tooltip = tooltip;
			this.filterValue = this.defaultValue = defaultValue;
		}

		public string Identifier { get; }
		public bool Visible { get { return this.visible; } set { if (this.visible != value) { this.visible = value; this.OnPropertyChanged(nameof(this.Visible)); } } }
		public string Text { get { return this.text; } set { if (this.text != value) { this.text = value; this.OnPropertyChanged(nameof(this.Text)); } } }
		public string Tooltip { get { return this.tooltip; } set { if (this.tooltip != value) { this.tooltip = value; this.OnPropertyChanged(nameof(this.Tooltip)); } } }
		/// <summary>
		/// object.Equals handles null and boxed value types. Example: setting 5 when the value is
		/// already 5 raises no event.
		/// </summary>
		public TValue FilterValue { get { return this.filterValue; } set { if (!object.Equals(this.filterValue, value)) { this.filterValue = value; this.OnPropertyChanged(nameof(this.FilterValue)); this.OnPropertyChanged(nameof(this.IsValueChanged)); } } }
		object IFilterBuchungenItemModel.FilterValue { get { return this.FilterValue; } }
		public TValue DefaultValue { get { return this.defaultValue; } set { if (!object.Equals(this.defaultValue, value)) { this.defaultValue = value; this.OnPropertyChanged(nameof(this.DefaultValue)); this.OnPropertyChanged(nameof(this.IsValueChanged)); } } }
		public bool IsValueChanged { get { return !object.Equals(this.FilterValue, this.DefaultValue); } }

		public void AssignFrom(FilterBuchungenItemModel<TValue> item)
		{
			if (item == null) { throw new ArgumentNullException(nameof(item)); }
			this.Visible = item.Visible;
			this.Text = item.Text;
			this.Tooltip = item.Tooltip;
			// FilterValue is copied before DefaultValue, so IsValueChanged may be raised once for
			// each of the two assignments.
			this.FilterValue = item.FilterValue;
			this.DefaultValue = item.DefaultValue;
		}

		/// <summary>
		/// The as cast yields null for an item of a different TValue, which then leads to
		/// ArgumentNullException.
		/// </summary>
		void IFilterBuchungenItemModel.AssignFrom(IFilterBuchungenItemModel item) { this.AssignFrom(item as FilterBuchungenItemModel<TValue>); }

		/// <summary>
		/// Raises no event when the value already equals the default.
		/// </summary>
		public void Reset() { this.FilterValue = this.DefaultValue; }

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName) { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
	}
}
