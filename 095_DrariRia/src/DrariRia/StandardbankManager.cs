using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Standardbankverbindungen der Personen (Verwendung und Bankverbindung).
    /// </summary>
    public class StandardbankManager : ManagerBase<Standardbank>
    {
        public StandardbankManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public StandardbankManager(ManagerPool pool)
            : base(pool)
        {
        }

        public StandardbankManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Bankverbindungen der Standardbanken. Eine Bankverbindung hat keine Daten zum Stichtag;
        /// <paramref name="stichtag"/> ändert nichts.
        /// </summary>
        public void LoadBankverbindung(IEnumerable<Standardbank> standardbanken, DateTime stichtag)
        {
            LoadBankverbindung<Bankverbindung>(standardbanken);
        }

        /// <summary>
        /// Lädt die Bankverbindungen der Standardbanken als <typeparamref name="TBankverbindung"/>; <paramref name="instanceCreated"/>
        /// erhält jede geladene. Der Änderungsstand der Standardbanken bleibt.
        /// </summary>
        public void LoadBankverbindung<TBankverbindung>(IEnumerable<Standardbank> standardbanken, InstanceCreatedDelegate<TBankverbindung> instanceCreated = null) where TBankverbindung : Bankverbindung, new()
        {
            if (standardbanken == null)
                throw new ArgumentNullException(nameof(standardbanken));
            List<Standardbank> liste = standardbanken.Where(s => s != null).ToList();
            long[] ids = liste.Where(s => s.BankverbindungId != 0).Select(s => s.BankverbindungId).Distinct().ToArray();
            Dictionary<long, TBankverbindung> konten = ids.Length == 0 ? new Dictionary<long, TBankverbindung>()
                : GetManager<BankverbindungManager>().LoadList(ids, instanceCreated, false);
            foreach (Standardbank standardbank in liste)
            {
                bool changed = standardbank.Changed;
                if (konten.TryGetValue(standardbank.BankverbindungId, out TBankverbindung konto))
                    standardbank.Bankverbindung = konto;
                standardbank.BankverbindungLoaded = true;
                standardbank.Changed = changed;
            }
        }
    }
}
