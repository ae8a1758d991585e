/*
 * A WPF user control that holds a booking filter model and re-raises the model's property change
 * notifications as its own. It also makes itself the data context of its grid, so the grid binds
 * against the control and its model.
 */
using Vallalia.Rechnungswesen.Wpf.ViewModels;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.Wpf.Controls
{
	public partial class FilterBuchungenControl : UserControl, INotifyPropertyChanged

	{

		/// <summary>
		/// Binds two-way by default, so a binding without an explicit mode also writes back to its
		/// source.
		/// </summary>
		public static readonly DependencyProperty ItemTextRightProperty =
			DependencyProperty.Register(nameof(ItemTextRight), typeof(bool), typeof(FilterBuchungenControl), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public bool ItemTextRight
		{
			get => (bool)GetValue(ItemTextRightProperty);
			set => SetValue(ItemTextRightProperty, value);
		}

		public static readonly DependencyProperty FilterProperty = DependencyProperty.Register(nameof(Filter), typeof(FilterBuchungenModel), typeof(FilterBuchungenControl), new FrameworkPropertyMetadata());
		
		public FilterBuchungenModel Filter
		{
			get => GetValue(FilterProperty) as FilterBuchungenModel;
			set
			{
				if (value is null)
					throw new ArgumentNullException(nameof(Filter));

				// Detaches from the previous model before the swap, so the old model stops raising
				// notifications through this control.
				var model = Filter;
				if (model == value)
					return;

				if (model != null)
					model.PropertyChanged -= Filter_PropertyChanged;

				model = value;
				SetValue(FilterProperty, model);

				if (model != null)
					model.PropertyChanged += Filter_PropertyChanged;
			}
		}

		/// <summary>
		/// Passes the model's property name through unchanged, so listeners on the control receive
		/// the model's names.
		/// </summary>
		private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e) => OnPropertyChanged(e.PropertyName);

		public FilterBuchungenControl()
		{
			// Assigned before InitializeComponent, so the grid's bindings find a model once they
			// are created.
			Filter = new FilterBuchungenModel();

			InitializeComponent();
			filterGrid.DataContext = this;
		}


		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
