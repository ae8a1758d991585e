using System;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die Einstellungen des Kontoauszugsmanagers je Sachkonto (Tabelle kamsachkonto) und ihre Bankverbindung.
    /// </summary>
    public class KAMSachkontoManager : ManagerBase<KAMSachkonto>
    {
        public KAMSachkontoManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die Einstellungen des Sachkontos; <c>null</c>, wenn es keine gibt.</summary>
        public KAMSachkonto LoadBySachkonto(long sachkontoId)
        {
            return LoadWhere("sachkontoid = @SachkontoId", sachkontoId).Values.OrderBy(k => k.Id).FirstOrDefault();
        }

        /// <summary>
        /// Lädt die Bankverbindung der Einstellungen; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadBankverbindung(KAMSachkonto kamSachkonto, bool reload)
        {
            if (kamSachkonto == null)
                throw new ArgumentNullException(nameof(kamSachkonto));
            if (kamSachkonto.BankverbindungLoaded && !reload)
                return;
            long id = kamSachkonto.BankverbindungId;
            if (id != 0)
            {
                bool changed = kamSachkonto.Changed;
                if (GetManager<DrariRia.BankverbindungManager>().LoadList(new[] { id }).TryGetValue(id, out DrariRia.Bankverbindung bankverbindung))
                    kamSachkonto.Bankverbindung = bankverbindung;
                kamSachkonto.Changed = changed;
            }
            kamSachkonto.BankverbindungLoaded = true;
        }
    }
}
