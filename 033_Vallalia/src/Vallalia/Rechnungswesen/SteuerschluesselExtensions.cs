/*
 * Extension methods that decide whether a Steuerschluessel may be used on a given date with one or
 * more Kontenplan numbers, and that filter a list of keys by that test. The single-number
 * overloads reject a missing key, a default date and plan number 0, then wrap the number in an
 * array and delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vallalia.ComponentModel;
using Vallalia.Data;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	public static class SteuerschluesselExtensions
	{
		public static bool IsAllowedSts(this Steuerschluessel steuerschluessel, DateTime stichtag, long kontenplanNr)
		{
			if (steuerschluessel == null)
				throw new ArgumentNullException("steuerschluessel");
			if (stichtag == DateTime.MinValue)
				throw new ArgumentException("Keinen Stichtag angegeben.", "stichtag");
			if (kontenplanNr == 0)
				throw new ArgumentException("Keine Kontenplannummer angegeben.", "kontenplanNr");
			return IsAllowedSts(steuerschluessel, stichtag, new long[] { kontenplanNr });
		}

		public static bool IsAllowedSts(this Steuerschluessel steuerschluessel, DateTime stichtag, IEnumerable<long> kontenplanNrs)
		{
			if (steuerschluessel == null)
				throw new ArgumentNullException("steuerschluessel");
			if (stichtag == DateTime.MinValue)
				throw new ArgumentException("Keinen Stichtag angegeben.", "stichtag");
			if (kontenplanNrs == null)
				throw new ArgumentNullException("kontenplanNrs");
			if (!kontenplanNrs.Any())
				throw new ArgumentException("Keine Kontenplannummern angegeben.", "kontenplanNrs");

			// Plan numbers are tried in order, and the first one that qualifies returns true. A
			// plan with no data at the date is skipped, and false comes only when none qualifies.
			foreach (long kontenplanNr in kontenplanNrs)
			{
				ISteuerschluesseldaten tmp = steuerschluessel.FindDatenWithPlanNr(stichtag, kontenplanNr);
				if (tmp != null)
				{
					// The qualifying cases, in order, are: key number 99 with data in
					// Steuerbereiche.Steuersperre, plan-specific data, general data with no
					// allowed-plan list, or general data whose list holds this plan number.
					// Example: a list of {1, 3} accepts plan 3 but not plan 2.
					if (steuerschluessel.Nummer == 99 && tmp.Steuerbereich == Steuerbereiche.Steuersperre)
						return true;
					if (tmp is SteuerschluesseldatenPlan)
						return true;
					Steuerschluesseldaten stsDaten = tmp as Steuerschluesseldaten;
					if (stsDaten != null)
					{
						if (stsDaten.ErlaubteKontenplanNrsAllgEinstellung == null || stsDaten.ErlaubteKontenplanNrsAllgEinstellung.Length == 0)
							return true;
						if (stsDaten.ErlaubteKontenplanNrsAllgEinstellung.Any(x => x == kontenplanNr))
							return true;
					}
				}
			}
			return false;
		}

		public static IEnumerable<Steuerschluessel> WhereIsAllowedSts(this IEnumerable<Steuerschluessel> steuerschluesselList, DateTime stichtag, long kontenplanNr)
		{
			if (steuerschluesselList == null)
				throw new ArgumentNullException("steuerschluesselList");
			if (stichtag == DateTime.MinValue)
				throw new ArgumentException("Keinen Stichtag angegeben.", "stichtag");
			if (kontenplanNr == 0)
				throw new ArgumentException("Keine Kontenplannummer angegeben.", "kontenplanNr");
			return WhereIsAllowedSts(steuerschluesselList, stichtag, new long[] { kontenplanNr });
		}

		public static IEnumerable<Steuerschluessel> WhereIsAllowedSts(this IEnumerable<Steuerschluessel> steuerschluesselList, DateTime stichtag, IEnumerable<long> kontenplanNrs)
		{
			if (steuerschluesselList == null)
				throw new ArgumentNullException("steuerschluesselList");
			if (stichtag == DateTime.MinValue)
				throw new ArgumentException("Keinen Stichtag angegeben.", "stichtag");
			if (kontenplanNrs == null)
				throw new ArgumentNullException("kontenplanNrs");
			if (!kontenplanNrs.Any())
				throw new ArgumentException("Keine Kontenplannummern angegeben.", "kontenplanNrs");
			// The arguments are checked at once, but Where is lazy. IsAllowedSts runs only when
			// the result is enumerated, and kontenplanNrs is enumerated again for each key.
			return steuerschluesselList.Where(x => IsAllowedSts(x, stichtag, kontenplanNrs));
		}
	}
}
