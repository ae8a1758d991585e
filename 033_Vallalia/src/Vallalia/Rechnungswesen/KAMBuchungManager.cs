using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Reads the bank statement lines of the statement manager (table kambuchung). Written from its caller, 078
    /// ObjectManager.LoadKontenwertSaldoClearing, which adds the lines not yet booked to the ledger balance of the bank
    /// accounts.
    /// </summary>
    public class KAMBuchungManager : ManagerBase<KAMBuchung>
    {
        public KAMBuchungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KAMBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KAMBuchungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Per ledger account id of <paramref name="sachkontoIds"/>: the sum of the statement lines dated
        /// <paramref name="beginn"/>..<paramref name="ende"/> that are not booked yet (status other than Gebucht), credits
        /// ("C") added and debits subtracted, as the statement import sums its balance. Accounts without such lines have
        /// no entry. <paramref name="kamSachkontoId"/> above 0 restricts the lines to that bank account of the statement
        /// manager (guess: the caller passes 0 for all).
        /// </summary>
        public IDictionary<long, decimal> GetKamKontenSalden(long kamSachkontoId, IEnumerable<long> sachkontoIds, DateTime beginn, DateTime ende)
        {
            var result = new Dictionary<long, decimal>();
            long[] ids = (sachkontoIds ?? new long[0]).Where(id => id > 0).Distinct().ToArray();
            if (ids.Length == 0) return result;

            var values = new List<object> { (int)KAMBuchungStatus.Gebucht, beginn.Date, ende.Date.AddDays(1) };
            string idList = string.Join(", ", ids.Select((id, i) => "@Konto" + i));
            values.AddRange(ids.Cast<object>());
            string kamKonto = string.Empty;
            if (kamSachkontoId > 0)
            {
                kamKonto = " AND kamsachkonto.id = @KamSachkonto";
                values.Add(kamSachkontoId);
            }

            // Lines of the statements of the bank accounts linked to the ledger accounts.
            string sql = "SELECT kamsachkonto.sachkontoid, kambuchung.sollhabenkz, kambuchung.betrag FROM kambuchung"
                + " INNER JOIN kamkontoauszug ON kamkontoauszug.id = kambuchung.kontoauszugid AND kamkontoauszug.geloescht = FALSE"
                + " INNER JOIN kamsachkonto ON kamsachkonto.id = kamkontoauszug.kamsachkontoid AND kamsachkonto.geloescht = FALSE"
                + " WHERE kambuchung.geloescht = FALSE AND kambuchung.buchungstatus <> @Gebucht"
                + " AND kambuchung.buchungsdatum >= @Beginn AND kambuchung.buchungsdatum < @NachEnde"
                + " AND kamsachkonto.sachkontoid IN (" + idList + ")" + kamKonto;
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sql, values.ToArray()))
            {
                while (reader.Read())
                {
                    long kontoId = Convert.ToInt64(reader.GetValue(0));
                    string sollHaben = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
                    decimal betrag = reader.IsDBNull(2) ? 0 : Convert.ToDecimal(reader.GetValue(2));
                    decimal saldo;
                    result.TryGetValue(kontoId, out saldo);
                    result[kontoId] = saldo + (string.Equals(sollHaben, "C", StringComparison.OrdinalIgnoreCase) ? betrag : -betrag);
                }
            }
            return result;
        }
    }
}
