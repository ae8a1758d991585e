using System.Collections.ObjectModel;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// One bank account row of the statement manager (KamControl's account grid): the clearing
    /// account loaded by the data model, its ledger account and the transactions loaded for it.
    /// Written from ApplicationModel and KamControl; the first commit has no such class.
    /// </summary>
    public sealed class BankKonto
    {
        public BankKonto(KamClearingKonto kamClearingKonto, INamedKonto namedKonto)
        {
            KamClearingKonto = kamClearingKonto;
            NamedKonto = namedKonto;
        }

        public KamClearingKonto KamClearingKonto { get; }

        /// <summary>
        /// The ledger account of the bank account as the data model names it.
        /// </summary>
        public INamedKonto NamedKonto { get; }

        public Konto Konto => NamedKonto?.Konto;

        public string Bankname
        {
            get
            {
                var bv = KamClearingKonto.KamSachkonto.Bankverbindung;
                var name = bv?.AuslandBank == true ? bv.AuslandBankName : bv?.Bank?.Name;
                return string.IsNullOrEmpty(name) ? KamClearingKonto.KamSachkonto.Bezeichnung : name;
            }
        }

        /// <summary>
        /// Set when the account is only shown (view mode, or its lock is held by another user).
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// The transactions of the account's statements, in load order; empty until loaded.
        /// </summary>
        public ObservableCollection<AuszugBuchung> Belege { get; } = new ObservableCollection<AuszugBuchung>();

        public bool IsLoaded { get; set; }

        public override string ToString() => $"{NamedKonto?.Nummer} {Bankname} {KamClearingKonto.Kontonummer}";
    }
}
