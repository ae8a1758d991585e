/*
 * Holds one share of an amount for an account, given as an absolute value, a percentage and a plan
 * value. Only changes to the absolute and percentage values are reported through PropertyChanged.
 */
using System;
using Vallalia.Framework.General;
using System.ComponentModel;

namespace Vallalia.Fibu.OPOS
{
	/// <summary>
	/// The event's backing field is marked NonSerialized, so subscribers are not serialized along
	/// with the values.
	/// </summary>
	[Serializable]
	public class OPOSSachkontenAnteil : INotifyPropertyChanged
	{
		#region member 

		private decimal wertAbsolut = 0;
		private decimal wertProzent = 0;
		decimal planSollWert = 0;
		private ulong kontoNummer = 0;
		
		#endregion

		public OPOSSachkontenAnteil()
		{ }

		public decimal WertAbsolut
		{
			get { return this.wertAbsolut; }
			set
			{
				// Raises PropertyChanged only on a real change, so assigning the same amount again
				// stays silent.
				if (wertAbsolut != value)
				{
					wertAbsolut = value;
					OnPropertyChanged(new PropertyChangedEventArgs("WertAbsolut"));
				}
			}
		}

		public decimal WertProzent
		{
			get { return this.wertProzent; }
			set
			{
				if (wertProzent != value)
				{
					wertProzent = value;
					OnPropertyChanged(new PropertyChangedEventArgs("WertProzent"));
				}
			}
		}

		public ulong KontoNummer
		{
			get { return this.kontoNummer; }
			// Unlike the two value properties, KontoNummer and PlanSollWert change without raising
			// PropertyChanged.
			set { this.kontoNummer = value; }
		}

		public decimal PlanSollWert
		{
			get { return this.planSollWert; }
			set { this.planSollWert = value; }
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Represents the method that will handle the PropertyChanged event.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// fire the PropertyChanged event after a property value is changed
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Without subscribers the event is null and nothing is raised.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		#endregion
	}
}
