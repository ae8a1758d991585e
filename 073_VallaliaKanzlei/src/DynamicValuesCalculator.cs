/*
 * Holds lookups for debtor and creditor balances. UpdateDebKredSaldo validates both connections,
 * the own client number and the address. For an address with a positive MdKdNr, it then asks the
 * accounting connection whether that number appears in the Debitoren and in the Kreditoren table.
 */
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Berechnet Werte, die auch dynamisch berechnet werden können, tatsächlich in den Datenbanken abzulegen.
	/// </summary>
	/// <remarks>
	/// Aktuell wird diese Gruppe von Methoden zur Berechnung des Debitoren- und Kreditorensaldos verwendet.
	/// </remarks>
	[Obsolete("Noch nicht fertig.")]
	internal class DynamicValuesCalculator
	{
		#region Debitoren- und Kreditorensaldo

		private void UpdateDebKredSaldo(Vallalia.Data.VallaliaDbConnection ca, Vallalia.Data.VallaliaDbConnection cr, DateTime beginnWJ, uint ownMdNr, Stamm.Adresse adresse)
		{
			if (ca == null)
				throw new ArgumentNullException(nameof(ca));
			if (cr == null)
				throw new ArgumentNullException(nameof(cr));
			if (ownMdNr < 1)
				throw new ArgumentException("Keine Mandantennummer für die eigene Finanzbuchhaltung angegeben.");
			if (adresse == null)
				throw new ArgumentNullException(nameof(adresse));

			// Addresses without a positive MdKdNr skip both lookups.
			if (adresse.MdKdNr > 0)
			{
				IsDebitor(cr, adresse.MdKdNr);
				IsKreditor(cr, adresse.MdKdNr);
			}
		}

		/// <summary>
		/// Returns true when the query finds at least one row with the given number. The reader is
		/// disposed before the result leaves the method.
		/// </summary>
		private static bool IsDebitor(Vallalia.Data.VallaliaDbConnection rew, uint debitorenNummer)
		{
			const string query1 = "SELECT Debitorennummer FROM Debitoren WHERE Debitorennummer = @Nr";
			using (var r = Vallalia.Data.VallaliaDataConnector.ExecuteReader(rew, query1, debitorenNummer))
				return r.HasRows;
		}

		private static bool IsKreditor(Vallalia.Data.VallaliaDbConnection rew, uint kreditorenNummer)
		{
			const string query1 = "SELECT Kreditorennummer FROM Kreditoren WHERE Kreditorennummer = @Nr";
			using (var r = Vallalia.Data.VallaliaDataConnector.ExecuteReader(rew, query1, kreditorenNummer))
				return r.HasRows;
		}
		
		#endregion
	}
}
