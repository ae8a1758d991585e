/*
 * Tracks the chain of periods that follow the period an IAB was formed in, and answers which of
 * them is the first, the n-th or the last one. Assigning GebildetInZeitraum fills the shared
 * period collection with the mandant's periods, the forming period itself and, after a full final
 * year, generated yearly periods. Every later lookup walks that collection by taking the period
 * that contains the day after the current one ends. The allowed number of following periods
 * depends on the calendar year in which the forming period ends. GebildetInZeitraum must be set
 * before calling the methods that read its end date directly.
 */
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Xml.Serialization;

namespace Vallalia.Anlag.Lib
{
	[Serializable]
	public class AfaAfaIab : AfaIab
	{
		#region private fields

		/// <summary>
		/// Filled by SetZeitraumCollection and searched by every period lookup in this class.
		/// </summary>
		private readonly AfaZeitraumCollection colZeitraum;
		private readonly AfaMandant mandant;

		private AfaZeitraum gebildetInZeitraum;
		private AfaZeitraum rgmInZeitraum;

		#endregion private fields

		#region contructors

		public AfaAfaIab(AfaMandant mandant)
		{
			colZeitraum = new AfaZeitraumCollection();
			this.mandant = mandant;
		}

		#endregion constructors

		#region public properties

		/// <summary>
		/// True when the forming period ends within either of the two calendar years tested here,
		/// the same years that raise the limits in GetMaxFolgezeitraeume; false when no forming
		/// period is set.
		/// </summary>
		public bool IsInCoronaBegunstigungsZeitraum()
		{
			if (GebildetInZeitraum == null) return false;

			if ((GebildetInZeitraum.Ende >= new DateTime(2017, 1, 1) && GebildetInZeitraum.Ende <= new DateTime(2017, 12, 31))
				|| (GebildetInZeitraum.Ende >= new DateTime(2018, 1, 1) && GebildetInZeitraum.Ende <= new DateTime(2018, 12, 31)))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns 5 or 4 for a forming period ending in the first or second tested year and 3
		/// otherwise, so GetFolgeZeitraum(GetMaxFolgezeitraeume()) lands on the fifth, fourth or
		/// third following period; returns 0 without a forming period.
		/// </summary>
		public int GetMaxFolgezeitraeume()
		{
			if (GebildetInZeitraum == null) return 0;

			if (GebildetInZeitraum.Ende >= new DateTime(2017, 1, 1) && GebildetInZeitraum.Ende <= new DateTime(2017, 12, 31))
			{
				return 5;
			}
			if (GebildetInZeitraum.Ende >= new DateTime(2018, 1, 1) && GebildetInZeitraum.Ende <= new DateTime(2018, 12, 31))
			{
				return 4;
			}

			return 3;
		}

		/// <summary>
		/// Yields the same values as GetMaxFolgezeitraeume; the Aufstockung methods add 1 or 2 to
		/// it.
		/// </summary>
		public int GetMaxFolgezeitraeumeAufstockung()
		{
			if (GebildetInZeitraum == null) return 0;

			if (GebildetInZeitraum.Ende >= new DateTime(2017, 1, 1) && GebildetInZeitraum.Ende <= new DateTime(2017, 12, 31))
			{
				return 5;
			}
			if (GebildetInZeitraum.Ende >= new DateTime(2018, 1, 1) && GebildetInZeitraum.Ende <= new DateTime(2018, 12, 31))
			{
				return 4;
			}

			return 3;
		}

		public AfaZeitraum GebildetInZeitraum
		{
			get
			{
				return gebildetInZeitraum;
			}
			set
			{
				gebildetInZeitraum = value;

				// Assigning null only clears the field and leaves the stored number and
				// Wirtschaftsjahr unchanged, unlike RgmZeitraum.
				if (value != null)
				{
					GebildetInVbZeitraumNummer = (int)value.Nummer;
					if (value.BasisWirtschaftsjahr != null)
					{
						GebildetInWirtschaftsjahr = value.BasisWirtschaftsjahr;
					}
					else
					{
						GebildetInWirtschaftsjahr = null;
					}

					// Rebuilds the lookup chain; colZeitraum is not cleared first, so the periods
					// are passed to Add again on every non-null assignment.
					SetZeitraumCollection();
				}
			}
		}

		public Int32 Basisbeguengstigungsjahre
		{
			get;
			private set;
		}

		public AfaZeitraum RgmZeitraum
		{
			get
			{
				return rgmInZeitraum;
			}
			set
			{
				rgmInZeitraum = value;
				if (value != null)
				{
					RgmInVbZeitraumNummer = (int)value.Nummer;
					if (value.BasisWirtschaftsjahr != null)
					{
						RgmInWirtschaftsjahr = value.BasisWirtschaftsjahr;
					}
					else
					{
						RgmInWirtschaftsjahr = null;
					}
				}
				else
				{
					// Clearing the RgmZeitraum also resets its number to 0 and its Wirtschaftsjahr
					// to null.
					RgmInVbZeitraumNummer = 0;
					RgmInWirtschaftsjahr = null;
				}
			}
		}

		public AfaZeitraumCollection IabZeitraumCollection
		{
			get { return colZeitraum; }
		}

		#endregion public properties

		#region public methods

		/// <summary>
		/// True when the end date of zr falls inside the last IAB period chosen by
		/// GetLetztenIabZeitraum for the given Aufstockung flags.
		/// </summary>
		public bool IsLetzerIabZeitaum(AfaZeitraum zr, bool hasAufstockung1, bool hasAufstockung2)
		{
			return (AfaZeitraum.IsDatuminZeitraum(GetLetztenIabZeitraum(hasAufstockung1, hasAufstockung2), zr.Ende));
		}

		/// <summary>
		/// True only when the last IAB period ends before zr begins; false when zr begins inside it
		/// or when no last period is found in the chain.
		/// </summary>
		public bool IstLetztesJahrIABAbgelaufen(AfaZeitraum zr, bool hasAufstockung1, bool hasAufstockung2)
		{
			AfaZeitraum zrLetztrIab = GetLetztenIabZeitraum(hasAufstockung1, hasAufstockung2);

			if (zrLetztrIab != null)
			{
				if (AfaZeitraum.IsDatuminZeitraum(zrLetztrIab, zr.Beginn))
				{
					return false;
				}
				return zrLetztrIab.Ende < zr.Beginn;
			}

			return false;
		}

		#endregion public methods

		#region private methods

		private void SetZeitraumCollection()
		{
			// alle lt. Mandantenzeiträume
			if (mandant != null)
			{
				foreach (AfaZeitraum zr in mandant.ZeitraumCollection)
				{
					colZeitraum.Add(zr);
				}
			}

			// The forming period is added after the mandant's periods so that GetAnzPlanjahreToAdd
			// can find it when counting periods from the forming period on.
			colZeitraum.Add(gebildetInZeitraum);

			// Jahre nach letztem Vorbereitungszeitraum
			AfaZeitraum letzterZr = colZeitraum.GetLetztenZeitraum();

			int monateWj = letzterZr.MonateImWirtschaftsjahr;

			// Planned years are generated only after a full twelve-month final period; after a
			// short final year the chain ends there.
			if (letzterZr.IsRumpfWirtschaftsgjahr || monateWj < 12)
			{
				return;
			}

			int anzAdd = GetAnzPlanjahreToAdd();

			if (anzAdd > 0)
			{
				// Each generated period copies the last period shifted by i whole years and has
				// number 0; e.g. with anzAdd 2, two periods are added, one and two years after the
				// last one.
				for (int i = 1; i <= anzAdd; i++)
				{
					colZeitraum.Add(
						new AfaZeitraum(0,
						letzterZr.Beginn.AddYears(i),
						letzterZr.Ende.AddYears(i)));
				}
			}
		}

		/// <summary>
		/// Counts the non-VB periods from the one matching the forming period's end onward, in
		/// collection order, and returns 6 minus that count; e.g. the forming period plus two later
		/// non-VB periods give 3 and thus 3 planned years, while more than six periods give a
		/// negative value that adds nothing.
		/// </summary>
		private Int32 GetAnzPlanjahreToAdd()
		{
			Int32 intAnzZeitraum = 0;

			bool found = false;
			foreach (AfaZeitraum zr in colZeitraum)
			{
				if (AfaZeitraum.IsSameZeitraum(colZeitraum, zr.Ende, gebildetInZeitraum.Ende))
				{
					found = true;
				}
				if (found && !zr.IsVbZeitaum)
				{
					intAnzZeitraum += 1;
				}
			}

			return 6 - intAnzZeitraum;
		}

		/// <summary>
		/// hasAufstockung2 takes precedence over hasAufstockung1 because it is checked last and
		/// overwrites the result; with neither flag set, the last period of the forming chain is
		/// returned.
		/// </summary>
		internal AfaZeitraum GetLetztenIabZeitraum(bool hasAufstockung1, bool hasAufstockung2)
		{
			AfaZeitraum sitelect = GetFolgeZeitraum(GetMaxFolgezeitraeume());

			if (hasAufstockung1)
			{
				sitelect = GetLetztenIabZeitraumAufstockung1();
			}
			if (hasAufstockung2)
			{
				sitelect = GetLetztenIabZeitraumAufstockung2();
			}

			return sitelect;
		}

		public AfaZeitraum GetLetztenIabZeitraumBildung()
		{
			return GetFolgeZeitraum(GetMaxFolgezeitraeume());
		}

		public AfaZeitraum GetLetztenIabZeitraumAufstockung1(bool hasAufstockung1, bool hasAufstockung2)
		{
			return GetLetztenIabZeitraumAufstockung1();
		}

		public AfaZeitraum GetLetztenIabZeitraumAufstockung2(bool hasAufstockung1, bool hasAufstockung2)
		{
			return GetLetztenIabZeitraumAufstockung2();
		}

		/// <summary>
		/// Up to the legal date limit, the Aufstockung ends with the forming chain; after it, the
		/// result is one period beyond the Aufstockung limit, e.g. the fourth following period when
		/// that limit is 3. GebildetInZeitraum must be set.
		/// </summary>
		public AfaZeitraum GetLetztenIabZeitraumAufstockung1()
		{
			DateTime datumsgrenze = GesetzlicheGrundlagen.IabDatumsgrenzeAufstockung;
			if (GebildetInZeitraum.Ende <= datumsgrenze)
			{
				return GetLetztenIabZeitraumBildung();
			}
			return GetFolgeZeitraum(
				GetMaxFolgezeitraeumeAufstockung() + 1);
		}

		/// <summary>
		/// Works like Aufstockung1 but goes two periods beyond the limit, e.g. the fifth following
		/// period when the limit is 3.
		/// </summary>
		public AfaZeitraum GetLetztenIabZeitraumAufstockung2()
		{
			DateTime datumsgrenze = GesetzlicheGrundlagen.IabDatumsgrenzeAufstockung;
			if (GebildetInZeitraum.Ende <= datumsgrenze)
			{
				return GetLetztenIabZeitraumBildung();
			}
			return GetFolgeZeitraum(
				GetMaxFolgezeitraeumeAufstockung() + 2);
		}

		/// <summary>
		/// The first following period is the one in the collection that contains the day after the
		/// forming period ends; the forming period must be set.
		/// </summary>
		public AfaZeitraum GetErstenIabZeitraum()
		{
			DateTime dt = gebildetInZeitraum.Ende.AddDays(1);
			return colZeitraum.GetZeitraumByDate(dt);
		}

		/// <summary>
		/// Steps i times from the forming period to the period containing the day after the current
		/// end. An i of 0 returns the forming period itself, and a gap in the collection yields
		/// null, which then stays null.
		/// </summary>
		public AfaZeitraum GetFolgeZeitraum(Int32 i)
		{
			if (GebildetInZeitraum == null) return null;

			AfaZeitraum zr = gebildetInZeitraum;
			DateTime dt = zr.Ende;

			for (int j = 0; j < i; j++)
			{
				if (zr == null) break;
				dt = zr.Ende;
				dt = dt.AddDays(1);
				zr = colZeitraum.GetZeitraumByDate(dt);
			}

			return zr;
		}

		/// <summary>
		/// Returns the 1-based position of the following period that contains dt, checking
		/// positions 1 up to GetMaxFolgezeitraeume, or 0 when dt lies in none of them; each check
		/// walks the chain from the start again.
		/// </summary>
		public Int32 GetFolgeJahr(DateTime dt)
		{
			for (int X = 1; X <= GetMaxFolgezeitraeume(); X++)
			{
				if (AfaZeitraum.IsDatuminZeitraum(GetFolgeZeitraum(X), dt)) return X;
			}
			return 0;
		}

		#endregion private methods
	}
}
