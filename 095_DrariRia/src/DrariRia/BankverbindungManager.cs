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
        /// Lädt das Standard-SEPA-Mandat der Bankverbindung; ist es schon geladen, nur mit <paramref name="reload"/> erneut.
        /// Aufrufer: 113 PersonenkontenSync.
        /// </summary>
        public void LoadStandardSepaMandat(Bankverbindung bankverbindung, bool reload)
        {
            if (bankverbindung == null)
                throw new ArgumentNullException(nameof(bankverbindung));
            if (bankverbindung.StandardSepaMandatLoaded && !reload && (bankverbindung.StandardSepaMandat != null || bankverbindung.StandardSepaMandatId == 0))
                return;
            long mandatId = bankverbindung.StandardSepaMandatId;
            if (mandatId != 0 && GetManager<SepaMandatManager>().LoadList(new[] { mandatId }).TryGetValue(mandatId, out SepaMandat mandat))
                bankverbindung.SetStandardSepaMandat(mandat, false);
            bankverbindung.StandardSepaMandatLoaded = true;
        }

        /// <summary>
        /// Lädt die Banken der Bankverbindungen. Eine Bank hat keine Daten zum Stichtag; <paramref name="stichtag"/> ändert nichts.
        /// </summary>
        public void LoadBank(IEnumerable<Bankverbindung> bankverbindungen, DateTime stichtag)
        {
            LoadBank<Bank>(bankverbindungen);
        }

        /// <summary>
        /// Lädt die Banken der Bankverbindungen als <typeparamref name="TBank"/>; <paramref name="instanceCreated"/> erhält jede
        /// geladene. Der Änderungsstand der Bankverbindungen bleibt.
        /// </summary>
        public void LoadBank<TBank>(IEnumerable<Bankverbindung> bankverbindungen, InstanceCreatedDelegate<TBank> instanceCreated = null) where TBank : Bank, new()
        {
            if (bankverbindungen == null)
                throw new ArgumentNullException(nameof(bankverbindungen));
            List<Bankverbindung> liste = bankverbindungen.Where(b => b != null).ToList();
            long[] ids = liste.Where(b => b.BankId != 0).Select(b => b.BankId).Distinct().ToArray();
            Dictionary<long, TBank> banken = ids.Length == 0 ? new Dictionary<long, TBank>()
                : GetManager<BankManager>().LoadList(ids, instanceCreated, false);
            foreach (Bankverbindung bankverbindung in liste)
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
