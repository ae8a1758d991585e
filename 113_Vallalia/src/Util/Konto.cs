using System;
using Vallalia.Data;

namespace Vallalia.Util
{
    /// <summary>
    /// A ledger account of a client in the accounting database, as KontenzuordnungManager reads it:
    /// its bookings (through Erfassungen) and its opening, debit and credit values for a range.
    /// </summary>
    [CLSCompliant(false)]
    public class Konto
    {
        private readonly uint m_MandantenNr;
        private readonly ulong m_Nummer;

        public Konto(VallaliaDbConnection con, uint mandantenNr, ulong kontonummer)
        {
            m_MandantenNr = mandantenNr;
            m_Nummer = kontonummer;
        }

        public Konto(string laufwerk, uint mandantenNr, ulong kontonummer)
        {
            m_MandantenNr = mandantenNr;
            m_Nummer = kontonummer;
        }

        public ulong Nummer { get { return m_Nummer; } }

        /// <summary>
        /// The bookings of this account dated von..bis, one line per booking part (Erfassungen).
        /// </summary>
        public IErfassungen GetErfassungen(VallaliaDbConnection con, DateTime von, DateTime bis)
        {
            return new Erfassungen(con, m_MandantenNr, m_Nummer, von, bis);
        }

        /// <summary>
        /// The bookings of this account dated von..bis; with <paramref name="nurUmbuchungen"/> only the reclassifications.
        /// </summary>
        public IErfassungen GetErfassungen(VallaliaDbConnection con, DateTime von, DateTime bis, bool nurUmbuchungen)
        {
            return new Erfassungen(con, m_MandantenNr, m_Nummer, von, bis, nurUmbuchungen);
        }

        /// <summary>
        /// Sum of the opening values (EbWert) of the months von..bis. Fibu reads Kontenwerte, the
        /// other areas KontenwerteBilanz (the tables and columns the Fibu KontenManager reads).
        /// </summary>
        public decimal GetEbWert(VallaliaDbConnection con, VallaliaErfBereich bereich, DateTime von, DateTime bis)
        {
            string table = bereich == VallaliaErfBereich.Fibu ? "Kontenwerte" : "KontenwerteBilanz";
            string sql = "SELECT SUM(EbWert) FROM " + table
                + " WHERE Kontonummer = @Konto AND Wirtschaftsjahr * 100 + Monat BETWEEN @Von AND @Bis";
            object val = VallaliaDataConnector.ExecuteScalar(con, sql, (long)m_Nummer,
                von.Year * 100 + von.Month, bis.Year * 100 + bis.Month);
            return val == null || val == DBNull.Value ? 0 : Convert.ToDecimal(val);
        }

        /// <summary>
        /// Sum of the debit amounts of the bookings of the area dated von..bis.
        /// </summary>
        public decimal GetSollSaldo(VallaliaDbConnection con, VallaliaErfBereich bereich, DateTime von, DateTime bis)
        {
            decimal soll = 0;
            foreach (IErfassung erf in GetErfassungen(con, von, bis))
                if (erf.Bereich == bereich) soll += erf.BetragSoll;
            return soll;
        }

        /// <summary>
        /// Sum of the credit amounts of the bookings of the area dated von..bis, with a negative
        /// sign, as KontenzuordnungKonto keeps credit values.
        /// </summary>
        public decimal GetHabenSaldo(VallaliaDbConnection con, VallaliaErfBereich bereich, DateTime von, DateTime bis)
        {
            decimal haben = 0;
            foreach (IErfassung erf in GetErfassungen(con, von, bis))
                if (erf.Bereich == bereich) haben -= erf.BetragHaben;
            return haben;
        }
    }
}
