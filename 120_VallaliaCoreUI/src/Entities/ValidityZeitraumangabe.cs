using System;
using System.ComponentModel;
using Vallalia.Core.UI.Attributes;
using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Core.UI.Entities
{
	/// <summary>
	/// Basis ValidityObject, in dem alle Properties zur Steuerung einer Validation bzw. Gueltigkeit von Eigenschaften zur Verfügung stehen:
	/// Gueltig ab, gueltig bis, etc. pp.
	/// </summary>
	[Serializable]
	public abstract class ValidityZeitraumangabe : ValidationBindable, IValidityZeitraumangabe, IComparable
	{
		#region Felder

		private DateTime _gueltigAb;
		private DateTime _gueltigBis;
		private bool _geloescht;

		#endregion

		public long Id { get; set; }

		#region Konstruktoren

		/// <summary>
		/// MinValue and MaxValue mark an open start and open end, so an unset boundary can be
		/// detected.
		/// </summary>
		protected ValidityZeitraumangabe()
		{
			//Standard Werte setzen, dann kann man auch schauen ob sie noch gesetzt sind
			_gueltigAb = DateTime.MinValue;
			_gueltigBis = DateTime.MaxValue;
		}

		#endregion

		#region Öffentliche Eigenschaften

		public bool Geloescht
		{
			get => _geloescht;
			set => SetProperty(ref _geloescht, value);
		}

		[DisplayName("Gültig ab")]
		[DefaultValue(typeof(DateTime), "1/1/1")]
		public DateTime GueltigAb
		{
			get => _gueltigAb;
			set
			{
				if (value == _gueltigAb)
				{
					return;
				}

				// Times are dropped; 05.03. 14:30 becomes 05.03. 00:00.
				if (value > DateTime.MinValue)
				{
					//Nur das Datum
					value = value.Date;
				}
				else
				{
					value = DateTime.MinValue;
				}

				// SetProperty stores the normalized value and raises the notification when it
				// differs from the current field.
				SetProperty(ref _gueltigAb, value);

				//Nun verschiebe ich automatisch bei Bedarf das jeweils andere Datum
				if (GueltigBis < GueltigAb)
				{
					GueltigBis = GueltigAb;
				}

				IsDirty = true;
			}
		}

		[DisplayName("Gültig bis")]
		[DefaultValue(typeof(DateTime), "12/31/9999 23:59:59.9999999")]
		public DateTime GueltigBis
		{
			get => _gueltigBis;
			set
			{
				if (value == _gueltigBis)
				{
					return;
				}

				// MaxValue and anything unusual map to the open end; other values keep only the
				// date.
				if (value > DateTime.MinValue && value < DateTime.MaxValue)
				{
					//Nur das Datum
					value = value.Date;
				}
				else
				{
					value = DateTime.MaxValue;
				}

				SetProperty(ref _gueltigBis, value);

				//Nun verschiebe ich automatisch bei Bedarf das jeweils andere Datum
				if (GueltigAb > GueltigBis)
				{
					GueltigAb = GueltigBis;
				}

				IsDirty = true;
			}
		}

		#endregion

		#region Öffentliche Methoden

		/// <summary>
		/// True when the day of stichtag lies in the period and the entry is not deleted;
		/// default(DateTime) is rejected.
		/// </summary>
		public bool IsGueltig(DateTime stichtag)
		{
			if (stichtag == default(DateTime))
			{
				throw new ArgumentNullException(nameof(stichtag));
			}

			if (Geloescht)
			{
				return false;
			}

			DateTime theStichtag = stichtag.Date;

			// Both boundaries count as valid: a period 01.01.–31.01. is valid on 31.01.
			return theStichtag >= GueltigAb && theStichtag <= GueltigBis;
		}

		#endregion

		#region Implementation of IComparable
		/// <summary>
		/// Compares by ToString text; null sorts first.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			if (obj == null)
			{
				return -1;
			}

			return StringComparer.CurrentCultureIgnoreCase.Compare(this.ToString(), obj.ToString());
		}
		#endregion

	}
}
