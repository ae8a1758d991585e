using System;
using System.Collections.Generic;
using System.Linq;
using Galvira.FinTS;
using Galvira.FinTS.Online;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Stellt Argument- und Ergebnisdaten für Kontostands-Refresh bereit
	/// </summary>
	internal sealed class BalanceOrderArgs : OnlineBankingWorkerArgs
	{
		/// <summary>
		/// Initialisiert eine neue Instanz dieser Klasse.
		/// </summary>
		/// <param name="docket">FinTS-Dialog</param>
		/// <param name="orders">Dictionary(Contact -> Dictionary(FinAcctBal -> ContactAccount))</param>
		internal BalanceOrderArgs(IFinDocket docket, Dictionary<FinContact, Dictionary<FinAcctBal, ContactAccount>> orders) : base(docket)
		{
			// A null map is rejected here; an empty map is accepted and leaves Balances empty.
			if (orders == null)
			{
				throw new ArgumentNullException(nameof(orders));
			}
			// Capacity is the number of contacts, not accounts, so a docket with several accounts
			// per contact grows the list past it.
			this.Balances = new List<AccountBalance>(orders.Count);
			this.Orders = orders;
		}
		/// <summary>
		/// Holt die durchzuführenden Kontostands-Refresh-Aufträge dieses Dialogs
		/// </summary>
		public Dictionary<FinContact, Dictionary<FinAcctBal, ContactAccount>> Orders { get; private set; }
		/// <summary>
		/// Holt die durch diesen Dialog erzeugten Kontostände
		/// </summary>
		public List<AccountBalance> Balances { get; private set; }
	}
}
