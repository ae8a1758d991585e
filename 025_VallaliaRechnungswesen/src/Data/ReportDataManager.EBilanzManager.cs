namespace Vallalia.Rechnungswesen.Data
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using DrariRia;
    using Vallalia.Rechnungswesen.Xbrl;

    public partial class ReportDataManager
    {
        /// <summary>
        /// The e-balance values of a client for the tax profit list (BilanzStGew). Written from that caller, only the
        /// members it calls: 078's EBilanzManager (another version, out) fills the values through an e-balance
        /// component that is not in the tree; here the values are the positions of the taxonomy outline with their
        /// amounts, computed by the report's own outline calculator.
        /// </summary>
        internal sealed class EBilanzManager : IDisposable
        {
            private ReportDataManager dataManager;
            private Mandant mandant;
            private readonly long gliederungId;
            private readonly CultureInfo languageCulture;

            public EBilanzManager(ReportDataManager dataManager, Mandant mandant, long gliederungId, CultureInfo languageCulture)
            {
                this.dataManager = dataManager ?? throw new ArgumentNullException(nameof(dataManager));
                this.mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
                this.gliederungId = gliederungId;
                this.languageCulture = languageCulture;
            }

            /// <summary>The outline of the tax profit determination of the fiscal year; 0: none assigned.</summary>
            public long GetStGewGliederung(Wirtschaftsjahr wirtschaftsjahr)
            {
                if (wirtschaftsjahr == null)
                    throw new ArgumentNullException(nameof(wirtschaftsjahr));
                return wirtschaftsjahr.GliederungStGewId;
            }

            /// <summary>
            /// The values of the taxonomy outline's XBRL positions (each with its sub-positions) for the fiscal year of the
            /// key date; null when no fiscal year covers the key date or the outline does not load.
            /// </summary>
            public XbrlValues LoadValues(DateTime stichtag, BuchungBilanzTypen typ, XBRLNames xbrlNames)
            {
                if (xbrlNames == null)
                    throw new ArgumentNullException(nameof(xbrlNames));
                if (!this.mandant.WirtschaftsjahreLoaded)
                    this.dataManager.Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(this.mandant);
                Wirtschaftsjahr wirtschaftsjahr = this.mandant.FindWirtschaftsjahr(stichtag);
                if (wirtschaftsjahr == null)
                    return null;
                GliederungCalculator calculator = this.dataManager.CheckLoadGliederung(this.mandant.Id, this.gliederungId, stichtag, false, this.languageCulture);
                if (calculator == null)
                    return null;

                var positionen = new XbrlPositionen(xbrlNames, calculator.Gliederung);
                if (!positionen.IsInitialized)
                    positionen.Init(this.dataManager.Pool);

                // the value kind as the tax profit list reads it (ReportDataManager.BilanzStGew.GetCalcValue)
                KontenwertArt kwa = typ == BuchungBilanzTypen.Ersatzsteuerbilanz ? KontenwertArt.BuchungsumsatzAlleBuchungen : KontenwertArt.Buchungssaldo;
                var zeitraum = new GliederungCalculator.CalcZeitraum(wirtschaftsjahr.Beginndatum, wirtschaftsjahr.Endedatum, kwa);
                if (!calculator.IsLoaded(zeitraum))
                    calculator.Load(zeitraum, this.dataManager.Pool, stichtag);

                var values = new XbrlValues(xbrlNames, XbrlPrograms.EBilanz, stichtag)
                {
                    MandantId = this.mandant.Id,
                    BilanzWerte = typ,
                    BaseGliederung = calculator.Gliederung,
                };
                var children = new HashSet<XbrlPosition>(positionen.SelectMany(p => p.ChildList));
                foreach (XbrlPosition position in positionen.Where(p => !children.Contains(p)))
                    values.Values.Add(CreateValue(values, calculator, stichtag, zeitraum, position));
                return values;
            }

            private static XbrlValues.XbrlValue CreateValue(XbrlValues values, GliederungCalculator calculator, DateTime stichtag,
                GliederungCalculator.CalcZeitraum zeitraum, XbrlPosition position)
            {
                decimal? wert = calculator.GetWert(stichtag, zeitraum, position);
                var value = new XbrlValues.XbrlValue(position.Xbrl, wert.HasValue ? wert.Value.ToString(CultureInfo.InvariantCulture) : null)
                {
                    ParentValues = values,
                };
                foreach (XbrlPosition child in position.ChildList)
                    value.ChildValues.Add(CreateValue(values, calculator, stichtag, zeitraum, child));
                return value;
            }

            public void Dispose()
            {
                this.dataManager = null;
                this.mandant = null;
            }
        }
    }
}
