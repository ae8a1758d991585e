using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Bankverbindungen der Personen.
    /// </summary>
    public class BankverbindungManager : ManagerBase<Bankverbindung>
    {
        /// <summary>Die Tabelle der Bankverbindungen, für Abfragen der Aufrufer.</summary>
        public const string StandardFromList = "bankverbindung";

        public BankverbindungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BankverbindungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BankverbindungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Bank der Bankverbindung; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadBank(Bankverbindung bankverbindung, bool reload)
        {
            if (bankverbindung == null)
                throw new ArgumentNullException(nameof(bankverbindung));
            if (bankverbindung.BankLoaded && !reload && (bankverbindung.Bank != null || bankverbindung.BankId == 0))
                return;
            if (bankverbindung.BankId != 0)
            {
                bool changed = bankverbindung.Changed;
                long bankId = bankverbindung.BankId;
                if (GetManager<BankManager>().LoadList(new[] { bankId }).TryGetValue(bankId, out Bank bank))
                    bankverbindung.Bank = bank;
                bankverbindung.Changed = changed;
            }
            bankverbindung.BankLoaded = true;
        }
            /// <summary>
        /// Lädt die Banken der Bankverbindungen mit einer Abfrage (wie <see cref="AnschriftManager.LoadLand{TLand}"/> die Länder).
        /// </summary>
        public void LoadBank<TBank>(IEnumerable<Bankverbindung> bankverbindungen, InstanceCreatedDelegate<TBank> instanceCreated = null) where TBank : Bank, new()
        {
            if (bankverbindungen == null)
                throw new ArgumentNullException(nameof(bankverbindungen));
            List<Bankverbindung> list = bankverbindungen.Where(b => b != null).ToList();
            long[] ids = list.Select(b => b.BankId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, TBank> banken = ids.Length == 0 ? new Dictionary<long, TBank>() : GetManager<BankManager>().LoadList<TBank>(ids, instanceCreated, false);
            foreach (Bankverbindung bankverbindung in list)
            {
                bool changed = bankverbindung.Changed;
                if (banken.TryGetValue(bankverbindung.BankId, out TBank bank))
                    bankverbindung.Bank = bank;
                bankverbindung.BankLoaded = true;
                bankverbindung.Changed = changed;
            }
        }
    }
}
