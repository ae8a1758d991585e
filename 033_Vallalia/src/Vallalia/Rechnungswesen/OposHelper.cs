/*
 * Creates Opos lists, items and item bookings by reflection from a given type, passing the
 * arguments in the order their constructors take them.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen {
	internal static class OposHelper {
		internal static object CreateOposList<TBuchung>(Type oposListType, long mandantId, DateTime standZum,
			IEnumerable<TBuchung> buchungen, Dictionary<long, Personenkonto> personenkonten) where TBuchung : BuchungBilanzBase
		{
			// Activator picks a public constructor matching the argument types and throws
			// MissingMethodException if none fits; callers cast the returned object.
			return Activator.CreateInstance(oposListType, mandantId, standZum, buchungen, personenkonten);
		}
		internal static object CreateOpos<TBuchung>(Type oposType, Personenkonto konto, string belegnummer,
			IEnumerable<TBuchung> buchungen) where TBuchung : BuchungBilanzBase {
			return Activator.CreateInstance(oposType, konto, belegnummer, buchungen);
		}

		internal static object CreateOposBuchung<TBuchung>(Type oposBuchungType, Personenkonto personenkonto,
			TBuchung buchungOriginal) where TBuchung : BuchungBilanzBase {
			return Activator.CreateInstance(oposBuchungType, personenkonto, buchungOriginal);
		}
	}	//class
}	//namespace
