using System;
using Vallalia.Anlag.Lib;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        /// <summary>
        /// A condensed depreciation booking of one asset or one asset account for one report period, as the
        /// AfA columns read it (CheckLoadAfaBuchung caches it). A temporary-null booking stands for an asset
        /// without a booking in the period: it has no Buchung and its columns show 0.
        /// Written from its callers (not in the first commit).
        /// </summary>
        public sealed class AfaBerichtsbuchung
        {
            private readonly AfaWgKonto konto;
            private readonly AfaWirtschaftsgut wirtschaftsgut;
            private readonly AfaBerichtsBuchung buchung;
            private readonly TimeRange timeRange;
            private readonly bool isTemporaryNull;
            private readonly BetrachtungBilanz? betrachtung;

            internal AfaBerichtsbuchung(AfaWgKonto konto, AfaBerichtsBuchung buchung, TimeRange timeRange, BetrachtungBilanz? betrachtung)
            {
                this.konto = konto;
                this.buchung = buchung;
                this.timeRange = timeRange;
                this.betrachtung = betrachtung;
            }

            internal AfaBerichtsbuchung(AfaWirtschaftsgut wirtschaftsgut, AfaBerichtsBuchung buchung, TimeRange timeRange, BetrachtungBilanz? betrachtung)
            {
                this.wirtschaftsgut = wirtschaftsgut;
                this.buchung = buchung;
                this.timeRange = timeRange;
                this.betrachtung = betrachtung;
            }

            internal AfaBerichtsbuchung(AfaWirtschaftsgut wirtschaftsgut, TimeRange timeRange, bool isTemporaryNull, BetrachtungBilanz? betrachtung)
            {
                this.wirtschaftsgut = wirtschaftsgut;
                this.timeRange = timeRange;
                this.isTemporaryNull = isTemporaryNull;
                this.betrachtung = betrachtung;
            }

            /// <summary>The asset account, for a booking condensed per account; else null.</summary>
            public AfaWgKonto Konto
            {
                get { return konto; }
            }

            /// <summary>The asset, for a booking of one asset; else null.</summary>
            public AfaWirtschaftsgut Wirtschaftsgut
            {
                get { return wirtschaftsgut; }
            }

            public AfaBerichtsBuchung Buchung
            {
                get { return buchung; }
            }

            public TimeRange TimeRange
            {
                get { return timeRange; }
            }

            public bool IsTemporaryNull
            {
                get { return isTemporaryNull; }
            }

            public BetrachtungBilanz? Betrachtung
            {
                get { return betrachtung; }
            }

            /// <summary>
            /// Interest on borrowed capital in the period, of the asset or of all assets of the account.
            /// </summary>
            public decimal GetSummeFkZinsen()
            {
                // Number 0: a plain period from start to end (see AfaEBilanzAnlagespiegel).
                AfaZeitraum zr = new AfaZeitraum(0, timeRange.Beginn, timeRange.Ende);
                if (wirtschaftsgut != null)
                {
                    return wirtschaftsgut.GetSummeFkZinsenImZeitraum(zr);
                }
                if (konto != null)
                {
                    return konto.GetSummeFkZinsenImZeitraum(zr);
                }
                return 0m;
            }
        }
    }
}
