using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{
    /// <summary>
    /// Das Wirtschaftsjahr der Zinsrechnung, eingeteilt in Monate, Quartale und Halbjahre ab seinem
    /// Beginn. Aus dem Aufrufer ZinsRechner geschrieben, nur die dort verwendeten Member.
    /// </summary>
    internal sealed class ZinsJahr
    {
        public ZinsJahr(DateTime beginn, DateTime ende)
        {
            Beginn = beginn.Date;
            Ende = ende.Date;
        }

        public DateTime Beginn { get; }

        public DateTime Ende { get; }

        public ZinsMonat GetAktMonat(DateTime datum) => GetAbschnitt(datum, 1, 0);

        public ZinsMonat GetAktQuartal(DateTime datum) => GetAbschnitt(datum, 3, 0);

        public ZinsMonat GetAktHalbjahr(DateTime datum) => GetAbschnitt(datum, 6, 0);

        public ZinsMonat GetNextMonat(DateTime datum) => GetAbschnitt(datum, 1, 1);

        public ZinsMonat GetNextQuartal(DateTime datum) => GetAbschnitt(datum, 3, 1);

        public ZinsMonat GetNextHalbjahr(DateTime datum) => GetAbschnitt(datum, 6, 1);

        /// <summary>
        /// Der Abschnitt von <paramref name="monate"/> Monaten (ab Beginn des Jahres gezählt), in dem
        /// das Datum liegt, bzw. der <paramref name="weiter"/>-te danach; null außerhalb des Jahres.
        /// </summary>
        private ZinsMonat GetAbschnitt(DateTime datum, int monate, int weiter)
        {
            datum = datum.Date;
            if (datum < Beginn || datum > Ende) return null;

            var start = new DateTime(Beginn.Year, Beginn.Month, 1);
            var index = ((datum.Year - start.Year) * 12 + datum.Month - start.Month) / monate + weiter;
            var beginn = start.AddMonths(index * monate);
            if (beginn > Ende) return null;

            return new ZinsMonat(beginn, beginn.AddMonths(monate).AddDays(-1));
        }
    }
}
