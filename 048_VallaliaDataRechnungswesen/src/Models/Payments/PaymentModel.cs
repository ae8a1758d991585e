using Vallalia.BusinessObjects;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Data.Rechnungswesen.Models.Payments
{
	/// <summary>
	/// Die Modellklasse für die Persistierung einer Zahlung
	/// </summary>
	[Serializable]
	public sealed class SavePaymentModel : ISepaPaymentPersistModel
	{
		/// <summary>
		/// Settings der Buchungsmaske
		/// </summary>
		public BuchungMaskeSettings Settings { get; set; }

		/// <summary>
		/// Die Buchungen des Zahlungsvorgangs
		/// </summary>
		public IList<BuchungBilanz> Buchungen { get; set; }

		/// <summary>
		/// Eine Liste der OP-Satzinstanz bei Einzel-OP's für die Persistierung
		/// </summary>
		public List<OposBuchung> OposBuchungen { get; set; }

		/// <summary> 
		/// Eine Liste der Clearingbuchungen bei Sammel-OP's für die Persistierung 
		/// </summary> 
		public IList<ClearingBuchung> ClearingBuchungen { get; set; }

		/// <summary>
		/// Ein Mandat das anhand der Zahlung angepasst wird
		/// </summary>
		public List<SepaMandat> SepaMandats { get; set; }
	}

	/// <summary>
	/// Modellklasse für Zahlungsskonto
	/// </summary>
	[Serializable]
	public class PaymentDiscounts
	{
		/// <summary>
		/// Key is the number of days, value the percentage; each day count holds at most one rate.
		/// </summary>
		private readonly Dictionary<int, decimal> _dicDiscounts = new Dictionary<int, decimal>();

		/// <summary>
		/// Ein Skontosatz wird hinzugefügt
		/// </summary>
		/// <param name="days">Tage die Skonto gelten soll</param>
		/// <param name="discountPercentage">Prozentualer Skontowert</param>
		public void Add(int days, decimal discountPercentage)
		{
			if (days <= 0)
				return;

			if (discountPercentage <= decimal.Zero)
				return;

			// On a duplicate day count the higher percentage wins, e.g. adding 14 days at 2 and
			// then at 3 keeps 3.
			if (_dicDiscounts.ContainsKey(days))
			{
				// Non-positive days or percentages are dropped silently by the checks above, so
				// the dictionary only ever holds positive values.
				_dicDiscounts[days] = Math.Max(discountPercentage, _dicDiscounts[days]);
			}
			else
			{
				_dicDiscounts.Add(days, discountPercentage);
			}
		}

		/// <summary>
		/// Ermittelt den Skontowert für eine Anzahl Tage
		/// </summary>
		/// <param name="days">Tage</param>
		/// <returns>Der zulässige Skontosatz für die angegebenen Tage. Wenn die Tage unzulässig sind wird 0 zurückgegeben</returns>
		public decimal GetDiscountPercentage(int days)
		{
			if (_dicDiscounts.Count == 0)
				return decimal.Zero;

			// Picks the tier with the smallest day count that is still at least the given days,
			// e.g. tiers 10→3 and 30→2 with 12 days give 2; beyond the last tier FirstOrDefault
			// gives 0.
			return _dicDiscounts
				.Where(x => x.Key >= days)
				.OrderBy(x => x.Key)
				.Select(x => x.Value)
				.FirstOrDefault();
		}

		/// <summary>
		/// Ermittelt den größten Skontosatz in Tagen für die aktuelle Anzahl der Tage
		/// </summary>
		/// <param name="days">Tage</param>
		/// <returns>Der höchste Skontosatz in Tagen für die angegebenen Tage. Wenn keine Daten vorliegen wird 0 zurückgegeben.</returns>
		public int GetMaxDiscountDays(int days)
		{
			if (_dicDiscounts.Count == 0)
				return 0;

			// Same tier choice as GetDiscountPercentage but returns the day count, e.g. 12 days
			// with tiers 10 and 30 gives 30; beyond the last tier it gives 0.
			return _dicDiscounts
				.Where(x => x.Key >= days)
				.OrderBy(x => x.Key)
				.Select(x => x.Key)
				.FirstOrDefault();
		}
	}
}
