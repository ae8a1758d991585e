using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{
    /// <summary>
    /// Eine Zinsperiode der Zinsrechnung: Beginn, letzter buchhalterischer Tag (Ende), Zinstermin
    /// (letzter Kalendertag, an dem die Zinsen gebucht werden), Tage und Zinssatz. Aus dem
    /// Aufrufer ZinsRechner abgeleitet, nur die dort verwendeten Member.
    /// </summary>
    internal sealed class ZinsPeriode
    {
        public ZinsPeriode(PeriodenStatus status, ZinsPeriodenTyp periodenTyp, DateTime start, DateTime end, DateTime zinsTermin,
            int days, int nummer, VerzinsungsTyp verzinsungsTyp)
        {
            Status = status;
            PeriodenTyp = periodenTyp;
            Start = start;
            End = end;
            ZinsTermin = zinsTermin;
            Days = days;
            Nummer = nummer;
            VerzinsungsTyp = verzinsungsTyp;
        }

        public PeriodenStatus Status { get; }

        public ZinsPeriodenTyp PeriodenTyp { get; }

        public DateTime Start { get; }

        /// <summary>Letzter buchhalterischer Tag der Periode (bei 30/360 höchstens der 30.).</summary>
        public DateTime End { get; }

        /// <summary>Letzter Kalendertag der Periode; an ihm werden die Zinsen gebucht.</summary>
        public DateTime ZinsTermin { get; }

        public int Days { get; }

        public int Nummer { get; }

        public VerzinsungsTyp VerzinsungsTyp { get; }

        public decimal Satz { get; set; }

        public ZinsPeriode Clone() => new ZinsPeriode(Status, PeriodenTyp, Start, End, ZinsTermin, Days, Nummer, VerzinsungsTyp) { Satz = Satz };
    }
}
