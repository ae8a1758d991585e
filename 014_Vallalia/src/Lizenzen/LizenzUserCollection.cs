/*
 * Keeps the license users of one customer and computes the monthly online-license amount from
 * them. Calculate walks each user whose period overlaps the month and prices every active feature
 * per mandant, using the customer's custom price when one exists and the feature's own price
 * otherwise. As a side effect it writes each user's CurrentMonthCost or NextMonthCost. Without the
 * customer's automatic amount, user costs become zero and the result is the customer's flat
 * charge. SetLizenzen attaches license records to users already in the collection, so users must
 * be added before it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
	[Serializable]
	[DataContract(IsReference=true)]
	public class LizenzUserCollection : IEnumerable<LizenzUser>
	{
		[DataMember] private readonly Kunde kunde;
		[DataMember] private readonly List<LizenzUser> users;

		public LizenzUserCollection(Kunde kunde)
		{
			// Calculate and EnsureUser both read the customer, so null is rejected here.
			this.kunde = kunde ?? throw new ArgumentNullException("kunde");
			this.users = new List<LizenzUser>();
		}

		#region IEnumerable Members

		public Kunde Kunde
		{
			get { return kunde; }
		}

		public decimal Calculate(bool nextMonth)
		{
			// Moves to the first of the month at midnight; with nextMonth, a call on the 17th of
			// March starts on 1 April.
			var monatBeginn = DateTime.Today;
			monatBeginn = new DateTime(monatBeginn.Year, monatBeginn.Month, 1);
			if (nextMonth)
			{
				monatBeginn = monatBeginn.AddMonths(1);
			}
			return this.Calculate(monatBeginn, nextMonth, out _);
		}

		internal decimal Calculate(DateTime monatBeginn, out Dictionary<int, FeatureStat> featureStat)
		{
			return this.Calculate(monatBeginn, false, out featureStat);
		}

		private decimal Calculate(DateTime monatBeginn, bool nextMonth, out Dictionary<int, FeatureStat> featureStat)
		{
			var sum = 0m;
			// Last day of the month, e.g. 1 April gives 30 April; users starting after it or
			// ending before monatBeginn do not overlap.
			var monatEnde = monatBeginn.AddMonths(1).AddDays(-1);
			featureStat = new Dictionary<int, FeatureStat>();
			foreach (var user in this.users)
			{
				// Resetting the cost of non-overlapping users keeps no value from an earlier
				// calculation.
				if (user.BeginntAm > monatEnde || user.EndetAm < monatBeginn)
				{
					if (nextMonth)
					{
						user.NextMonthCost = 0m;
					}
					else
					{
						user.CurrentMonthCost = 0m;
					}
					continue;
				}

				var cost = 0m;
				if (this.kunde.AutoOnlineBetrag)
				{
					foreach (var kvp in user.GetActiveFeatureDict(monatBeginn, monatEnde))
					{
						// Statistics are shared across all users, so each entry totals one feature
						// for the whole customer and month.
						if (!featureStat.TryGetValue(kvp.Key.Id, out var stat))
						{
							stat = new FeatureStat(this.Kunde.Kennung, this.Kunde.Kundennummer, monatBeginn.Year, monatBeginn.Month, kvp.Key.Id);
							featureStat.Add(stat.FeatureId, stat);
						}
						
						// Lets GetPrice charge the first license of a feature within one user
						// differently from later ones; it turns false even after a demo mandant,
						// so a paid license that follows a demo is priced as not first.
						var first = true;
						// A customer-specific price wins; null falls back to the feature's own
						// GetPrice.
						var featurePrice = this.kunde.OnlinePreise.GetCustomPrice(kvp.Key.Id);
						foreach (var l in kvp.Value)
						{
							// Demo mandants are neither counted nor charged.
							if (!l.Mandant.IsDemo)
							{
								stat.Count++;
								var price = featurePrice == null ? kvp.Key.GetPrice(l.Mandant.Category, first) : featurePrice.GetPrice(l.Mandant.Category, first);
								stat.Betrag += price;
								cost += price;
							}
							first = false;
						}
					}
				}
				sum += cost;

				if (nextMonth)
				{
					user.NextMonthCost = cost;
				}
				else
				{
					user.CurrentMonthCost = cost;
				}
			}
			if (this.kunde.AutoOnlineBetrag)
			{
				return sum;
			}
			else
			{
				var p = this.kunde.OnlinePauschale;
				if (p == null)
				{
					throw new InvalidOperationException("Die Pauschale für die Online-Lizenzen wurde nicht festgelegt.");
				}

				// In this branch the loop added no statistics, so this single entry under key -1,
				// with Count -1, carries the flat amount.
				featureStat.Add(-1, new FeatureStat(this.Kunde.Kennung, this.Kunde.Kundennummer, monatBeginn.Year, monatBeginn.Month, -1) { Count = -1, Betrag = p.Betrag1 });
				
				return p.Betrag1;
			}
		}

		public IEnumerator<LizenzUser> GetEnumerator()
		{
			return this.users.GetEnumerator();
		}

		public int Count
		{
			get
			{
				return this.users.Count;
			}
		}

		public LizenzUser this[int index]
		{
			get
			{
				return this.users[index];
			}
		}

		public void AddRange(IEnumerable<LizenzUser> items)
		{
			this.users.AddRange(items);
		}

		public void Add(LizenzUser user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			this.users.Add(user);
		}

		public void Clear()
		{
			this.users.Clear();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		internal LizenzUser EnsureUser(Guid firmaId, long remoteId)
		{
			// The pair FirmaId and RemoteId identifies a user; repeated calls with the same pair
			// return the same instance.
			var lic = this.users.Find(x => x.FirmaId == firmaId && x.RemoteId == remoteId);
			if (lic == null)
			{
				lic = new LizenzUser(kunde) { FirmaId = firmaId, RemoteId = remoteId };
				users.Add(lic);
			}
			return lic;
		}

		internal void RemoveUnused()
		{
			// Drops every user that holds no license.
			this.users.RemoveAll(x => x.Lizenzen.Count == 0);
		}

		public LizenzUser Find(Guid firmaId, long remoteId)
		{
			return this.users.Find(x => x.FirmaId == firmaId && x.RemoteId == remoteId);
		}

		public void SetLizenzen(Dictionary<int, WebFeature> features, IEnumerable<LizenzMandant> mandanten, IEnumerable<UserLizenz> lizenzen)
		{
			if (features == null)
			{
				throw new ArgumentNullException(nameof(features));
			}
			if (mandanten == null)
			{
				throw new ArgumentNullException(nameof(mandanten));
			}
			if (lizenzen == null)
			{
				throw new ArgumentNullException(nameof(lizenzen));
			}

			// Add throws on a duplicate mandant Id, and the indexers below throw
			// KeyNotFoundException for an unknown mandant or feature.
			var mandantenDict = new Dictionary<int, LizenzMandant>();
			foreach (var m in mandanten)
			{
				mandantenDict.Add(m.Id, m);
			}
		
			foreach (var item in lizenzen)
			{
				// An unknown user stops the loop with ArgumentException; licenses processed before
				// it stay attached.
				var user = this.users.Find(x => x.Id == item.UserId);
				item.User = user ?? throw new ArgumentException("Lizenz für unbekannten Benutzer angegeben.");
				item.Mandant = mandantenDict[item.MandantId];
				item.Feature = features[item.FeatureId];
				user.AddLizenz(item);
			}
		}

		internal bool EndLicenses(LizenzMandant mandant)
		{
			var changed = false;
			foreach (var user in this.users)
			{
				// There is no early exit, so every user ends its licenses for the mandant; true
				// when at least one changed.
				if (user.EndLicenses(mandant))
				{
					changed = true;
				}
			}
			return changed;
		}

		internal Dictionary<int, WebFeature> GetActiveFeatures()
		{
			var dict = new Dictionary<int, WebFeature>();
			var today = DateTime.Today;
			foreach (var user in this.users)
			{
				foreach (var lic in user.Lizenzen)
				{
					// The first non-expired license seen for a feature decides the WebFeature
					// stored for it.
					if (dict.ContainsKey(lic.FeatureId)) continue;
					if (lic.EndetAm < today) continue;
					dict.Add(lic.FeatureId, lic.Feature);
				}
			}
			return dict;
		}

		/// <summary>
		/// Stops at the first user with a license for the mandant.
		/// </summary>
		public bool ContainsLizenzForMandant(LizenzMandant mandant)
		{
			foreach (var user in this.users)
			{
				if (user.HasLizenzForMandant(mandant))
				{
					return true;
				}
			}
			return false;
		}
	}
}
